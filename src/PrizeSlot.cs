/*
 * Every frame, shows the sprite for the static PrizeSlot.ID, where 0 means no prize.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeSlot : MonoBehaviour {

	public static int ID;

	private Image slotImage;
	public Sprite emptySprite;
	public Sprite[] prizeSprites;

	void Start () {
		slotImage = GetComponent<Image> ();
	}

	void Update () {
		updatePrizeImage ();
	}

	void updatePrizeImage () {
		if (ID != 0) {
			// IDs start at 1, so ID 3 shows prizeSprites[2].
			slotImage.sprite = prizeSprites[ID - 1];
		} else {
			slotImage.sprite = emptySprite;
		}
	}

}
