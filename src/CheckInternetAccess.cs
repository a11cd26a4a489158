using UnityEngine;
using System.Collections;
using System.Net;

public class CheckInternetAccess : MonoBehaviour {
	
	public Canvas connectionCanvas;
	
	public static bool isConnection;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(checkNET ());
	}
	
	void setCanvas (bool connection) {
		isConnection = connection;
		if (isConnection) {
			connectionCanvas.enabled = false;}
		else {connectionCanvas.enabled = true;}
		
	}
	
	/// <summary>
	/// Returns true if the URL from CONNECTION_CHECK_URL, or Google by default, opens. Any
	/// exception counts as offline.
	/// </summary>
	public static bool CheckForInternetConnection() {
		try {
			using (var client = new WebClient()) {
				using (var stream = client.OpenRead(System.Environment.GetEnvironmentVariable("CONNECTION_CHECK_URL") ?? "http://www.google.com")){
					return true;}}} catch {return false;}}
	
	/// <summary>
	/// Rechecks every 6 seconds by restarting itself after the wait.
	/// </summary>
	private IEnumerator checkNET (){
		// The download runs off the main thread, so a slow or missing network does not freeze the frames.
		var check = System.Threading.Tasks.Task.Run (() => CheckForInternetConnection ());
		while (!check.IsCompleted) {
			yield return null;
		}
		setCanvas (check.Result);
		yield return new WaitForSeconds(6f);
		StartCoroutine (checkNET ());
	}
}
