/*
 * Toggles between a gold panel and a premium panel. switchLocations shows one panel and records
 * the choice, and Update paints the chosen tab's button with sprite index 0 and the other with
 * index 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumTabLogic : MonoBehaviour {

	public GameObject goldPanel;
	public GameObject premPanel;

	public Image goldButton;
	public Image premButton;

	public Sprite[] goldSprite;
	public Sprite[] premSprite;

	/// <summary>
	/// Static, so every PremiumTabLogic instance reads the same current tab.
	/// </summary>
	private static string currentLocation;

	// Use this for initialization
	void Start () {
		switchLocations("gold");
	}
	
	// Update is called once per frame
	void Update () {
		switch(currentLocation){
		case "gold":
			goldButton.sprite = goldSprite[0];
			premButton.sprite = premSprite[1];
			break;
		case "premium":
			goldButton.sprite = goldSprite[1];
			premButton.sprite = premSprite[0];
			break;
		}
	}

	public void switchLocations(string type){
		currentLocation = type;

		switch (type) {
		case "gold":
				goldPanel.SetActive (true);
				premPanel.SetActive (false);
			break;
		case "premium":
				premPanel.SetActive (true);
				goldPanel.SetActive (false);
			break;
		}
	}
}
