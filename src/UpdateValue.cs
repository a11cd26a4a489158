using UnityEngine;
using UnityEngine.UI;

public class UpdateValue : MonoBehaviour {

	public string type;
	Text text;

	// Use this for initialization
	void Start () {
		// Update assumes this object has a Text component.
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// Types other than "gold" leave the label unchanged.
		switch(type)
		{
			case "gold":
				text.text = GameLogic.spendables["gold"].ToString();
				break;
		}

	}
}
