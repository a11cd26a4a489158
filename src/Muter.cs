/*
 * Toggles all game audio between silent and full volume and swaps a speaker icon to match. A click
 * on this object runs the same toggle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Muter : MonoBehaviour, IPointerClickHandler {

    public bool isMute;
    public Sprite[] soundSprite;

    Image soundType;

	void Start () {
        soundType = transform.FindChild("VolumeSprite").GetComponent<Image>();

        // Two toggles leave isMute at its starting value, but the volume and the icon are set to
        // match that state.
        for (int i = 0; i < 2; ++i) {
            Mute();
        }
	}

    public void Mute() {
        isMute = !isMute;

        AudioListener.volume = isMute ? 0 : 1;

        switch (AudioListener.volume.ToString()) {
            case "0":
                soundType.sprite = soundSprite[0];
                break;
            case "1":
                soundType.sprite = soundSprite[1];
                break;
        }
    }


    public void OnPointerClick(PointerEventData eventData) {
        Mute();
    }
}
