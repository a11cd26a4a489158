/*
 * Shows the PvP timer in the Text on its own GameObject every frame, from a static second count
 * that getPvPTimer refreshes from the server's Timelimit page only when the reply's Status is 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Server;

public class PvPTimer : MonoBehaviour {
    Text pvpTimerText;
    public static int timerCount = 300;

    
    void Start() {
        // Cached here because Update reads it every frame, and Unity runs Start before the first
        // Update.
        pvpTimerText = GetComponent<Text>();
    }

    
	void Update () {
        pvpTimerText.text = getTimerAnswer(timerCount);

    }

	public static void getPvPTimer(){
		
		List<string> datasend =
			new List<string> ();

		datasend.Add(GameLogic.characterName);
		datasend.Add("pvp");

        var response = Server.Server.sendRequest(Server.Page.Timelimit, Server.Option.get, datasend, GameLogic.userName);

        if (response.Status == 1)
        {
            timerCount = Int32.Parse(response.Values.ToString());
            Debug.Log("Sikeres PvP Timer Lekeres");
        }
        else
        {
            Debug.Log("PvP Timer Hiba: " + response.Error);
        }



	}


	string getTimerAnswer(int sec){
		// Players below level 5 see Locked whatever the count. Otherwise 90 seconds shows 01:30,
		// and counts below 1 show Ready.
		if (GameLogic.playerBase ["Level"] >= 5) {
			var timeSpan = TimeSpan.FromSeconds (sec);

			if (sec >= 1) {
				var timeAnswer = string.Format ("{1:D2}:{2:D2}",timeSpan.Hours,(int)timeSpan.TotalMinutes,timeSpan.Seconds,timeSpan.Milliseconds);
				return timeAnswer;
			} else {
				var timeAnswer = "Ready";
				return timeAnswer;
			}

		} else {
			var timeAnswer = "Locked";
			return timeAnswer;
		}
	}
}
