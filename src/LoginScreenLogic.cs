/*
 * Drives the login and registration screen. It switches between two panels, sends the typed
 * credentials to the server through Server.Server, and on success loads either the game scene or
 * the character-creation scene. Credentials are copied into the static username and password
 * fields, which MultiThreadingManager.LoginThread reads. A successful login saves the username to
 * PlayerPrefs, and saves the password only when the remember toggle is on, so Start can prefill
 * the fields next time. Start also fills screenData and sets the static lsl handle, so it must
 * have run before any button handler is used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text;
using Server;

using LitJson;	
using UnityEngine.SceneManagement;


public class LoginScreenLogic : MonoBehaviour
{
	/// <summary>
	/// When true at Start, a generic error is shown on the login panel; nothing in this class
	/// resets it.
	/// </summary>
	public static bool isClientKickout = false;
	/// <summary>
	/// Static handle to the live instance, assigned in Start.
	/// </summary>
	public static LoginScreenLogic lsl;
	private JsonResponse myJsonCopy;
	
	public Toggle remember;
	public GameObject login;
	public GameObject register;
	
	
	public Text loginErrorText;
	public Text regiErrorText;
	
	
	ScreenData screenData = new ScreenData();
	
	/// <summary>
	/// Last credentials typed into either panel, kept static so other classes can read them.
	/// </summary>
	public static string username;
	public static string password;
	
	
	void Update(){
		// The Android back button arrives as Escape. GetKey is true on every frame the key is
		// held, so the panel switch repeats until release.
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKey(KeyCode.Escape))
			{
				BackToLogi();
			}
		}
	}
	
	void Start()
	{	
		
		if(isClientKickout) {
			loginErrorText.text = "Oops! Something went wrong.";
		}
		
		lsl = this;
		// screenData is filled here, before its input fields are read or written below.
		screenData.GetData();
		
		if(PlayerPrefs.HasKey("username")){
			screenData.login_username_inpt.text = PlayerPrefs.GetString("username");
		}
		
		if(PlayerPrefs.HasKey("password")){
			screenData.login_password_inpt.text = PlayerPrefs.GetString("password");
		}
		
		
		
		// Every scene start shows the login panel first, whatever was open before.
		LoginPanelActive(true);
		RegistrationPanelActive(false);
	}
	
	
	public void CreateAccount_Button(){
		LoginPanelActive(false);
		RegistrationPanelActive(true);
	}
	
	public void BackToLogi(){
		LoginPanelActive(true);
		RegistrationPanelActive(false);
	}
	
	public void Registration()
	{
		var email = screenData.registration_email_inpt.text;
		username = screenData.registration_username_inpt.text;
		password = screenData.registration_password_inpt.text;
		
		// The server request receives these three values in exactly this order: email, username,
		// password.
		List<string> varItems = new List<string>
		{
			email,
			username,
			password,
		};

		Debug.Log("E-Mail: "+screenData.registration_email_inpt.text );
		Debug.Log("Username: "+screenData.registration_username_inpt.text );
		Debug.Log("Password: ********");
		JsonResponse response = Server.Server.sendRequest(Page.Registration, Option.insert, varItems, string.Empty);
		// Status 1 returns to login with GameLogic.userName set. Status -2 keeps the registration
		// panel open and shows the error there. Any other status closes registration and shows the
		// error on the login panel.
		if(response.Status == 1){
			Debug.Log ("siker");
			
			GameLogic.userName = username;
			LoginPanelActive(true);
			RegistrationPanelActive(false);
		}
		else if(response.Status == -2){
			Debug.Log("Regisztracios Hiba: "+response.Error);
			
			regiErrorText.text = response.Error;
		}
		else{
			
			loginErrorText.text = response.Error;
			Debug.Log(response.Error);
			
			LoginPanelActive(true);
			RegistrationPanelActive(false);
		}
	}
	
	
	
	public void callLogin() {
		username = screenData.login_username_inpt.text;
		password = screenData.login_password_inpt.text;
		Debug.Log("ScreebData.logiuser: " + screenData.login_username_inpt.text);
		Login(username, password);
	}
	
	public void Login(string username, string password)
	{
		
		
		Dictionary<string, string> response = Server.Server.Login_check(username, password);
		
		// A character name that is neither empty nor the literal text "null" means the account
		// already has a character. Otherwise character creation is loaded.
		if(response == null || response["CharacterName"] != "null" && response["CharacterName"] != string.Empty) {
			Debug.Log("Van karakter!");
			
			GameLogic.userName = username;
			// Server.Server.Status is static state, so it reflects the Login_check call just made.
			if(Server.Server.Status == 1) {
				PlayerPrefs.SetString("username", username);
				// Without the remember toggle, any previously saved password is deleted, so Start
				// will not prefill it again.
				if(remember.isOn) {
					PlayerPrefs.SetString("password", password);
				}
				else {
					PlayerPrefs.DeleteKey("password");
				}
				GameLogic.characterName = response["CharacterName"];
				StartCoroutine(loadLevel("test1"));
				Debug.Log("karakter nev: " + response["CharacterName"]);
			}
			else if(Server.Server.Status == -2) {
				loginErrorText.text = Server.Server.Error;
				
			}
			else {
				Debug.Log("Error: "+Server.Server.Error);
			}
		}
		else {
			StartCoroutine(loadLevel("characterCreate"));
		}
	}
	
	
	IEnumerator loadLevel(string level)
	{
		Handheld.StartActivityIndicator();
		// Yielding once gives the activity indicator a frame to start before the scene load
		// begins.
		yield return new WaitForSeconds(0.0f);
		
		Application.LoadLevel (level);
	}
	
	public void LoginPanelActive(bool value) {
		login.SetActive(value);
	}
	
	public void RegistrationPanelActive(bool value) {
		register.SetActive(value);
	}
}
