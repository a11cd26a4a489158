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
	
	void setCanvas () {
		isConnection = CheckForInternetConnection ();
		if (isConnection) {
			connectionCanvas.enabled = false;}
		else {connectionCanvas.enabled = true;}
		
	}
	
	public static bool CheckForInternetConnection() {
		try {
			using (var client = new WebClient()) {
				using (var stream = client.OpenRead(System.Environment.GetEnvironmentVariable("CONNECTION_CHECK_URL") ?? "http://www.google.com")){
					return true;}}} catch {return false;}}
	
	private IEnumerator checkNET (){
		setCanvas ();
		yield return new WaitForSeconds(6f);
		StartCoroutine (checkNET ());
	}
}
