/*
 * Hides the assigned window GameObject when this UI element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseButtonLogic : MonoBehaviour, IPointerClickHandler {
	public GameObject window;
	
	
	
	
	public void OnPointerClick (PointerEventData eventData) {
		window.SetActive (false);
	}
}
