/*
 * Draws one equipment slot from its itemDatas dictionary and feeds that item into the character's
 * totals and the item window. Every frame, Update recolors the rarity frame on this object's Image
 * and picks the item picture on the Portrait child, hiding both when there is no Id key.
 * addCharStats adds the item's numbers into the shared GameLogic.plusCharPoints and plusStats
 * dictionaries. A click copies the item into ItemWindow's static fields and opens or closes the
 * inventory window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class WearSlot : MonoBehaviour, IPointerClickHandler {
	private Image rarityBase;
	private Image itemImage;
	
	/// <summary>
	/// Index 0 serves both Common and Heroic, 1 Epic, 2 Legendary and 3 Godness. itemSprite holds
	/// armor pieces 0-5 plus the shield at 6, and weaponSprite follows the order of the weapon
	/// switch in updateItemImage.
	/// </summary>
	public Sprite[] raritySprite = new Sprite[4];
	public Sprite[] itemSprite = new Sprite[7];
	public Sprite[] weaponSprite = new Sprite[12];

	/// <summary>
	/// White; Awake sets its alpha to 0, so assigning it makes an Image invisible.
	/// </summary>
	private Color transpColor = new Color(1,1,1);
	
	/// <summary>
	/// Keyed by field name, with every value stored as a string. Numbers are parsed on each use, so
	/// Id, InventoryId and the stat values must hold parseable text.
	/// </summary>
	public Dictionary<string, string> itemDatas = new Dictionary<string, string>();
	
	/// <summary>
	/// Awake runs before the first Update, so both Image references exist by the time updateSlot
	/// reads them; the Portrait child is required.
	/// </summary>
	void Awake(){
		rarityBase = gameObject.GetComponent<Image>();
		itemImage = transform.Find("Portrait").GetComponent<Image>();
		
		itemImage.rectTransform.sizeDelta = new Vector2 (145, 145);
		transpColor.a = 0;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		updateSlot();
	}
	
	void updateSlot(){
		updateRarity();
		updateItemImage();
	}
	
	public void updateRarity(){
		// Three cases: no Id key hides the frame, an Id of 0 changes nothing so the previous
		// frame's look stays, and any other Id picks a frame by RarityType.
		if (itemDatas.ContainsKey("Id")) {
			if (int.Parse(itemDatas["Id"]) != 0){
				switch (itemDatas["RarityType"]) {
				case "Common":
					rarityBase.sprite = raritySprite[0];
					// Common reuses sprite 0 but transparent, so only Heroic and above show a
					// frame.
					rarityBase.color = transpColor;
					break;
				case "Heroic":
					// The current color is copied and only its alpha raised to 1, keeping whatever
					// RGB the Image already has; an unlisted RarityType leaves the frame
					// untouched.
					Color colorHeroic = rarityBase.color;
					colorHeroic.a = 1;
					rarityBase.sprite = raritySprite[0];
					rarityBase.color = colorHeroic;
					break;
				case "Epic":
					Color colorEpic = rarityBase.color;
					colorEpic.a = 1;
					rarityBase.sprite = raritySprite[1];
					rarityBase.color = colorEpic;
					break;
				case "Legendary":
					Color colorLegendary = rarityBase.color;
					colorLegendary.a = 1;
					rarityBase.sprite = raritySprite[2];
					rarityBase.color = colorLegendary;
					break;
				case "Godness":
					Color colorGodness = rarityBase.color;
					colorGodness.a = 1;
					rarityBase.sprite = raritySprite[3];
					rarityBase.color = colorGodness;
					break;
				}
			}
		}
		else{
			rarityBase.sprite = raritySprite[0];
			rarityBase.color = transpColor;
		}
	}
	
	public void updateItemImage(){
		// Items with a Name key are treated as armor and drawn by name; items without one are
		// weapons drawn by their Type.
		if (itemDatas.ContainsKey("Id")) {
			if(int.Parse(itemDatas["Id"])!=0) {
				if (itemDatas.ContainsKey("Name"))  {
					switch (itemDatas["Name"])
					{
					case "Shoes":
						Color colorShoes = itemImage.color;
						colorShoes.a = 1;
						itemImage.sprite = (itemSprite[0]);
						itemImage.color = colorShoes;
						break;
					case "Leg":
						Color colorLeg = itemImage.color;
						colorLeg.a = 1;
						itemImage.sprite = itemSprite[1];
						itemImage.color = colorLeg;
						break;
					case "Shoulders":
						Color colorShoulders = itemImage.color;
						colorShoulders.a = 1;
						itemImage.sprite = itemSprite[2];
						itemImage.color = colorShoulders;
						break;
					case "Helmet":
						Color colorHelmet = itemImage.color;
						colorHelmet.a = 1;
						itemImage.sprite = itemSprite[3];
						itemImage.color = colorHelmet;
						break;
					case "Chest":
						Color colorChest = itemImage.color;
						colorChest.a = 1;
						itemImage.sprite = itemSprite[4];
						itemImage.color = colorChest;
						break;
					case "Cape":
						Color colorCape = itemImage.color;
						colorCape.a = 1;
						itemImage.sprite = itemSprite[5];
						itemImage.color = colorCape;
						break;
					}

					// Runs after the name switch, so a Shield type overrides any armor picture
					// chosen above; Type must exist whenever Name does, or the lookup throws.
					if (itemDatas["Type"]=="Shield")
					{
						Color colorShield = itemImage.color;
						colorShield.a = 1;
						itemImage.sprite = itemSprite[6];
						itemImage.color = colorShield;
					}
				} else {
					switch (itemDatas["Type"])
					{
					case "Axe":
						Color colorAxe = itemImage.color;
						colorAxe.a = 1;
						itemImage.sprite = (weaponSprite[0]);
						itemImage.color = colorAxe;
						break;
					case "Broad Sword":
						Color colorBroadS = itemImage.color;
						colorBroadS.a = 1;
						itemImage.sprite = (weaponSprite[1]);
						itemImage.color = colorBroadS;
						break;
					case "Crossbow":
						Color colorCrossB = itemImage.color;
						colorCrossB.a = 1;
						itemImage.sprite = (weaponSprite[2]);
						itemImage.color = colorCrossB;
						break;
					case "Dagger":
						Color colorDag = itemImage.color;
						colorDag.a = 1;
						itemImage.sprite = (weaponSprite[3]);
						itemImage.color = colorDag;
						break;
					case "Hand Crossbow":
						Color colorHCrossb = itemImage.color;
						colorHCrossb.a = 1;
						itemImage.sprite = (weaponSprite[4]);
						itemImage.color = colorHCrossb;
						break;
					case "Long Bow":
						Color colorLongB = itemImage.color;
						colorLongB.a = 1;
						itemImage.sprite = (weaponSprite[5]);
						itemImage.color = colorLongB;
						break;
					case "Long Sword":
						Color colorLS = itemImage.color;
						colorLS.a = 1;
						itemImage.sprite = (weaponSprite[6]);
						itemImage.color = colorLS;
						break;
					case "Mace":
						Color colorMace = itemImage.color;
						colorMace.a = 1;
						itemImage.sprite = (weaponSprite[7]);
						itemImage.color = colorMace;
						break;
					case "Nomad Bow":
						Color colorNomB = itemImage.color;
						colorNomB.a = 1;
						itemImage.sprite = (weaponSprite[8]);
						itemImage.color = colorNomB;
						break;
					case "Pole-Axe":
						Color colorPolAx = itemImage.color;
						colorPolAx.a = 1;
						itemImage.sprite = (weaponSprite[9]);
						itemImage.color = colorPolAx;
						break;
					case "Short Sword":
						Color colorShS = itemImage.color;
						colorShS.a = 1;
						itemImage.sprite = (weaponSprite[10]);
						itemImage.color = colorShS;
						break;
					case "Spear":
						Color colorSpear = itemImage.color;
						colorSpear.a = 1;
						itemImage.sprite = (weaponSprite[11]);
						itemImage.color = colorSpear;
						break;
					}
				}
			}
		}
		else{
			// With no Id the slot shows a transparent placeholder sprite.
			itemImage.sprite = itemSprite[0];
			itemImage.color = transpColor;
		}
	}
	
	/// <summary>
	/// Adds rather than sets, so calling it twice for the same item counts it twice. Only the Id
	/// key is checked, so an Id of 0 still contributes if the stat keys are present. For example, a
	/// shield with Life "10" and Block "5" raises Life by 10 and Block by 5.
	/// </summary>
	public void addCharStats(){
		if (itemDatas.ContainsKey("Id")) {
			if (itemDatas.ContainsKey("Name")){
				if (itemDatas["Type"]=="Shield"){
					GameLogic.plusCharPoints["Life"] += float.Parse (itemDatas["Life"]);
					GameLogic.plusCharPoints["Block"] += float.Parse (itemDatas["Block"]);
					GameLogic.plusCharPoints["Armor"] += float.Parse (itemDatas["Armor"]);
					
					GameLogic.plusStats["Strange"] += float.Parse (itemDatas["Strange"]);
					GameLogic.plusStats["Agility"] += float.Parse (itemDatas["Agility"]);
					GameLogic.plusStats["Dexterity"] += float.Parse (itemDatas["Dexterity"]);
					GameLogic.plusStats["Stamina"] += float.Parse (itemDatas["Stamina"]);
					GameLogic.plusStats["Critic"] += float.Parse (itemDatas["Critic"]);
					
					if (itemDatas.ContainsKey("CharactersValue"))
					{
						// WhichCharactersValue names the plusCharPoints key that receives the
						// extra value; Armor with CharactersValue 3 adds 3 to Armor. That key must
						// already exist in the dictionary or the += throws.
						GameLogic.plusCharPoints[itemDatas["WhichCharactersValue"]] += float.Parse (itemDatas["CharactersValue"]);
					}
				} else {
					GameLogic.plusCharPoints["Life"] += float.Parse (itemDatas["Life"]);
					GameLogic.plusCharPoints["Armor"] += float.Parse (itemDatas["Armor"]);
				
					GameLogic.plusStats["Strange"] += float.Parse (itemDatas["Strange"]);
					GameLogic.plusStats["Agility"] += float.Parse (itemDatas["Agility"]);
					GameLogic.plusStats["Dexterity"] += float.Parse (itemDatas["Dexterity"]);
					GameLogic.plusStats["Stamina"] += float.Parse (itemDatas["Stamina"]);
					GameLogic.plusStats["Critic"] += float.Parse (itemDatas["Critic"]);
				
					if (itemDatas.ContainsKey("CharactersValue"))
					{
						GameLogic.plusCharPoints[itemDatas["WhichCharactersValue"]] += float.Parse (itemDatas["CharactersValue"]);
					}
				}
			} else {
				// Weapons contribute Damage and Speed instead of Life and Armor.
				GameLogic.plusCharPoints["Damage"] += float.Parse (itemDatas["Damage"]);
				GameLogic.plusCharPoints["Speed"] += float.Parse (itemDatas["Speed"]);
				
				GameLogic.plusStats["Strange"] += float.Parse (itemDatas["Strange"]);
				GameLogic.plusStats["Agility"] += float.Parse (itemDatas["Agility"]);
				GameLogic.plusStats["Dexterity"] += float.Parse (itemDatas["Dexterity"]);
				GameLogic.plusStats["Stamina"] += float.Parse (itemDatas["Stamina"]);
				GameLogic.plusStats["Critic"] += float.Parse (itemDatas["Critic"]);
				
				if (itemDatas.ContainsKey("CharactersValue"))
				{
					GameLogic.plusCharPoints[itemDatas["WhichCharactersValue"]] += float.Parse (itemDatas["CharactersValue"]);
				}
			}
		}
	}

	public void OnPointerClick (PointerEventData eventData){

		// Cleared on every click, including clicks on empty slots, before any new data is written.
		System.Array.Clear(ItemWindow.stats, 0, ItemWindow.stats.Length);
		
		if (itemDatas.ContainsKey("Id")) {
			if (int.Parse(itemDatas["Id"]) != 0){
				ItemWindow.currentItemID = int.Parse(itemDatas["Id"]);
				ItemWindow.currentInvID = int.Parse(itemDatas["InventoryId"]);
				// The window receives this dictionary itself, not a copy, so later changes to
				// itemDatas are visible there.
				ItemWindow.windowData = itemDatas;
				
				// Marks the opened item as equipped before openWindow runs.
				InventoryControls.inventoryControls.isEquipped = true;
				InventoryControls.inventoryControls.openWindow();
				Debug.Log("Inventory ID: "+ ItemWindow.currentInvID.ToString());
			}
			else{
				InventoryControls.inventoryControls.closeWindow();
				Debug.Log("The slot is empty.");
			}
		}
		else{
			InventoryControls.inventoryControls.closeWindow();
			Debug.Log("The slot is empty.");
		}
	}
}
