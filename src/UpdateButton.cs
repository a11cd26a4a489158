/*
 * Refreshes a button's look every frame according to type. For "spin", the Image and a named child
 * Text turn semi-transparent grey while GameLogic.spendables["spin"] is below requiredValue, and
 * opaque white otherwise. "adSpin" and "goldSpin" change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateButton : MonoBehaviour
{
    public string type;

    public int requiredValue;

    /// <summary>
    /// Name of the direct child transform whose Text is tinted; it is looked up once in Start.
    /// </summary>
    public string textName;
    private Image button;
    private Text text;
    
    void Start()
    {
        button = GetComponent<Image>();
        text = transform.FindChild(textName).gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        updateButton();
    }

    void updateButton()
    {
        switch (type)
        {
            case "spin":
                {
                    if (GameLogic.spendables["spin"] < requiredValue)
                    {
                        // Grey at alpha 0.84 shows the button is unavailable, and the image and
                        // label get the same tint.
                        Color gray = new Color(0.84f, 0.84f, 0.84f);
                        gray.a = 0.84f;
                        button.color = gray;
                        text.color = gray;
                    }
                    else
                    {
                        Color white = new Color(1, 1, 1);
                        white.a = 1;
                        button.color = white;
                        text.color = white;
                    }
                    break;
                }
            case "adSpin":
                {
                    break;
                }
            case "goldSpin":
                {
                    break;
                }
        }
    }
}
