/*
 * Creates a character on the server from an alphanumeric name, then stores its portrait. On
 * success it records the names in GameLogic and loads the test1 scene. A -2 status shows the
 * server error on the form. Any other failure marks the client as kicked out and returns to the
 * Logi scene.
 */
using UnityEngine;
using Server;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text.RegularExpressions;


public class CreateCharacter : MonoBehaviour {
	
	public InputField nameField;
	public Text errorText;
	public GameObject portrait;

	// Update is called once per frame
	void Update () {

		// Any non-alphanumeric character wipes the whole field, so typing "ab!" leaves it empty,
		// not "ab".
		if (!Regex.IsMatch (nameField.text, @"^[a-zA-Z0-9]+$"))
		{
			nameField.text = string.Empty;			
		}

	}


	public void createCharacter (){
		if (nameField.text != string.Empty) {
				
			string charname = nameField.text;
			string username = LoginScreenLogic.username;

			Debug.Log("username: " + LoginScreenLogic.username);
			Debug.Log("charname: " + charname);

			List<string> sendValues = new List<string>
			{
				charname,
				username,             
			};
					
			JsonResponse result = Server.Server.sendRequest(Page.Character, Option.insert, sendValues,
			                                                username);

			if (result.Status == 1) {
						
				//A portrét nem muszáj létre hozni					
				portrait.GetComponent<Portrait>().dict["charactername"] = charname;

				// The face request sends the whole Portrait dict, including the character name
				// added just above.
				JsonResponse faceResult = Server.Server.sendRequest(Page.CharacterFace, Option.insert, portrait.GetComponent<Portrait>().dict,
				                       username);

				// The character already exists at this point; a portrait failure only logs and
				// stays on this screen.
				if (faceResult.Status == 1) {
					Debug.Log("Sikeres Portrekeszites!");							
					Debug.Log("Sikeres karakter letrehozas!");
					
					GameLogic.characterName = charname;
					GameLogic.userName = username;
					Application.LoadLevel("test1");
				}

				else {
					Debug.Log("Portrekeszitesi hiba: " + faceResult.Error);	
				}


			}
			
			else if (result.Status == -2) {

				Debug.Log(result.Error);
				errorText.text = result.Error;
			}
			
			else {

				LoginScreenLogic.isClientKickout = true;
				Debug.Log(result.Error);
				Application.LoadLevel("Logi");
			}
		}
	}
	
}
