/*
 * Tracks stat points the player spends before confirming them. Add raises a base stat in
 * GameLogic.playerBase and counts the raise in periodicStats. SendStats sends those counts and
 * zeroes them, and resetStats undoes any that were not sent. periodicStats is static, so all
 * instances and the background sending thread share the same counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.UI;

public class AddStat : MonoBehaviour {
	
	public static Dictionary<string,int> periodicStats = new Dictionary<string, int>();

	void Start () {
		periodicStats ["str"] = 0;
		periodicStats ["agi"] = 0;
		periodicStats ["dex"] = 0;
		periodicStats ["sta"] = 0;
		periodicStats ["cri"] = 0;
	}


	/// <summary>
	/// Each long stat name maps to a short periodicStats key and a playerBase base key. Nothing
	/// changes while StatPoints is zero.
	/// </summary>
	public void Add (string statName) {
		if (GameLogic.playerBase ["StatPoints"] > 0) {
			switch (statName) {


			case "strange":        
				periodicStats["str"]++;
				GameLogic.playerBase["baseStr"]++;
				break;
				
			case "agility":        
				periodicStats["agi"]++;
				GameLogic.playerBase["baseAgi"]++;
				break;
			case "dexterity":        
				periodicStats["dex"]++;
				GameLogic.playerBase["baseDex"]++;
				break;
			case "stamina":        
				periodicStats["sta"]++;
				GameLogic.playerBase["baseSta"]++;
				break;
			case "critic":        
				periodicStats["cri"]++;
				GameLogic.playerBase["baseCri"]++;
				break;
			}
			
			Debug.Log("+STR: " + periodicStats ["str"]);
			Debug.Log("+AGI: " + periodicStats ["agi"]);
			Debug.Log("+DEX: " + periodicStats ["dex"]);
			Debug.Log("+STA: " + periodicStats ["sta"]);
			Debug.Log("+CRI: " + periodicStats ["cri"]);
			
			GameLogic.playerBase ["StatPoints"]--;
			
		}
	}


	
	
	public static void sendStatBtn() {
		// Runs SendStats on a new thread so the request does not block the frame.
		new Thread(sendStatFunction).Start();
	}
	
	private static void sendStatFunction() { 
		SendStats();
	}
	
	
	
	public static void SendStats(){
		// The array order is str, agi, dex, sta, cri.
		string[] datas = {periodicStats["str"].ToString(), periodicStats["agi"].ToString(), periodicStats["dex"].ToString(), periodicStats["sta"].ToString(), periodicStats["cri"].ToString()};
		
		DataClass.sendStatData(datas);

		// The server holds these points now, so the next OK sends only the ones added after it.
		periodicStats ["str"] = 0;
		periodicStats ["agi"] = 0;
		periodicStats ["dex"] = 0;
		periodicStats ["sta"] = 0;
		periodicStats ["cri"] = 0;
	}
	
	
	/// <summary>
	/// Example: two strength clicks raise baseStr from 10 to 12 and str to 2. Reset brings baseStr
	/// back to 10 and str back to 0. Points already sent are left alone, because SendStats zeroed
	/// their counts.
	/// </summary>
	public static void resetStats () {
		
		GameLogic.playerBase ["baseStr"] -= periodicStats ["str"];
		GameLogic.playerBase ["baseAgi"] -= periodicStats ["agi"];
		GameLogic.playerBase ["baseDex"] -= periodicStats ["dex"];
		GameLogic.playerBase ["baseSta"] -= periodicStats ["sta"];
		GameLogic.playerBase ["baseCri"] -= periodicStats ["cri"];
		
		periodicStats ["str"] = 0;
		periodicStats ["agi"] = 0;
		periodicStats ["dex"] = 0;
		periodicStats ["sta"] = 0;
		periodicStats ["cri"] = 0;
		
	}
	
	
	
	
}
