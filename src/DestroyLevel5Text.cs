using UnityEngine;

public class DestroyLevel5Text : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// Checked every frame; the object removes itself once the player reaches level 5.
		if (GameLogic.playerBase ["Level"] >= 5) {
			Destroy(this.gameObject);
		}
	}
}
