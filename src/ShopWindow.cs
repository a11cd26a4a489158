/*
 * Confirms a gold purchase of one store item. buyItem looks up the price from itemID, checks it
 * against GameLogic.spendables["gold"] and posts a pay request to the store endpoint. On a status
 * of 1 it switches to the tab tied to that item and hides the window. Item 9 takes a separate path
 * capped by the static spinForTheDay counter, and a failed request writes a message into errorText
 * and keeps the window open.
 */
using UnityEngine;
using UnityEngine.UI;
using Server;
using System.Collections.Generic;

public class ShopWindow : MonoBehaviour {

	public string itemName;
	private Text itemNameText;
	public int itemID;

	public Text errorText;

	// Use this for initialization
	void Start () {
		itemNameText = transform.FindChild("MessageBox/ItemName").gameObject.GetComponent<Text>();
		errorText = transform.FindChild("MessageBox/errorText").gameObject.GetComponent<Text>();

		gameObject.SetActive (false);
	}
	/// <summary>
	/// Static, so shared by every ShopWindow; it rises by one per successful item 9 purchase, and
	/// nothing in this class lowers it.
	/// </summary>
	public static int spinForTheDay = 0;
	// Update is called once per frame
	void Update () {
		// Copied every frame so a name set on itemName after Start still appears.
		itemNameText.text = itemName;
	}

	public void buyItem(){
		// Ids missing from the switch, such as 7, keep 9999999, so the gold check below fails
		// unless the player holds that much.
		int itemCost = 9999999;
		switch (itemID) {
			case 1:
				itemCost = 10;
				break;
			case 2:
				itemCost = 100;
				break;
			case 3:
				itemCost = 500;
				break;
			case 4:
				itemCost = 150;
				break;
			case 5:
				itemCost = 50;
				break;
			case 6:
				itemCost = 1000;
				break;
			case 8:
				itemCost = 2000;
				break;
			case 9:
				itemCost = 100;
				break;
		}
			
		int currentGold = GameLogic.spendables["gold"];
		// With too little gold neither branch runs and no message is shown.
		if (currentGold >= itemCost) {

			if (itemID != 9) {
				Debug.Log("Cost: " + itemCost.ToString());
				Debug.Log("ID: " + itemID.ToString());

				Dictionary<string, string> datas = new Dictionary<string, string>();	
				datas.Add("charactername", GameLogic.characterName);
				datas.Add("goodsid", itemID.ToString());
				JsonResponse response = Server.Server.sendRequest(Page.Store, Option.pay,datas, GameLogic.userName);
				if (response.Status == 1)
				{
					Debug.Log ("SIKERES ITEMVASARLAS");
					switch (itemID){
			
					case 1:
						GameObject.Find ("Logic").GetComponent <TabChange>().TabChangeB ("tab3");
						break;
					case 2:
						GameObject.Find ("Logic").GetComponent <TabChange>().TabChangeB ("tab1");
						break;
					case 3:
						GameObject.Find ("Logic").GetComponent <TabChange>().TabChangeB ("tab1");
						break;
					case 4:
						GameObject.Find ("Logic").GetComponent <TabChange>().TabChangeB ("tab1");
						break;
					case 5:
						GameObject.Find ("Logic").GetComponent <TabChange>().TabChangeB ("tab4");
						break;
					case 6:
						GameObject.Find ("Logic").GetComponent <TabChange>().TabChangeB ("tab1");
						break;
					case 8:
						GameObject.Find ("Logic").GetComponent <TabChange>().TabChangeB ("tab1");
						break;
					}

					gameObject.SetActive (false);
				}
				else
				{
					errorText.text = "Oops. Something went wrong.";
					Debug.Log ("ITEMVASARLAS ERROR: "+response.Error);
				}
			} else 
			if (spinForTheDay < 2) {
				// Reached only for item 9 while fewer than 2 have succeeded: at counts 0 and 1 the
				// request goes through, and at 2 the else branch shows the limit message.
				Debug.Log("Cost: " + itemCost.ToString());
				Debug.Log("ID: " + itemID.ToString());

				Dictionary<string, string> datas = new Dictionary<string, string>();	
				datas.Add("charactername", GameLogic.characterName);
				datas.Add("goodsid", itemID.ToString());
				JsonResponse response = Server.Server.sendRequest(Page.Store, Option.pay,datas, GameLogic.userName);
				if (response.Status == 1)
				{
					Debug.Log ("SIKERES ITEMVASARLAS");
					switch (itemID){

					case 9:
						GameObject.Find ("Logic").GetComponent <TabChange>().TabChangeB ("tab6");
						spinForTheDay++;
						break;
					}

					gameObject.SetActive (false);
				}
				else
				{
					errorText.text = "Oops. Something went wrong.";
					Debug.Log ("ITEMVASARLAS ERROR: "+response.Error);
				}
			}
			else
			{
				errorText.text = "You reached the max number of spins for today.";
			}
		}
	}
}
