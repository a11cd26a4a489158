/*
 * Shows targetText, then adds one, two and three dots, with animSpeed seconds between steps. It
 * repeats forever by starting a fresh coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoggingInAnimation : MonoBehaviour {

	public string targetText;
	public float animSpeed;

	private Text text;

	void Start() {
		text = gameObject.GetComponent<Text>();
		text.text = targetText;
		StartCoroutine (animText ());
	}

	IEnumerator animText () {
		yield return new WaitForSeconds(animSpeed);

		text.text += ".";

		yield return new WaitForSeconds(animSpeed);

		text.text += ".";

		yield return new WaitForSeconds(animSpeed);

		text.text += ".";

		yield return new WaitForSeconds(animSpeed);

		// Resetting to targetText, instead of trimming dots, keeps the dots from piling up.
		text.text = targetText;

		StartCoroutine (animText ());
	}

}
