/*
 * Holds four countdowns in seconds (action points, common, dungeon and PvP) as static fields that
 * other classes read and TabChange lowers once a second. getTimers fills all four with one server
 * request each. Every frame, Update turns them into label text.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Server;

public class Timers : MonoBehaviour {

    /// <summary>
    /// -1 means the value has not been loaded yet, and the label shows "Wait" for it.
    /// </summary>
    public static int apTimer = -1;
    public static int comTimer = -1;
    public static int dunTimer = -1;
    public static int pvpTimer = -1;

    public Text[] apTimerText;
    public Text commonTimerText;
    public Text dungeonTimerText;
    public Text[] pvpTimerText;

    void Update() {
        updateText();
    }

    public static void getTimers() {
        getApTimer();
        getCommonTimer();
        getDungeonTimer();
        getPvPTimer();
    }

    public static void getApTimer() {
        // The request names the character and which timer to return.
        List<string> l = new List<string>() { GameLogic.characterName, "actionPoint" };
        JsonResponse response = Server.Server.sendRequest(Page.Timelimit, Option.get, l, GameLogic.userName);
        Dictionary<string, string> responseDict = response.Values_prop as Dictionary<string, string>;

        // The action point value arrives as a dictionary field. The other three arrive as a single
        // value turned into text. Int32.Parse throws on anything that is not an integer.
        apTimer = Int32.Parse(responseDict["ActionPointTimer"]);
    }

    public static void getCommonTimer() {
        List<string> l = new List<string> { GameLogic.characterName, "common" };
        JsonResponse response = Server.Server.sendRequest(Page.Timelimit, Option.get, l, GameLogic.userName);

        comTimer = Int32.Parse(response.Values_prop.ToString());
    }

    public static void getDungeonTimer() {
        List<string> l = new List<string>() { GameLogic.characterName, "dungeon" };
        JsonResponse response = Server.Server.sendRequest(Page.Timelimit, Option.get, l, GameLogic.userName);

        dunTimer = Int32.Parse(response.Values_prop.ToString());
    }

    public static void getPvPTimer() {
        List<string> l = new List<string>() { GameLogic.characterName, "pvp" };

        JsonResponse response = Server.Server.sendRequest(Page.Timelimit, Option.get, l, GameLogic.userName);

        pvpTimer = Int32.Parse(response.Values_prop.ToString());
    }

    private void updateText() {
        apTimerText[0].text = getTimerAnswer(apTimer, "ap");
        commonTimerText.text = getTimerAnswer(comTimer, "com");
        dungeonTimerText.text = getTimerAnswer(dunTimer, "dun");
        // Both PvP labels show the same text.
        pvpTimerText[0].text = getTimerAnswer(pvpTimer, "pvp");
        pvpTimerText[1].text = getTimerAnswer(pvpTimer, "pvp");
    }

    /// <summary>
    /// A positive value becomes minutes and seconds. Zero becomes a word that depends on the timer.
    /// A negative value becomes "Wait".
    /// </summary>
    private string getTimerAnswer(int sec, string type) {
        TimeSpan t = TimeSpan.FromSeconds(sec);

        if (sec >= 1) {
            // Whole minutes and seconds are shown, so 3725 seconds reads 62:05.
            return string.Format("{1:D2}:{2:D2}", t.Hours, (int)t.TotalMinutes, t.Seconds, t.Milliseconds);
        }

        if (sec == 0) {
            string convertAnswer;
            if (type == "ap") {
                convertAnswer = "Full";
            } else if (type == "com" || type == "dun") {
                convertAnswer = "Ready";
            } else {
                // Any type other than ap, com or dun counts as PvP here. At zero it reads "Ready"
                // from level 5 and "Locked" below, so a level 4 player sees "Locked".
                if (GameLogic.playerBase["Level"] >= 5) {
                    convertAnswer = "Ready";
                } else {
                    convertAnswer = "Locked";
                }
            }
            return convertAnswer;
        }

        return "Wait";
    }

}
