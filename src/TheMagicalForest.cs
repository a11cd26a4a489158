using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Location holding its enemy list, with the minimum level set to 10.
/// </summary>
public class TheMagicalForest : MonoBehaviour { 

	public string LocationType;
	public int minimumLevel = 10;

	public List<Enemy> enemies = new List<Enemy>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
