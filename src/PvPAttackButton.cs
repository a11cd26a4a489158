/*
 * On click, hands the parent's PvPPlayerSlot dictionary to PVPLogic.beginPVP on the Logic object;
 * that dictionary must contain CharacterName for the log line.
 */
using UnityEngine;
using PvP.PvpLogic;
using UnityEngine.EventSystems;

public class PvPAttackButton : MonoBehaviour, IPointerClickHandler {

	GameObject playerSlot;
	// Use this for initialization
	void Start () {
		playerSlot = transform.parent.gameObject;
	}
	public void OnPointerClick (PointerEventData pointerEventData) {
		Debug.Log("PlayerSlot Name: " + playerSlot.GetComponent<PvPPlayerSlot>().playerSlotDict["CharacterName"]);
		GameObject.Find("Logic").GetComponent<PVPLogic>().beginPVP(playerSlot.GetComponent<PvPPlayerSlot>().playerSlotDict);
	}
}
