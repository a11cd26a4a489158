/*
 * Every frame, shows as many action point and premium action point icons as GameLogic.spendables
 * holds, and hides the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionPoints : MonoBehaviour {
	/// <summary>
	/// The array sizes come from maxAP and maxPAP, and the Inspector assigns the images.
	/// </summary>
	public UnityEngine.UI.Image[] apImg = new UnityEngine.UI.Image[maxAP];
	public UnityEngine.UI.Image[] papImg = new UnityEngine.UI.Image[maxPAP];
	
	static int maxAP = 10;
	static int maxPAP = 5;
	
	
	public void updateActivePoints(){
		if (GameLogic.spendables["ap"] > 0) {
			// With ap = 3, this loop enables icons 0 to 2. The next loop walks down from 9 while i
			// + 1 > 3, so it hides icons 9 to 3.
			for (int i = 0; i < GameLogic.spendables["ap"];i++){
				apImg[i].enabled = true;}
			for (int i = maxAP - 1; i + 1 > GameLogic.spendables["ap"];i--){
				apImg[i].enabled = false;
			}
		} else { 
			// At zero or below, every icon is hidden.
			apImg[0].enabled = false;
			apImg[1].enabled = false;
			apImg[2].enabled = false;
			apImg[3].enabled = false;
			apImg[4].enabled = false;
			apImg[5].enabled = false;
			apImg[6].enabled = false;
			apImg[7].enabled = false;
			apImg[8].enabled = false;
			apImg[9].enabled = false;
			
			
		}
		
		//Prémium AP kezelése
		if (GameLogic.spendables["premAp"] > 0) {
			for (int i = 0; i < GameLogic.spendables["premAp"];i++){
				papImg[i].enabled = true;
			}
			for (int i = maxPAP-1; i+1 > GameLogic.spendables["premAp"]; i--){
				papImg[i].enabled = false;
			}
		}
		else {
			papImg[0].enabled = false;
			papImg[1].enabled = false;
			papImg[2].enabled = false;
			papImg[3].enabled = false;
			papImg[4].enabled = false;
		}
		
	}
	void Update () {
		updateActivePoints();
	}
}
