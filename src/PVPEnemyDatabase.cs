/*
 * Holds a PvP opponent's combat figures in static dictionaries and derives them from base stats
 * plus item bonuses. The expected order has four steps. First clearDict, then addDict. Next,
 * bonuses are added into pvpEnemyPlusStats and pvpEnemyPlusCharPoints. Last, GetValuesFromStats
 * copies the pvpEnemyBase* fields into pvpEnemyStats and recomputes pvpEnemyCharPoints. Keys must
 * match exactly in spelling and case. pvpEnemyCharPoints uses lowercase keys such as "damage",
 * while the bonus dictionaries use keys such as "Damage" and "Hit chance".
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPEnemyDatabase : MonoBehaviour {
	
	/// <summary>
	/// The slot dictionaries stay null until assigned; only pvpEnemyOffhandDict starts as an empty
	/// dictionary.
	/// </summary>
	public static Dictionary<string,string> pvpEnemyHelmetDict;
	public static Dictionary<string,string> pvpEnemyShouldersDict;
	public static Dictionary<string,string> pvpEnemyCapeDict;
	public static Dictionary<string,string> pvpEnemyChestDict;
	public static Dictionary<string,string> pvpEnemyLegDict;
	public static Dictionary<string,string> pvpEnemyShoesDict;
	public static Dictionary<string,string> pvpEnemyMainhandDict;
	
	public static Dictionary<string,string> enemyPortDict = new Dictionary<string, string>();

	public static Dictionary<string, float> pvpEnemyStats = new Dictionary<string, float>();
	public static Dictionary<string, float> pvpEnemyCharPoints = new Dictionary<string, float>();
	
	public static Dictionary<string, float> pvpEnemyPlusStats = new Dictionary<string, float>();
	public static Dictionary<string, float> pvpEnemyPlusCharPoints = new Dictionary<string, float>();
	/// <summary>
	/// Reset to zero by addDict and read by GetValuesFromStats for damage, hit, block and critical
	/// values.
	/// </summary>
	public static Dictionary<string, float> pvpEnemyPlusGodPoints = new Dictionary<string, float>();
	
	public static float pvpEnemyBaseStr;
	public static float pvpEnemyBaseAgi;
	public static float pvpEnemyBaseDex;
	public static float pvpEnemyBaseSta;
	public static float pvpEnemyBaseCri;

	public static string enemyUsername;
	public static string enemyCharacterName;

	public static int pvpEnemyLevel;

	public static Dictionary<string, string> pvpEnemyOffhandDict = new Dictionary<string, string>();
	
	void Start()
	{
		// The dictionaries are static, so calling addDict again without clearDict throws
		// ArgumentException on the first duplicate key.
		addDict();
	}
	
	
	/// <summary>
	/// Registers every key at 0. Add throws on duplicates, so clearDict must run first whenever the
	/// keys may already exist.
	/// </summary>
	public static void addDict()
	{
		pvpEnemyCharPoints.Add("damage", 0);
		pvpEnemyCharPoints.Add("speed",0);
		pvpEnemyCharPoints.Add("life", 0);
		
		pvpEnemyCharPoints.Add("hitchance", 0);
		pvpEnemyCharPoints.Add("blockchance", 0);
		pvpEnemyCharPoints.Add("critchance", 0);
		pvpEnemyCharPoints.Add("critblockchance", 0);
		pvpEnemyCharPoints.Add("critbonus", 0);
		
		pvpEnemyCharPoints.Add("Armor", 0);
		
		pvpEnemyPlusCharPoints.Add("Armor", 0);
		
		pvpEnemyPlusCharPoints.Add("Damage", 0);
		pvpEnemyPlusCharPoints.Add("Speed",0);
		pvpEnemyPlusCharPoints.Add("Life", 0);
		pvpEnemyPlusCharPoints.Add("Hit chance", 0);
		pvpEnemyPlusCharPoints.Add("Block", 0);
		pvpEnemyPlusCharPoints.Add("Critical chance", 0);
		pvpEnemyPlusCharPoints.Add("Critical block", 0);
		pvpEnemyPlusCharPoints.Add("critbonus", 0);
		
		
		pvpEnemyPlusGodPoints.Add("Block", 0);
		pvpEnemyPlusGodPoints.Add("Damage", 0);
		pvpEnemyPlusGodPoints.Add("Hit chance", 0);
		pvpEnemyPlusGodPoints.Add("Critical chance", 0);
		pvpEnemyPlusGodPoints.Add("Critical block", 0);
		
		pvpEnemyStats.Add("Strange", 0);
		pvpEnemyStats.Add("Agility",0);
		pvpEnemyStats.Add("Dexterity", 0);
		pvpEnemyStats.Add("Stamina", 0);
		pvpEnemyStats.Add("Critic", 0);
		
		pvpEnemyPlusStats.Add("Strange", 0);
		pvpEnemyPlusStats.Add("Agility",0);
		pvpEnemyPlusStats.Add("Dexterity", 0);
		pvpEnemyPlusStats.Add("Stamina", 0);
		pvpEnemyPlusStats.Add("Critic", 0);
	}
	
	public static void clearDict() 
	{
		pvpEnemyCharPoints.Clear();
		pvpEnemyPlusCharPoints.Clear();
		pvpEnemyPlusGodPoints.Clear();
		pvpEnemyStats.Clear();
		pvpEnemyPlusStats.Clear();
	}

	public static void GetValuesFromStats()
	{
		GetStats();

		// Each stat term sums the base value and the item bonus. Example: Strange 10+2, Stamina
		// 5+0, item Damage 4 and god Damage 0 give 12*2.5 + 5*1.6 + 4 = 42.
		pvpEnemyCharPoints["damage"] = (pvpEnemyStats["Strange"]+pvpEnemyPlusStats["Strange"])*2.5f
			+(pvpEnemyStats["Stamina"]+pvpEnemyPlusStats["Stamina"]) *1.6f
				+ pvpEnemyPlusCharPoints["Damage"]+pvpEnemyPlusGodPoints["Damage"];
		
		pvpEnemyCharPoints["speed"] = (pvpEnemyStats["Agility"]+pvpEnemyPlusStats["Agility"])*0.5f
			+ (pvpEnemyStats["Dexterity"]+pvpEnemyPlusStats["Dexterity"])*0.3f
				+ pvpEnemyPlusCharPoints["Speed"];
		
		pvpEnemyCharPoints["life"] = (pvpEnemyStats["Strange"]+pvpEnemyPlusStats["Strange"])*6f
			+(pvpEnemyStats["Stamina"]+pvpEnemyPlusStats["Stamina"])*15f
				+pvpEnemyPlusCharPoints["Life"];
		
		pvpEnemyCharPoints["hitchance"] = (pvpEnemyStats["Strange"]+pvpEnemyPlusStats["Strange"])*0.7f
			+(pvpEnemyStats["Critic"]+pvpEnemyPlusStats["Critic"])*1.1f
				+pvpEnemyPlusCharPoints["Hit chance"]+ pvpEnemyPlusGodPoints["Hit chance"];
		
		// Dexterity counts at full weight here. The god Block bonus is added alongside the item
		// Block bonus.
		pvpEnemyCharPoints["blockchance"] = (pvpEnemyStats["Dexterity"]+pvpEnemyPlusStats["Dexterity"])*1
			+(pvpEnemyStats["Stamina"]+pvpEnemyPlusStats["Stamina"])*0.5f
				+pvpEnemyPlusCharPoints["Block"]+pvpEnemyPlusGodPoints["Block"];
		
		pvpEnemyCharPoints["critchance"] = (pvpEnemyStats["Agility"]+pvpEnemyPlusStats["Agility"])*0.8f
			+ (pvpEnemyStats["Critic"]+pvpEnemyPlusStats["Critic"])*1
				+pvpEnemyPlusCharPoints["Critical chance"]+pvpEnemyPlusGodPoints["Critical chance"];
		
		pvpEnemyCharPoints["critblockchance"] = (pvpEnemyStats["Dexterity"]+pvpEnemyPlusStats["Dexterity"])*0.8f
			+pvpEnemyPlusCharPoints["Critical block"]+pvpEnemyPlusGodPoints["Critical block"];
		
		// critbonus reads the damage computed above, so damage must be assigned first. With the
		// example's damage of 42, the last term adds 21.
		pvpEnemyCharPoints["critbonus"] = (pvpEnemyStats["Agility"]+pvpEnemyPlusStats["Agility"])*3
				+ (pvpEnemyStats["Strange"]+pvpEnemyPlusStats["Strange"])*1.5f+ pvpEnemyPlusCharPoints["critbonus"]+pvpEnemyCharPoints["damage"]*0.5f;
		
		// Armor comes only from item bonuses; no stat contributes to it.
		pvpEnemyCharPoints["Armor"] = pvpEnemyPlusCharPoints["Armor"];
	}
	
	
	/// <summary>
	/// Copies the base fields so that every formula in GetValuesFromStats reads the current
	/// opponent's values.
	/// </summary>
	private static void GetStats()
	{
		pvpEnemyStats["Strange"] = pvpEnemyBaseStr;
		pvpEnemyStats["Agility"] = pvpEnemyBaseAgi;
		pvpEnemyStats["Dexterity"] = pvpEnemyBaseDex;
		pvpEnemyStats["Stamina"] = pvpEnemyBaseSta;
		pvpEnemyStats["Critic"] =pvpEnemyBaseCri;
	}
}
