/*
 * Loads the PvP ranking from the server and spreads it over a fixed set of row objects.
 * requestRankList stores the list and sets MultiThreadingManager.canPVP only on a successful
 * response. GetRankList then shows the ranking to players of level 5 and above, or shows a level
 * notice instead.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Server;

public class PvPRankLogic : MonoBehaviour {

    public static PvPRankLogic pvpRankLogic;
    public GameObject ranklist;
    public Text notLevel5text;
    public Text levelsText;

    public List<Dictionary<string, string>> dict;

    public GameObject[] playerSlots = new GameObject[50];

    void Awake() {
        pvpRankLogic = this;
    }

    public void requestRankList() {
        JsonResponse response;

        response = Server.Server.sendRequest(Page.Pvp, Option.get, GameLogic.characterName, GameLogic.userName);

        if (response.Status == 1) {
            // The list is stored on the static instance set in Awake. GetRankList reads it from
            // there as well.
            pvpRankLogic.dict = response.Values_prop as List<Dictionary<string, string>>; 
            MultiThreadingManager.canPVP = true;
        } else {
            Debug.Log("PVP Hiba: " + response.Error);
        }

    }

    public void GetRankList() {
        if (GameLogic.playerBase["Level"] >= 5) {
            ranklist.SetActive(true);

            if (pvpRankLogic.dict != null) {
                // Entry i goes to row i, so the list must not be longer than playerSlots, which
                // holds 50 by default.
                for (int i = 0; i < pvpRankLogic.dict.Count; ++i) {
                    Dictionary<string, string> pvpData = pvpRankLogic.dict[i];

                    // Every entry is handed to its row. Only entries with a non-empty
                    // CharacterName also switch their row on.
                    playerSlots[i].GetComponent<PvPPlayerSlot>().playerSlotDict = pvpData;

                    if (pvpData["CharacterName"] != null && pvpData["CharacterName"] != string.Empty) {
                        if (!playerSlots[i].active) {
                            playerSlots[i].SetActive(true);
                        }
                        playerSlots[i].GetComponent<PvPPlayerSlot>().playerSlotDict = pvpData;
                    }
                }
            }
        } else {
            if (ranklist.active) {
                // The ranklist is active here, so this call always hides it.
                ranklist.SetActive(!ranklist.active);
            }
            if (!notLevel5text.enabled) {
                notLevel5text.enabled = true;
            }
            levelsText.text = "---";
        }
    }

}
