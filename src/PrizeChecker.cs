/*
 * Polls every 0.3 s until the fortune wheel stops, then enables the colliders and arms detection.
 * The first trigger contact sets PrizeSlot.ID from the touched FortuneSlot and starts the prize
 * and refresh calls.
 */
using UnityEngine;
using static MultiThreadingManager;
using System.Collections;

public class PrizeChecker : MonoBehaviour {
	
	public GameObject colliders;

	private static bool beginCol = false;
	
	void Start () {
		colliders.SetActive (false);
	}

	public IEnumerator checkPrize() {
		yield return new WaitForSeconds(0.3f);
		if(FortuneWheel.isMoving) {
			StartCoroutine(checkPrize());
		} else {
			colliders.SetActive(true);
			beginCol = true;
		}

	}
	
	public void OnTriggerEnter(Collider col) {

		Debug.Log ("Collision");

		if (beginCol) {

			PrizeSlot.ID = col.gameObject.GetComponent<FortuneSlot>().ID;

			SpinThread.sendPrize();
			CharacterThread.GetData();
			SpinThread.getData();

			// Disarming here means later contacts award nothing until checkPrize arms detection
			// again.
			beginCol = false;
		}


	}

}
