/*
 * Runs slow server calls on background threads and hands any Unity-side follow-up back to the main
 * thread through static flags. Each nested class starts a new Thread on every call. Each worker
 * catches and logs any exception, so a failed request leaves only a log line. When follow-up is
 * needed, a worker sets a flag such as canChar. Update, running on Unity's main thread, then
 * performs the follow-up and clears the flag, because Unity objects are generally only usable from
 * that thread. No caller waits for a thread, so results appear only on a later frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using Server;

using System;
public class MultiThreadingManager : MonoBehaviour {
	
	/// <summary>
	/// Each flag requests one follow-up on the next Update. Flags are set from worker threads and
	/// cleared on the main thread.
	/// </summary>
	public static bool canInv;
	public static bool canWear;
	public static bool canChar;
	public static bool canPVP;
	public static bool canQuest;
	
	void Update() {
		// Each flag is checked once per frame, so setting it twice before a frame yields only one
		// follow-up. A flag is cleared only after its call returns. A call that throws therefore
		// leaves its flag set, is retried next frame, and skips the checks after it for that
		// frame.
		if(canInv) {
			Game.Inventory.Inventory.inventory.GetInventoryStuff();
			canInv = false;
		}
		if(canWear) {
			Game.Inventory.Inventory.inventory.GetWearStuff();
			canWear = false;
		}
		if(canChar) {
			AdLogic.checkFreeAPCanvas();
			canChar = false;
		}
		if(canPVP) {
			PvPRankLogic.pvpRankLogic.GetRankList();
			canPVP = false;
		}
		if(canQuest) {
			QuestLogic.getQuestList ();
			canQuest = false;
		}
	}
	
	public class CharacterThread {
		
		public static void GetData()
		{
			new Thread(callDataFunction).Start();
		}
		
		public static void callDataFunction()
		{
			try{
				DataClass.getBaseData();
				Debug.Log ( "Character Thread Success");
				// Set only after getBaseData returns without throwing, so Update runs
				// checkFreeAPCanvas only after a successful load.
				MultiThreadingManager.canChar = true;
				
			}
			catch( Exception e)
			{
				Debug.Log("Character Thread Error: " + e.ToString());
			}
		}
		
		public static void sendNewStats() {
			new Thread(sendStatFunction).Start();
		}
		
		private static void sendStatFunction(){
			try{
				AddStat.SendStats();
			}
			catch(Exception e) {
				Debug.Log("Send Stat Exception: " + e.ToString());
			}
		}
		
	}
	
	
	
	
	
	public class InventoryThread
	{
		public static void GetData()
		{
			new Thread(callDataFunction).Start();
		}
		
		public static void callDataFunction()
		{
			try{
				Game.Inventory.Inventory.requestInventory();
				Debug.Log ( "Inventory Thread Success");
			}
			catch( Exception e) {
				Debug.Log("Inventory Thread Error: " + e.ToString());
			}
		}
	}
	
	public class LocationsThread
	{
		public static void GetData()
		{
			new Thread(callDataFunction).Start();
		}
		
		public static void callDataFunction()
		{
			try{
				Timers.getTimers();
				Debug.Log ( "Locations Thread Success");
			}
			catch( Exception e) {
				Debug.Log("Locations Thread Error: " + e.ToString());
			}
		}
	}
	
	public class PvPListThread
	{
	    public static void GetData() 
	    {
	    	new Thread(callDataFunction).Start();
	    }
	    
	    public static void callDataFunction() 
	    {
	    	try{
	    		PvPRankLogic.pvpRankLogic.requestRankList();
	    		Debug.Log ( "PvPList Thread Success");
	    	}
	    	catch( Exception e) {
	    		Debug.Log("PvPList Thread Error: " + e.ToString());
	    	}
	    }

		public static void switchRankList() {
			new Thread(switchFunction).Start();
		}

		private static void switchFunction() {
			try {
				DataManager.switchRankList();
				Debug.Log( "PvP List Switch thread success!");
			}
			catch( Exception e) {
				Debug.Log("PvP List Switch thread error: " + e.ToString());
			}
		}
	}
	
	public class LoginThread
	{
		public static void GetData()
		{
			new Thread(callDataFunction).Start();
		}
		
		private static void login(string username, string password) {
		}

		public static void callDataFunction()
		{
			try{
				login(LoginScreenLogic.username, LoginScreenLogic.password);
				Debug.Log ( "Locations Thread Success");
			}
			catch( Exception e) {
				Debug.Log("Character Thread Error: " + e.ToString());
			}
		}
	}
	
	public class TimerThread {
		/// <summary>
		/// The three timer resets differ only in the kind string sent ("pvp", "common" or
		/// "dungeon"). Each runs on its own thread.
		/// </summary>
		public static void resetPvPTimer() {
			new Thread(callPvPFunction).Start();
		}

		public static void callPvPFunction() {
			try {
				// The payload is the character name followed by the timer kind; the user name goes
				// as the last argument.
				List<string> varItems = new List<string>
				{
					GameLogic.characterName,
					"pvp",
				};
				// The response is discarded, so a rejected reset shows up nowhere, not even in the
				// log.
				Server.Server.sendRequest(Page.Timelimit, Option.set, varItems, GameLogic.userName);
			}
			catch( Exception e) {
				Debug.Log("PvP Timer Reset Hiba: " + e.ToString());
			}
		}

		public static void resetComTimer() {
			new Thread(callComFunction).Start();
		}
		
		public static void callComFunction() {
			try {
				List<string> varItems = new List<string>
				{
					GameLogic.characterName,
					"common",
				};
				Server.Server.sendRequest(Page.Timelimit, Option.set, varItems, GameLogic.userName);
			}
			catch( Exception e) {
				Debug.Log("Common Timer Reset Hiba: " + e.ToString());
			}
		}
		
		public static void resetDunTimer() {
			new Thread(callDunFunction).Start();
		}
		
		public static void callDunFunction() {
			try {
				List<string> varItems = new List<string>
				{
					GameLogic.characterName,
					"dungeon",
				};
				Server.Server.sendRequest(Page.Timelimit, Option.set, varItems, GameLogic.userName);
			}
			catch( Exception e) {
				Debug.Log("Dungeon Timer Reset Hiba: " + e.ToString());
			}
		}
	}
	
	public class QuestThread {
		public static void getData() {
			new Thread(callQuestFunction).Start();
		}

		private static void callQuestFunction() {
			try {
				QuestLogic.requestQuestList();

			}
			catch(Exception e) {
				Debug.Log("Quest Hiba: " + e.ToString());
			}
		}


	}
	
	public class SpinThread {
		public static void getData() {
			new Thread(callSpinFunction).Start();
		}

		public static void callSpinFunction() {
			try {
				DataManager.GetSpins();
				Debug.Log("Spin Get Success!");
			}
			catch(Exception e) {
				Debug.Log("Spin Get Hiba: " + e.ToString());
			}
		}

		public static void sendPrize() {
			new Thread(sendPrizeFunction).Start();
		}

		public static void sendPrizeFunction() {
			try {
				// PrizeSlot.ID is read when the worker runs, not when sendPrize was called. A
				// change in between therefore sends the newer value.
				DataManager.sendPrizeToServer(PrizeSlot.ID);
				Debug.Log("Spin Send Success!");
			}
			catch(Exception e) {
				Debug.Log("Spin Send Hiba: " + e.ToString());
			}
		}
	}
}
