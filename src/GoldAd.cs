/*
 * Plays the goldRewardVideo placement. Only a finished view sends a Gold value of "10" through
 * DataClass and hides the tooltip; skips and failures are only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GoldAd : MonoBehaviour {
	
	public GameObject tooltip;
	
	public void ShowGoldAd () {
		// If the placement is not ready, nothing plays and nothing is reported.
		if (Advertisement.IsReady ("goldRewardVideo")) {
			var options = new ShowOptions {resultCallback = HandleShowResult };
			Advertisement.Show ("goldRewardVideo", options);
		}
	}
	
	void HandleShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The Gold Ad was successfully shown.");
			DataClass.sendData("Gold","10");
			tooltip.SetActive (false);
			break;
		case ShowResult.Skipped:
			Debug.Log("The Gold Ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The Gold Ad failed to be shown.");
			break;
		}
	}
}
