/*
 * Static helpers for lottery wheel and PvP requests. GetSpins copies the server's SpinNumber into
 * GameLogic.spendables. sendPrizeToServer reports a won lottery id and then refreshes the spin
 * count. switchRankList sends a PvP change request and ignores the reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Server;

public class DataManager : MonoBehaviour {

	public DataManager() {}

	public static void GetSpins() {
		JsonResponse SpinResponse = Server.Server.sendRequest(Page.LotteryWheel,Option.get,
		                                                            GameLogic.characterName,GameLogic.userName);
		
		Dictionary<string, string> dict = SpinResponse.Values_prop as Dictionary<string, string>;
		// On a bad status or a payload that is not a string dictionary, the old spin count stays.
		// A non-numeric SpinNumber makes Int32.Parse throw.
		if (SpinResponse.Status != 1 || dict == null) {
			Debug.Log ("Spin Hiba: " + SpinResponse.Error);
			return;
		}
		GameLogic.spendables["spin"] = Int32.Parse(dict["SpinNumber"]);

		Debug.Log ("MEGHIVTAM EZT A SZART ES SPIN = " + dict["SpinNumber"]);
	}

	public static void sendPrizeToServer(int id) {
		Dictionary<string,string> datas = new Dictionary<string, string>();
		datas.Add("lotteryId",id.ToString());
		datas.Add("characterName",GameLogic.characterName);
		
		Server.Server.sendRequest(Page.LotteryWheel, Option.insert, 
		                          datas,GameLogic.userName);
		// Refetches right after the insert, so the local spin count follows the server's.
		GetSpins();
	}

	public static void switchRankList() {
		Server.Server.sendRequest(Page.Pvp,Option.change,
		                          GameLogic.characterName,GameLogic.userName);
	}
}
