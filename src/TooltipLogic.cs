/*
 * Shows the tooltip on the first launch and stores a PlayerPrefs key, so that later launches start
 * with it hidden. Pressing this object shows it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipLogic : MonoBehaviour, IPointerDownHandler {

    public GameObject toolTip;

    private void Start() {
        if (PlayerPrefs.HasKey("firstOpen")) {
            toolTip.SetActive(false);
        } else {
            PlayerPrefs.SetInt("firstOpen", 1);
            toolTip.SetActive(true);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        toolTip.SetActive(true);
    }
}
