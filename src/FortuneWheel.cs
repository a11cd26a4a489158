using UnityEngine;

/// <summary>
/// The lottery wheel. spin turns it when a spin is left, with the prize slots' colliders asleep; it
/// slows to a stop over a few seconds and PrizeChecker then wakes them to read the prize.
/// </summary>
public class FortuneWheel : MonoBehaviour {

	public static bool isMoving;

	public PrizeChecker prizeChecker;
	// Degrees per second at the start, and how many of them each second takes away.
	public float startSpeed = 720f;
	public float slowDown = 240f;

	private float speed;

	public void spin() {
		if (GameLogic.spendables["spin"] >= 1 && !isMoving) {
			speed = startSpeed + Random.Range(0f, 360f);
			isMoving = true;
			prizeChecker.colliders.SetActive(false);
			prizeChecker.StartCoroutine(prizeChecker.checkPrize());
		}
	}

	void Update() {
		if (isMoving) {
			transform.Rotate(new Vector3(0f, 0f, speed * Time.deltaTime));
			speed -= slowDown * Time.deltaTime;
			if (speed <= 0f) {
				isMoving = false;
			}
		}
	}
}
