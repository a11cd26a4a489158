/*
 * Initializes Unity Ads and plays two placements. After a fully watched rewardedVideo, it reports
 * an action point reward through DataClass and closes the free AP canvas. The fightVideo placement
 * is shown with no result callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Server;


public class AdManager : MonoBehaviour {
	
	public static int fightCounter;
	
	void Start () {
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
	}
	
	
	
	
	public void ShowActionPointAd () {
		// If the placement is not ready, nothing is shown and the player gets no feedback.
		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions {resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		}
	}
	
	
	
	
	
	
	
	
	public static void ShowFightAd () {
		if (Advertisement.IsReady ("fightVideo")) {
			Advertisement.Show ("fightVideo");
		}
		
	}
	
	
	
	void HandleShowResult (ShowResult result) {
		switch (result) {
		// Only a finished view sends the reward; skipped and failed results are just logged.
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			DataClass.sendData("ActionPoint","commercial");
			AdLogic.freeActionPointCanvas.SetActive(false);
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
}
