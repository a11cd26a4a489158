/*
 * Floats its object upward at 150 units per second and removes it two seconds after it first
 * updates.
 */
using UnityEngine;

public class TextScript : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
        transform.Translate(Vector2.up * 150 * Time.deltaTime);
        Destroy(gameObject, 2);
    }
}
