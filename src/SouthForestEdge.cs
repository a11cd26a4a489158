/*
 * Location data: a type name, entry level 1 and an enemy list set in the Inspector.
 */
using UnityEngine;

using System.Collections.Generic;

public class SouthForestEdge : MonoBehaviour { 

	public string LocationType;
	public int minimumLevel = 1;

	public List<Enemy> enemies = new List<Enemy>();

}
