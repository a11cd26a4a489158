/*
 * On click, reads the quest Id from the parent's QuestSlot and sends a quest delete request for
 * the current character. It then asks QuestLogic to request and rebuild the quest list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Server;

public class AbandonQuest : MonoBehaviour, IPointerClickHandler {
	
	GameObject questParent;
	
	void Start () {
		// The parent is cached once in Start, so this button must sit directly under the
		// GameObject that holds the QuestSlot.
		questParent = transform.parent.gameObject;
	}
	
	
	public void abandonQuest(){
		if (questParent.GetComponent<QuestSlot>().questDict != null) {
			string questId = questParent.GetComponent<QuestSlot>().questDict["Id"];
			List<string> datas = new List<string> {GameLogic.characterName, questId} ;		
			Server.Server.sendRequest (Server.Page.Quest, Server.Option.delete ,datas,GameLogic.userName);
			QuestLogic.requestQuestList();
			QuestLogic.getQuestList();
		}
	}
	
	
	
	public void OnPointerClick(PointerEventData eventData){
		abandonQuest ();
	}
	
	
	
}
