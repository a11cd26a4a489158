/*
 * Holds the player's bag slots and eight worn-gear slots as a scene-wide static instance, and
 * fills their Slot and WearSlot components with string-to-string item data taken from dict and
 * wearDict. GetWearStuff fills each worn slot, pads missing stat keys through checkDict, zeroes
 * GameLogic's bonus tables and then lets every WearSlot add its bonuses back. canWear decides
 * whether a two-hand weapon fits, and dropItemFromFight asks the server for loot and returns the
 * item data it sends back.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Security.Policy;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Random;

namespace Game.Inventory
{
	/// <summary>
	/// Inventory class, itt töltődnek be a slotok és a felvett felszerelés adatai,
	/// valamint itt kérünk item dropot a szervertől.
	/// </summary>
	public class Inventory : MonoBehaviour
	{
		#region Variables-Transforms
		/// <summary>
		/// Statikus példány.
		/// </summary>
		public static Inventory inventory;

		/// <summary>
		/// Ezek a transzformációk kellenek, hogy hozzáadhassam a gear-eket hozzájuk.
		/// </summary>
		public Transform shoes;
		public Transform leg;
		public Transform shoulders;
		public Transform helmet;
		public Transform chest;
		public Transform cape;
		public Transform offHand;
		public Transform mainHand;

		/// <summary>
		/// 15 Slott nyitunk a listahoz.
		/// </summary>
		public Transform[] slots = new Transform[15];

		/// <summary>
		/// Az inventory itemjeinek és a felvett felszerelésnek az adatai.
		/// </summary>
		public List<Dictionary<string, string>> dict;
		/// <summary>
		/// Worn gear keyed by slot name; GetWearStuff reads Helmet, Shoulders, Cape, Shoes, Leg,
		/// Chest, Mainhand and Offhand, and any missing key makes its indexer throw
		/// KeyNotFoundException.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> wearDict;
		#endregion

		#region Contructors
		/// <summary>
		/// Each Awake overwrites the static field, so it refers to the last Inventory to wake.
		/// </summary>
		private void Awake()
		{
			inventory = this;
		}
		#endregion

		#region Methods-Functionalities

		public void refresh()
		{
			MultiThreadingManager.InventoryThread.GetData();
		}

		/// <summary>
		/// Elkérjük az inventoryt. Majd ezután jöhetnek a getterek.
		/// </summary>
		public static void requestInventory()
		{
			DataClass.getInventory();
		}

		/// <summary>
		/// Leszedjük az inventory dolgait, ha nem null.
		/// </summary>
		public void GetInventoryStuff()
		{
			// Data is read from the static instance but written into this object's slots; item i
			// goes to slot i, and slots at or past dict.Count keep the data they already held.
			if (inventory.dict != null)
			{
				for (int i = 0; i < inventory.dict.Count; i++)
				{
					Dictionary<string, string> d = inventory.dict[i];

					slots[i].GetComponent<Slot>().itemDatas = d;
				}
			}
		}

		/// <summary>
		/// Leszedjük a player equipmentjeit, kell a Gear-hoz.
		/// </summary>
		public void GetWearStuff()
		{
			// Slots are filled before the checkDict calls, so padding is applied to what each
			// WearSlot's itemDatas returns.
			helmet.GetComponent<WearSlot>().itemDatas = inventory.wearDict["Helmet"];
			shoulders.GetComponent<WearSlot>().itemDatas = inventory.wearDict["Shoulders"];
			cape.GetComponent<WearSlot>().itemDatas = inventory.wearDict["Cape"];
			shoes.GetComponent<WearSlot>().itemDatas = inventory.wearDict["Shoes"];
			leg.GetComponent<WearSlot>().itemDatas = inventory.wearDict["Leg"];
			chest.GetComponent<WearSlot>().itemDatas = inventory.wearDict["Chest"];
			mainHand.GetComponent<WearSlot>().itemDatas = inventory.wearDict["Mainhand"];
			offHand.GetComponent<WearSlot>().itemDatas = inventory.wearDict["Offhand"];

			checkDict(helmet.GetComponent<WearSlot>().itemDatas);
			checkDict(shoulders.GetComponent<WearSlot>().itemDatas);
			checkDict(cape.GetComponent<WearSlot>().itemDatas);
			checkDict(shoes.GetComponent<WearSlot>().itemDatas);
			checkDict(leg.GetComponent<WearSlot>().itemDatas);
			checkDict(chest.GetComponent<WearSlot>().itemDatas);
			checkDict(mainHand.GetComponent<WearSlot>().itemDatas);
			checkDict(offHand.GetComponent<WearSlot>().itemDatas);

			// The worn gear's bonuses are counted again from zero each time the slots are refilled.
			foreach (string key in new List<string>(GameLogic.plusStats.Keys))
				GameLogic.plusStats[key] = 0;
			// The keys are copied to a list first, because writing through the indexer while
			// enumerating the dictionary's own key collection can invalidate the enumerator.
			foreach (string key in new List<string>(GameLogic.plusCharPoints.Keys))
				GameLogic.plusCharPoints[key] = 0;
			// These run after the reset so each slot adds onto zeroed tables; otherwise totals
			// from earlier refreshes would pile up.
			helmet.GetComponent<WearSlot>().addCharStats();
			shoulders.GetComponent<WearSlot>().addCharStats();
			cape.GetComponent<WearSlot>().addCharStats();
			shoes.GetComponent<WearSlot>().addCharStats();
			leg.GetComponent<WearSlot>().addCharStats();
			chest.GetComponent<WearSlot>().addCharStats();
			mainHand.GetComponent<WearSlot>().addCharStats();
			offHand.GetComponent<WearSlot>().addCharStats();
		}
		/// <summary>
		/// A hiányzó statisztikákat nulla értékkel egészíti ki.
		/// </summary>
		/// <param name="dict"></param>
		public void checkDict(Dictionary<string, string> dict)
		{
			#region ManyAttributs
                // Data without a Level key counts as an empty slot and gets every stat set to "0",
                // including Gear, which InventoryValues sums.
                if (!dict.ContainsKey("Level"))
                {
                    dict.Add("Damage", "0");
                    dict.Add("Speed", "0");
                    dict.Add("Armor", "0");
                    dict.Add("Block", "0");
                    dict.Add("Life", "0");
                    dict.Add("Strange", "0");
                    dict.Add("Agility", "0");
                    dict.Add("Dexterity", "0");
                    dict.Add("Stamina", "0");
                    dict.Add("Critic", "0");
                    dict.Add("Critical chance", "0");
                    dict.Add("Critical block", "0");
                    dict.Add("Hit chance", "0");
                    dict.Add("Gear", "0");
                }

                if (dict.ContainsKey("Type") && !dict.ContainsKey("Name") && dict.ContainsKey("Damage"))
                {
                        dict.Add("Block", "0");
                        dict.Add("Armor", "0");
                }

                // A named item of Type Shield gets Speed and Damage as "0"; with Type, Damage and
                // no Name the branch above adds Block and Armor instead.
                if (dict.ContainsKey("Name") && dict["Type"] == "Shield")
                {
                    dict.Add("Speed", "0");
                    dict.Add("Damage", "0");
                }

                // Since && binds tighter than ||, this reads Name || (Type &&
                // !WhichCharactersValue).
                if (dict.ContainsKey("Name") || dict.ContainsKey("Type") && !dict.ContainsKey("WhichCharactersValue"))
                {
                    dict.Add("Critical chance", "0");
                    dict.Add("Critical block", "0");
                    dict.Add("Hit chance", "0");
                }
			#endregion
		}

		private bool canWear()
		{
			// Only a Two Hand Weapon can be refused; any other item, or data without HandType,
			// returns true.
			if (ItemWindow.windowData.ContainsKey("HandType") && ItemWindow.windowData["HandType"] == "Two Hand Weapon")
			{
				// With both hands filled, equipping needs a bag slot without an InventoryId: 14
				// occupied slots return true, 15 return false.
				if (mainHand.GetComponent<WearSlot>().itemDatas.ContainsKey("InventoryId") && offHand.GetComponent<WearSlot>().itemDatas.ContainsKey("InventoryId"))
				{
					int occupiedSlots = 0;
					for (int i = 0; i < slots.Length; i++)
					{
						if (slots[i].GetComponent<Slot>().itemDatas.ContainsKey("InventoryId"))
							occupiedSlots += 1;
					}

					if (occupiedSlots < 15)
						return true;
					else
						return false;
				}
				else
					return true;
			}
			return true;
		}

		#endregion

		#region ItemDrops

		/// <summary>
		/// Item drop a harcokból.
		/// </summary>
		public Dictionary<string, string> dropItemFromFight(string location, float enemyLevel, bool isBoss, string area)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			// A player level of 0 or less skips the request and returns an empty dictionary.
			if (GameLogic.playerBase["Level"] > 0)
			{
				Dictionary<string, string> yourData = new Dictionary<string, string>();
				yourData.Add("charactername", GameLogic.characterName);
				yourData.Add("location", location);
				yourData.Add("level", enemyLevel.ToString());

				if (isBoss)
				{
					yourData.Add("isboss", "true");
				}

				// isboss and areaoffight are sent only when set, so otherwise the server just sees
				// them absent.
				if (area != string.Empty)
					yourData.Add("areaoffight", area);

				Server.JsonResponse res = Server.Server.sendRequest(Server.Page.Inventory, Server.Option.insert, yourData, GameLogic.userName);
				if (res.Status == 1)
				{
					Debug.Log("ITEM REQUEST IN DROPITEMFROMFIGHT");
					// If Values_prop is not a Dictionary<string, string>, as gives null and d
					// stays null, so the final return hands the caller null rather than an empty
					// dictionary.
					d = res.Values_prop as Dictionary<string, string>;
					if (d != null)
						return d;

					else
						Debug.Log("AZ UJ ITEM NULL");
				}
				else
				{
					Debug.Log("Item Drop Hiba: " + res.Error);
					// A failed status flags the client for kickout and returns the empty
					// dictionary.
					LoginScreenLogic.isClientKickout = true;
					return d;
				}
			}
			return d;
		}
		#endregion
	}
}
