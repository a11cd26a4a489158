/*
 * Fetches the character's quests into a static list and shows them on three quest panels. Start
 * finds the panels Quest1 to Quest3 under questParent. getQuestList gives each panel its entry, or
 * null when the list is shorter, so that panel shows blank.
 */
using UnityEngine;
using System.Collections.Generic;
using Server;

public class QuestLogic : MonoBehaviour {

    public static List<Dictionary<string, string>> questDictList = new List<Dictionary<string, string>>();
    static GameObject[] questPanel = new GameObject[3];

    public GameObject questParent;

    void Start() {
        for (int i = 0; i < 3; ++i) {
            questPanel[i] = questParent.transform.FindChild("Quest" + (i + 1)).gameObject;
        }
    }

    public static void requestQuestList() {
        JsonResponse response = Server.Server.sendRequest(Page.Quest, Option.get, GameLogic.characterName, GameLogic.userName);

        // The "as" cast gives null when the response holds no list of this kind. getQuestList then
        // clears all three panels.
        questDictList = response.Values_prop as List<Dictionary<string, string>>;

        if (response.Status == 1) {
            MultiThreadingManager.canQuest = true;
        } else {
            Debug.Log("Quest request fail: " + response.Error);
        }
    }

    public static void getQuestList() {
        if (questDictList != null) {
            // There are only three panels, so more than three quests would index past the array.
            for (int i = 0; i < questDictList.Count; ++i) {
                questPanel[i].GetComponent<QuestSlot>().questDict = questDictList[i];
            }

            // This clears panels past the last quest. With one quest, j runs 2 and then 1. With
            // three quests, the loop does not run.
            for (var j = 2; j > questDictList.Count - 1; --j) {
                questPanel[j].GetComponent<QuestSlot>().questDict = null;
            }
        } else {
            for (int i = 0; i < questPanel.Length; ++i) {
                questPanel[i].GetComponent<QuestSlot>().questDict = null;
            }
        }
    }
}
