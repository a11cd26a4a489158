using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using Server;

using System;
public class MultiThreadingManager : MonoBehaviour {
	
	public static bool canInv;
	public static bool canWear;
	public static bool canChar;
	public static bool canPVP;
	public static bool canQuest;
	
	void Update() {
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
			Thread CharacterThread = new Thread(callDataFunction);
			CharacterThread.Start();
		}
		
		public static void callDataFunction()
		{
			try{
				DataClass.getBaseData();
				Debug.Log ( "Character Thread Success");
				MultiThreadingManager.canChar = true;
				
			}
			catch( Exception e)
			{
				Debug.Log("Character Thread Error: " + e.ToString());
			}
		}
		
		public static void sendNewStats() {
			Thread CharacterThread = new Thread(sendStatFunction);
			CharacterThread.Start();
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
			Thread InventoryThread = new Thread(callDataFunction);
			InventoryThread.Start();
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
			Thread LocationsThread = new Thread(callDataFunction);
			LocationsThread.Start();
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
	    	Thread PvPListThread = new Thread(callDataFunction);
	    	PvPListThread.Start();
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
			Thread SwitchThread = new Thread(switchFunction);
			SwitchThread.Start();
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
			Thread LocationsThread = new Thread(callDataFunction);
			LocationsThread.Start();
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
		public static void resetPvPTimer() {
			Thread TimerThread = new Thread (callPvPFunction);
			TimerThread.Start();
		}

		public static void callPvPFunction() {
			try {
				List<string> varItems = new List<string>
				{
					GameLogic.characterName,
					"pvp",
				};
				JsonResponse response = Server.Server.sendRequest(Page.Timelimit, Option.set, varItems, GameLogic.userName);
			}
			catch( Exception e) {
				Debug.Log("PvP Timer Reset Hiba: " + e.ToString());
			}
		}

		public static void resetComTimer() {
			Thread TimerThread = new Thread (callComFunction);
			TimerThread.Start();
		}
		
		public static void callComFunction() {
			try {
				List<string> varItems = new List<string>
				{
					GameLogic.characterName,
					"common",
				};
				JsonResponse response = Server.Server.sendRequest(Page.Timelimit, Option.set, varItems, GameLogic.userName);
			}
			catch( Exception e) {
				Debug.Log("Common Timer Reset Hiba: " + e.ToString());
			}
		}
		
		public static void resetDunTimer() {
			Thread TimerThread = new Thread (callDunFunction);
			TimerThread.Start();
		}
		
		public static void callDunFunction() {
			try {
				List<string> varItems = new List<string>
				{
					GameLogic.characterName,
					"dungeon",
				};
				JsonResponse response = Server.Server.sendRequest(Page.Timelimit, Option.set, varItems, GameLogic.userName);
			}
			catch( Exception e) {
				Debug.Log("Dungeon Timer Reset Hiba: " + e.ToString());
			}
		}
	}
	
	public class QuestThread {
		public static void getData() {
			Thread QuestThread = new Thread(callQuestFunction);
			QuestThread.Start();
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
			Thread SpinThread = new Thread(callSpinFunction);
			SpinThread.Start();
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
			Thread SpinThread = new Thread(sendPrizeFunction);
			SpinThread.Start();
		}

		public static void sendPrizeFunction() {
			try {
				DataManager.sendPrizeToServer(PrizeSlot.ID);
				Debug.Log("Spin Send Success!");
			}
			catch(Exception e) {
				Debug.Log("Spin Send Hiba: " + e.ToString());
			}
		}
	}
}
