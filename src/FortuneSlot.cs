/*
 * Tags a wheel segment with the prize ID that PrizeChecker reads on contact.
 */
using UnityEngine;

public class FortuneSlot : MonoBehaviour {

	public int ID;

}
