/*
 * Each frame, this shows one counter from the game's shared player values, chosen by the type
 * string: action points with an icon, dc, spin or player level. A "quest" bar is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocationsData : MonoBehaviour {

    public string type; // bar img/text type availablle types: level, dc, quest, ap, spin
    Text text;
    Image image;

    public Sprite[] apImage;

    void Start()
    {
        // Level bars have no "Image" child, so image stays null for them; only the "ap" case uses
        // it.
        if(type != "level")
        {
            image = this.transform.FindChild("Image").gameObject.GetComponent<Image>();
        }

        text = this.transform.FindChild("Text").gameObject.GetComponent<Text>();
    }
    void Update()
    {
        switch(type)
        {
            case "ap":

                // Free and premium points are shown as one sum; at more than 10 the second icon is
                // used, e.g. 7 + 4 = 11 selects apImage[1].
                if ((GameLogic.spendables["ap"] + GameLogic.spendables["premAp"]) <= 10)
                {
                    image.sprite = apImage[0];
                    text.text = (GameLogic.spendables["ap"] + GameLogic.spendables["premAp"]).ToString();
                }
                else
                {
                    image.sprite = apImage[1];
                    text.text = (GameLogic.spendables["ap"] + GameLogic.spendables["premAp"]).ToString();
                }
                break;

            case "dc":
                text.text = GameLogic.spendables["dc"].ToString();
                break;

            case "quest":
                break;

            case "spin":
                text.text = GameLogic.spendables["spin"].ToString();
                break;

            case "level":
                text.text = GameLogic.playerBase["Level"].ToString();
                break;
        }
    }
}
