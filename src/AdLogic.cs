/*
 * Exposes the free action point canvas through a static field, so other code can show it when the
 * player has no AP left and hide it otherwise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Server;

public class AdLogic : MonoBehaviour {
	
	public GameObject apCanvas ;
	public static GameObject freeActionPointCanvas ;
	
	
	void Awake () {
		
		// Awake copies the Inspector reference before any Start runs, so other scripts can call
		// checkFreeAPCanvas safely from their Start.
		freeActionPointCanvas = apCanvas;
		
		
	}
	
	void Start () {
	}
	
	
	
	
	public static void checkFreeAPCanvas (){
		if (GameLogic.spendables["ap"] < 1){
			if (freeActionPointCanvas.active == false){
				freeActionPointCanvas.SetActive(true);
			}
		} else { if (freeActionPointCanvas.active == true) {
				freeActionPointCanvas.SetActive(false);}}
	}
	
	private IEnumerator checkFreeAP () {
		
		yield return new WaitForSeconds(0.0f);
		
		checkFreeAPCanvas();
	}
	
}
