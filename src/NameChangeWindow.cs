/*
 * Lets the player rename their character for gold. Update strips any input that is not purely
 * ASCII letters and digits. buyNameChange sends the new name with itemID to the store endpoint; on
 * success it updates GameLogic.characterName, switches to tab1 and hides the window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Server;
using System.Text.RegularExpressions;

public class NameChangeWindow : MonoBehaviour {

	public int itemID;

	public Text newCharNameText;
	public Text errorText;

	// Use this for initialization
	void Start () {
		errorText = transform.FindChild("MessageBox/errorText").gameObject.GetComponent<Text>();
		gameObject.SetActive (false);

	}
	
	// Update is called once per frame
	void Update () {
		// Any character outside a-z, A-Z and 0-9 empties the whole field rather than removing just
		// that character, so typing "Bob!" leaves an empty name.
		if (!Regex.IsMatch(newCharNameText.text,"^[a-zA-Z0-9]+$")) {
			newCharNameText.text = string.Empty;
		}
	}


	public void buyNameChange(){
		if (newCharNameText.text != string.Empty) {
			int itemCost = 1500;
			int currentGold = GameLogic.spendables["gold"];
			// The 1500 gold price is checked locally; with too little gold the method returns
			// without showing a message.
			if (currentGold >= itemCost)	{

				Debug.Log("New Name: " + newCharNameText.text);
				Debug.Log("ID: " + itemID.ToString());

				Dictionary<string, string> datas = new Dictionary<string, string>();	
				datas.Add("charactername", GameLogic.characterName);
				datas.Add("goodsid", itemID.ToString());
				datas.Add("newcharactername", newCharNameText.text);
				JsonResponse response = Server.Server.sendRequest(Page.Store, Option.pay,datas, GameLogic.userName);
				if (response.Status == 1)
				{
					Debug.Log ("SIKERES NAMECHANGE");
					GameLogic.characterName = newCharNameText.text;
					GameObject.Find ("Logic").GetComponent <TabChange>().TabChangeB ("tab1");
					gameObject.SetActive (false);
				}
				else
				{
					errorText.text = "Oops. Something went wrong.";
					Debug.Log ("ITEMVASARLAS ERROR: "+response.Error);
				}
			}
		}
	}
}
