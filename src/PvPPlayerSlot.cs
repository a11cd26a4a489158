/*
 * Displays one row of the PvP ranking from a string dictionary that PvPRankLogic assigns to
 * playerSlotDict. Every frame the row rewrites its five labels from that dictionary and recolours
 * them. The player's own row is white and hides the attack button. Other rows are tinted, and the
 * level label shows how the opponent's level compares with the player's. While the dictionary is
 * null, the row schedules a delayed check that destroys it once PvP data has loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PvPPlayerSlot : MonoBehaviour {

    public Dictionary<string, string> playerSlotDict;

    private Text rankNumberText, characterNameText, levelText, gearText, honorText;

    private static Color selfColor = new Color(1f, 1f, 1f);
    private static Color enemyLightColor = new Color(1f, 1f, 0.72f);
    private static Color enemyDarkColor = new Color(1f, 0.77f, 0.44f);

    private GameObject attackButton;

    private void Start() {
        findText();
        attackButton = gameObject.transform.Find("AttackButton").gameObject;
        StartCoroutine(destroySlot());
    }

    private void Update() {
        updateText();
    }

    private void findText() {
        // The child objects are looked up by name under this row and must exist. Their labels
        // start blank until data arrives.
        rankNumberText = gameObject.transform.Find("OrderInList").gameObject.GetComponent<Text>();
        characterNameText = gameObject.transform.Find("CharacterName").gameObject.GetComponent<Text>();
        levelText = gameObject.transform.Find("Level").gameObject.GetComponent<Text>();
        gearText = gameObject.transform.Find("Gear").gameObject.GetComponent<Text>();
        honorText = gameObject.transform.Find("Honor").gameObject.GetComponent<Text>();

        rankNumberText.text = string.Empty;
        characterNameText.text = string.Empty;
        levelText.text = string.Empty;
        gearText.text = string.Empty;
        honorText.text = string.Empty;
    }

    private void updateText() {
        if (playerSlotDict != null) {
            // Place is zero-based, so "0" shows as rank 1. Each numeric field goes through
            // float.Parse, so a missing key or non-numeric text throws here on every frame.
            rankNumberText.text = (float.Parse(playerSlotDict["Place"]) + 1).ToString();
            characterNameText.text = playerSlotDict["CharacterName"];
            levelText.text = (float.Parse(playerSlotDict["Level"])).ToString();
            gearText.text = (float.Parse(playerSlotDict["Gear"])).ToString();
            honorText.text = (float.Parse(playerSlotDict["Honor"])).ToString();

            checkSelfSlot();
        } else {
            // This runs on every frame that has no data. Each call starts another one-second
            // destroy check beside those already waiting.
            StartCoroutine(destroySlot());
        }
    }

    private void checkSelfSlot() {
        if (playerSlotDict["CharacterName"] == GameLogic.characterName) {
            rankNumberText.color = selfColor;
            characterNameText.color = selfColor;
            levelText.color = selfColor;
            gearText.color = selfColor;
            honorText.color = selfColor;

            if (attackButton.active) {
                attackButton.SetActive(false);
            }
        } else {
            rankNumberText.color = enemyDarkColor;
            characterNameText.color = enemyLightColor;
            gearText.color = enemyLightColor;
            honorText.color = enemyLightColor;

            // The level is coloured by its distance from the player's level. For a level 10
            // player, 8 or lower shows no reward, 9 low, 10 medium and 11 or more high.
            if (float.Parse(playerSlotDict["Level"]) < GameLogic.playerBase["Level"] - 1) {
                levelText.color = Values.noRewardColor;
            } else if (float.Parse(playerSlotDict["Level"]) == GameLogic.playerBase["Level"] - 1) {
                levelText.color = Values.lowRewardColor;
            } else if (float.Parse(playerSlotDict["Level"]) == GameLogic.playerBase["Level"]) {
                levelText.color = Values.medRewardColor;
            } else if (float.Parse(playerSlotDict["Level"]) > GameLogic.playerBase["Level"]) {
                levelText.color = Values.highRewardColor;
            }

            if (!attackButton.active) {
                attackButton.SetActive(true);
            }
        }
    }

    private IEnumerator destroySlot() {
        // The row is destroyed only if PvP data has arrived and this row still has no dictionary
        // or no level. A row that receives data within the second survives.
        yield return new WaitForSeconds(1f);

        // ha betölt a ranklista és hirtelen lekapcsolodik, akkor nem fog eltünni
        if (MultiThreadingManager.canPVP && (playerSlotDict == null || playerSlotDict["Level"] == null)) {
            Destroy(gameObject);
        }
    }
}
