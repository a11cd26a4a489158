/*
 * Shows two countdowns, common and dungeon, in two UI texts every frame from static second counts.
 * getCommonTimer asks the server's Timelimit page for the common value, stores it and then calls
 * getDungeonTimer for the dungeon value, so one call refreshes both. Both counts start at 300
 * until fetched.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Server;

public class PvETimer : MonoBehaviour {
    public Text commonTimerText;
    public Text dungeonTimerText;

    public static int comTimer = 300;
    public static int dunTimer = 300;


    private void Update() {
        updateText();
    }

    public static void getCommonTimer()
    {
        List<string> datasend = new List<string>();

        datasend.Add(GameLogic.characterName);
        datasend.Add("common");

        var response = Server.Server.sendRequest(Server.Page.Timelimit, Server.Option.get, datasend, GameLogic.userName);
        // Int32.Parse throws if the reply value is not an integer, and then the dungeon request is
        // skipped as well.
        comTimer = Int32.Parse(response.Values.ToString());
        getDungeonTimer();
    }

    public static void getDungeonTimer()
    {
        List<string> datasend = new List<string>();

        datasend.Add(GameLogic.characterName);
        datasend.Add("dungeon");

        var response = Server.Server.sendRequest(Server.Page.Timelimit, Server.Option.get, datasend, GameLogic.userName);
        dunTimer = Int32.Parse(response.Values.ToString());

    }

    void updateText() {
        commonTimerText.text = getTimerAnswer (comTimer);
        dungeonTimerText.text = getTimerAnswer(dunTimer);
    }

    String getTimerAnswer(int sec) {
        var timeSpan = TimeSpan.FromSeconds(sec);

        if (sec >= 1)
        {
            // Only arguments 1 and 2 are printed, as minutes within the hour and then seconds: 125
            // seconds gives 02:05.
            var timeAnswer = string.Format("{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
            return timeAnswer;
        }
        else
        {
            var timeAnswer = "Ready";
            return timeAnswer;
        }
    }
}
