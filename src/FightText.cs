/*
 * Floating combat text. On spawn it is pushed up with a random sideways force. After 0.7 s it
 * fades its alpha every frame and destroys itself at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FightText : MonoBehaviour {
	
	Rigidbody2D rb;
	public Text text;
	bool isDrain;
	public float alphaDrainSpeed = 0.04f;
	public float pullForce = 45000.0f;
	
	
	void Awake() {
		text = transform.FindChild ("Text").GetComponent<Text> ();
		rb = gameObject.GetComponent<Rigidbody2D> ();
		rb.AddForce (new Vector2 (Random.Range (-10000, 10000), pullForce));
		StartCoroutine (waitForDrain ());
	}
	
	void Update() {
		drainAlpha ();
	}
	
	IEnumerator waitForDrain () {
		yield return new WaitForSeconds(0.7f);
		isDrain = true;
	}
	
	void drainAlpha () {
		if (isDrain) {
			Color tmp = text.color;
			// The fade is per frame, not per second: from alpha 1 at 0.04 per frame, it takes 25
			// frames.
			tmp.a -= alphaDrainSpeed;
			text.color = tmp;
			
			
			
			if (text.color.a <= 0.0f) {
				Destroy(gameObject);
			}
			
		}
		
	}
}
