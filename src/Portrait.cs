using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a character's face data; GameLogic and the fight screens hand it the dictionary to show.
/// </summary>
public class Portrait : MonoBehaviour {

	public Dictionary<string, string> dict = new Dictionary<string, string>();

}
