/*
 * Shows the action-point timer in a UI text every frame from a static second count, which
 * getApTimer refreshes from the server's Timelimit page and replaces only when the reply's Status
 * is 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Server;

public class APTimer : MonoBehaviour
{
	public Text apTimer;
	public static int timerCount = 0;

	void Update(){
		apTimer.text = getTimerAnswer (timerCount);
	
	}

	public static void getApTimer (){

        List<string> datasend =
			new List<string> ();

		datasend.Add(GameLogic.characterName);
		datasend.Add("actionPoint");

        var response = Server.Server.sendRequest(Server.Page.Timelimit, Server.Option.get, datasend, GameLogic.userName);

		if (response.Status == 1)
        {
            timerCount = Int32.Parse (response.Values.ToString());
            Debug.Log ("Sikeres AP Timer Lekeres: " + timerCount);
		} else {
            Debug.Log("AP Timer Hiba: " + response.Error);
		}

	}

	String getTimerAnswer(int sec){
	
		var timeSpan = TimeSpan.FromSeconds (sec);

		if (sec >= 1) {
			// Only arguments 1 and 2 are printed, as total minutes and then seconds: 3725 seconds
			// gives 62:05, while counts below 1 show Full.
			var timeAnswer = string.Format ("{1:D2}:{2:D2}",timeSpan.Hours,(int)timeSpan.TotalMinutes,timeSpan.Seconds,timeSpan.Milliseconds);
			return timeAnswer;
		} else {
			var timeAnswer = "Full";
			return timeAnswer;
		}
	}


}
