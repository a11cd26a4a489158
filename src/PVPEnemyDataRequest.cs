/*
 * Loads a PvP opponent's data from the server and turns it into combat values in PVPEnemyDatabase.
 * getPVPEnemyStats is the entry point. It fetches the opponent named by
 * PVPEnemyDatabase.enemyCharacterName and enemyUsername, then stores the base stats and portrait
 * data. It then calls getPVPEnemyWears, which fetches the equipped items and resets
 * PVPEnemyDatabase's totals. getPVPEnemyWears adds each slot's item bonuses through addCharStats,
 * and finally has PVPEnemyDatabase compute the derived values. The static dictionaries below are
 * buffers the server handlers fill through ref parameters, and every call reuses them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PVPEnemyDataRequest : MonoBehaviour {

	public PVPEnemyDataRequest pvpEnemyDataRequest;

	
	/// <summary>
	/// Filled by Server.Server handlers through ref parameters; their contents belong to whichever
	/// load ran last.
	/// </summary>
	static Dictionary<string, Dictionary<string,string>> itemsOfWear;
	static List<Dictionary<string,string>> itemsOfInventory;
	static Dictionary<string,string> goldAndDungeonCoin;
	
	static Dictionary<string, string> valuesOfCharacter;
	static Dictionary<string, string> valuesOfStat;
	static Dictionary<string, string> valuesOfFace;
	static Dictionary<string, string> actionPointTimer;
	
	
	void Start()
	{
		pvpEnemyDataRequest = this;
	}
	
	public static void getPVPEnemyStats()
	{
		Server.Server.Character_handler(PVPEnemyDatabase.enemyCharacterName, PVPEnemyDatabase.enemyUsername,"get",ref valuesOfCharacter, ref valuesOfStat, ref valuesOfFace, ref actionPointTimer, null);

		// float.Parse uses the current culture's number format. It throws if a stat key is missing
		// or its text is not numeric, which stops the load before the wears are fetched.
		PVPEnemyDatabase.pvpEnemyBaseStr = float.Parse( valuesOfStat["Strength"] );
		PVPEnemyDatabase.pvpEnemyBaseAgi = float.Parse( valuesOfStat["Agility"] );
		PVPEnemyDatabase.pvpEnemyBaseDex = float.Parse( valuesOfStat["Dexterity"] );
		PVPEnemyDatabase.pvpEnemyBaseSta = float.Parse( valuesOfStat["Stamina"] );
		PVPEnemyDatabase.pvpEnemyBaseCri = float.Parse( valuesOfStat["Critic"] );

		// The dictionary is stored by reference, not copied, so later changes to that same
		// instance show through enemyPortDict.
		PVPEnemyDatabase.enemyPortDict = valuesOfFace;

		getPVPEnemyWears();
	}
	
	private static void getPVPEnemyWears()
	{
		// Every slot key below must be present in itemsOfWear; the indexer throws
		// KeyNotFoundException otherwise.
		Server.Server.Inventory_handler(PVPEnemyDatabase.enemyCharacterName, PVPEnemyDatabase.enemyUsername, "get",
			ref itemsOfWear, ref itemsOfInventory, ref goldAndDungeonCoin, -1);
		
		PVPEnemyDatabase.pvpEnemyHelmetDict = itemsOfWear[ "Helmet" ];
		PVPEnemyDatabase.pvpEnemyShouldersDict = itemsOfWear[ "Shoulders" ];
		PVPEnemyDatabase.pvpEnemyCapeDict = itemsOfWear[ "Cape" ];
		PVPEnemyDatabase.pvpEnemyShoesDict = itemsOfWear[ "Shoes" ];
		PVPEnemyDatabase.pvpEnemyLegDict = itemsOfWear[ "Leg" ];
		PVPEnemyDatabase.pvpEnemyChestDict = itemsOfWear[ "Chest" ];
		PVPEnemyDatabase.pvpEnemyMainhandDict = itemsOfWear[ "Mainhand" ];
		PVPEnemyDatabase.pvpEnemyOffhandDict = itemsOfWear[ "Offhand" ];

		// checkDict runs on all eight slot dictionaries before any of their values are summed.
		Game.Inventory.Inventory.inventory.checkDict(PVPEnemyDatabase.pvpEnemyHelmetDict);
		Game.Inventory.Inventory.inventory.checkDict(PVPEnemyDatabase.pvpEnemyShouldersDict);
		Game.Inventory.Inventory.inventory.checkDict(PVPEnemyDatabase.pvpEnemyCapeDict);
		Game.Inventory.Inventory.inventory.checkDict(PVPEnemyDatabase.pvpEnemyShoesDict);
		Game.Inventory.Inventory.inventory.checkDict(PVPEnemyDatabase.pvpEnemyLegDict);
		Game.Inventory.Inventory.inventory.checkDict(PVPEnemyDatabase.pvpEnemyChestDict);
		Game.Inventory.Inventory.inventory.checkDict(PVPEnemyDatabase.pvpEnemyMainhandDict);
		Game.Inventory.Inventory.inventory.checkDict(PVPEnemyDatabase.pvpEnemyOffhandDict);


		
		// addDict uses Dictionary.Add, which throws on an existing key, so clearDict must come
		// first. This also resets every total to 0, including pvpEnemyPlusGodPoints, which nothing
		// here adds to. God bonuses therefore contribute 0 to this opponent's values.
		PVPEnemyDatabase.clearDict();
		PVPEnemyDatabase.addDict();
		
		addCharStats(PVPEnemyDatabase.pvpEnemyHelmetDict);
		addCharStats(PVPEnemyDatabase.pvpEnemyShouldersDict);
		addCharStats(PVPEnemyDatabase.pvpEnemyCapeDict);
		addCharStats(PVPEnemyDatabase.pvpEnemyShoesDict);
		addCharStats(PVPEnemyDatabase.pvpEnemyLegDict);
		addCharStats(PVPEnemyDatabase.pvpEnemyChestDict);
		addCharStats(PVPEnemyDatabase.pvpEnemyMainhandDict);
		addCharStats(PVPEnemyDatabase.pvpEnemyOffhandDict);
		
		
		// GetValuesFromStats copies the pvpEnemyBase* fields, which getPVPEnemyStats set before
		// calling this method.
		PVPEnemyDatabase.GetValuesFromStats();
	}
	
	/// <summary>
	/// Adds one item's bonuses to the running totals; a dictionary without "Id" adds nothing. With
	/// "Name", the item must also have "Type"; it adds Life and Armor, plus Block when Type is
	/// "Shield". Without "Name", Damage and Speed are added instead. Every counted item adds the
	/// five stats. An optional CharactersValue goes to the total named by WhichCharactersValue,
	/// which must be a key addDict created, or the += throws. Example: a Shield with Life 20, Block
	/// 5 and Armor 3 raises those totals by 20, 5 and 3.
	/// </summary>
	private static void addCharStats(Dictionary<string,string> dict)
	{
		if( dict.ContainsKey("Id"))
		{
			if (dict.ContainsKey("Name")) {
				if( dict["Type"] == "Shield" )
				{
					PVPEnemyDatabase.pvpEnemyPlusCharPoints[ "Life" ] += float.Parse( dict["Life"] );
					PVPEnemyDatabase.pvpEnemyPlusCharPoints[ "Block" ] += float.Parse( dict["Block"]);
					PVPEnemyDatabase.pvpEnemyPlusCharPoints[ "Armor" ] += float.Parse( dict["Armor"]);
					
					PVPEnemyDatabase.pvpEnemyPlusStats[ "Strange" ] += float.Parse( dict["Strange"] );
					PVPEnemyDatabase.pvpEnemyPlusStats[ "Agility" ] += float.Parse( dict["Agility"] );
					PVPEnemyDatabase.pvpEnemyPlusStats[ "Dexterity" ] += float.Parse( dict["Dexterity"] );
					PVPEnemyDatabase.pvpEnemyPlusStats[ "Stamina" ] += float.Parse( dict["Stamina"] );
					PVPEnemyDatabase.pvpEnemyPlusStats[ "Critic" ] += float.Parse( dict["Critic"] );
					
					if( dict.ContainsKey("CharactersValue") )
					{
						PVPEnemyDatabase.pvpEnemyPlusCharPoints[ dict["WhichCharactersValue"] ] += float.Parse( dict["CharactersValue"]);
					}
				}
				else
				{
					PVPEnemyDatabase.pvpEnemyPlusCharPoints[ "Life" ] += float.Parse( dict["Life"] );
					PVPEnemyDatabase.pvpEnemyPlusCharPoints[ "Armor" ] += float.Parse( dict["Armor"]);
				
					PVPEnemyDatabase.pvpEnemyPlusStats[ "Strange" ] += float.Parse( dict["Strange"] );
					PVPEnemyDatabase.pvpEnemyPlusStats[ "Agility" ] += float.Parse( dict["Agility"] );
					PVPEnemyDatabase.pvpEnemyPlusStats[ "Dexterity" ] += float.Parse( dict["Dexterity"] );
					PVPEnemyDatabase.pvpEnemyPlusStats[ "Stamina" ] += float.Parse( dict["Stamina"] );
					PVPEnemyDatabase.pvpEnemyPlusStats[ "Critic" ] += float.Parse( dict["Critic"] );
				
					if( dict.ContainsKey("CharactersValue") )
					{
						PVPEnemyDatabase.pvpEnemyPlusCharPoints[ dict["WhichCharactersValue"] ] += float.Parse( dict["CharactersValue"]);
					}
				}
			}
			else {
				PVPEnemyDatabase.pvpEnemyPlusCharPoints[ "Damage" ] += float.Parse( dict["Damage"]);
				PVPEnemyDatabase.pvpEnemyPlusCharPoints[ "Speed" ] += float.Parse( dict["Speed"]);
				
				PVPEnemyDatabase.pvpEnemyPlusStats[ "Strange" ] += float.Parse( dict["Strange"]);
				PVPEnemyDatabase.pvpEnemyPlusStats[ "Agility" ] += float.Parse( dict["Agility"]);
				PVPEnemyDatabase.pvpEnemyPlusStats[ "Dexterity" ] += float.Parse( dict["Dexterity"]);
				PVPEnemyDatabase.pvpEnemyPlusStats[ "Stamina" ] += float.Parse( dict["Stamina"]);
				PVPEnemyDatabase.pvpEnemyPlusStats[ "Critic" ] += float.Parse( dict["Critic"]);
				
				if( dict.ContainsKey("CharactersValue") )
				{
					PVPEnemyDatabase.pvpEnemyPlusCharPoints[ dict["WhichCharactersValue"] ] += float.Parse( dict["CharactersValue"]);
				}
			}
		}

	}

}
