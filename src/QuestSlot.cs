/*
 * Shows one quest on a panel: its text, its progress and its gold and dungeon coin rewards. The
 * dictionary comes from QuestLogic.getQuestList. Every frame the labels are refilled from it, or
 * blanked when it is null.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class QuestSlot : MonoBehaviour {

    public Dictionary<string, string> questDict;

    private Text text, progress, gold, dungeonCoin;

    void Start() {
        findText();
    }

    private void findText() {
        // These paths are relative to this panel and must exist, or Update fails on the null
        // labels.
        text = transform.FindChild("TextHolder/Text").gameObject.GetComponent<Text>();
        progress = transform.FindChild("TextHolder/ProgressHold/Progress").gameObject.GetComponent<Text>();
        gold = transform.FindChild("TextHolder/GoldHold/Gold").gameObject.GetComponent<Text>();
        dungeonCoin = transform.FindChild("TextHolder/DCHold/DC").gameObject.GetComponent<Text>();
    }

    void Update() {
        updateText();
    }

    private void updateText() {
        if (questDict != null) {
            text.text = questDict["Text"];
            // Amount is written first, so Amount 3 and CompletedAmount 10 show "3/10".
            progress.text = questDict["Amount"] + "/" + questDict["CompletedAmount"];
            gold.text = questDict["Gold"];
            dungeonCoin.text = questDict["DungeonCoin"];
        } else {
            text.text = string.Empty;
            progress.text = string.Empty;
            gold.text = string.Empty;
            dungeonCoin.text = string.Empty;
        }
    }
}
