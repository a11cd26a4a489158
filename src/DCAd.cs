/*
 * Plays the dcRewardVideo placement. Only a finished view sends a DungeonCoin value of "2" through
 * DataClass and hides the tooltip; skips and failures are only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class DCAd : MonoBehaviour {
	
	public GameObject tooltip;
	
	public void ShowDcAd () {
		// If the placement is not ready, nothing plays and nothing is reported.
		if (Advertisement.IsReady ("dcRewardVideo")) {
			var options = new ShowOptions {resultCallback = HandleShowResult };
			Advertisement.Show ("dcRewardVideo", options);
		}
	}
	
	void HandleShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The DC Ad was successfully shown.");
			DataClass.sendData ("DungeonCoin","2");
			tooltip.SetActive(false); 
			break;
		case ShowResult.Skipped:
			Debug.Log("The DC Ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The DC Ad failed to be shown.");
			break;
		}
	}
}
