/*
 * Shows one inventory cell from the string dictionary itemDatas. Every frame it sets the frame
 * sprite and colour from the item's rarity and the icon from its name or type. Both are drawn at
 * half alpha when the item's level is above the player's. A cell with no Id, or with Id 0, counts
 * as empty and both images become transparent. A click copies the item into the ItemWindow statics
 * and opens the inventory window, or closes the window when the cell is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Slot : MonoBehaviour, IPointerClickHandler {

    /// <summary>
    /// Awake replaces this initial dictionary. The keys read here are Id, Level, RarityType, Name,
    /// Type and InventoryId.
    /// </summary>
    public Dictionary<string, string> itemDatas = new Dictionary<string, string>();

    /// <summary>
    /// The indexes read are raritySprite 0 to 3, itemSprite 0 to 5, weaponSprite 0 to 11 and
    /// shieldSprite 0 to 5.
    /// </summary>
    public Sprite[] raritySprite = new Sprite[4];
    public Sprite[] itemSprite = new Sprite[7];
    public Sprite[] weaponSprite = new Sprite[12];
    public Sprite[] shieldSprite = new Sprite[6];

    /// <summary>
    /// Awake sets alpha to 0, so an image given this colour draws nothing.
    /// </summary>
    Color transpColor = new Color(1f, 1f, 1f);
    /// <summary>
    /// These are working copies. Only their alpha is changed before they are written back.
    /// </summary>
    Color itemImageColor, itemRarityColor;

    Image rarityBase;
    Image itemImage;

    void Awake() {
        itemDatas = new Dictionary<string, string>();

        rarityBase = gameObject.GetComponent<Image>();
        itemImage = transform.Find("port").GetComponent<Image>();

        // Every icon is forced to 145 by 145 whatever sprite it gets.
        itemImage.rectTransform.sizeDelta = new Vector2(145, 145);

        transpColor.a = 0;
    }

    void Update() {
        updateSlot();
    }

    private void updateSlot() {
        updateRarity();
        updateItemImage();
    }

    public void updateRarity() {
        // A null dictionary leaves the frame exactly as it was.
        if (itemDatas != null) {
            if (itemDatas.ContainsKey("Id")) {
                // Id 0 means an empty slot here; it hides the frame, as a missing Id does.
                if (int.Parse(itemDatas["Id"]) != 0) {

                    // szint ellenőrzés
                    if (float.Parse(itemDatas["Level"]) <= GameLogic.playerBase["Level"]) {
                        // The copy starts from the frame's current colour, so its RGB is whatever
                        // was last set. For a level 10 player, a level 12 item gets alpha 0.5.
                        itemRarityColor = rarityBase.color;
                        itemRarityColor.a = 1f;
                    } else {
                        itemRarityColor = rarityBase.color;
                        itemRarityColor.a = 0.5f;
                    }

                    // Common and Heroic share sprite 0, but Common stays transparent, so only
                    // Heroic and higher show a frame. An unknown rarity keeps the previous sprite
                    // and colour.
                    switch (itemDatas["RarityType"]) {
                        case "Common":
                            rarityBase.sprite = raritySprite[0];
                            rarityBase.color = transpColor;
                            break;
                        case "Heroic":
                            rarityBase.sprite = raritySprite[0];
                            rarityBase.color = itemRarityColor;
                            break;
                        case "Epic":
                            rarityBase.sprite = raritySprite[1];
                            rarityBase.color = itemRarityColor;
                            break;
                        case "Legendary":
                            rarityBase.sprite = raritySprite[2];
                            rarityBase.color = itemRarityColor;
                            break;
                        case "Godness":
                            rarityBase.sprite = raritySprite[3];
                            rarityBase.color = itemRarityColor;
                            break;
                    }
                } else {
                    rarityBase.sprite = raritySprite[0];
                    rarityBase.color = transpColor;
                }
            } else {
                rarityBase.sprite = raritySprite[0];
                rarityBase.color = transpColor;
            }
        }
    }

    public void updateItemImage() {
        if (itemDatas != null) {
            if (itemDatas.ContainsKey("Id")) {
                if (int.Parse(itemDatas["Id"]) != 0) {

                    // szint ellenőrzés
                    if (float.Parse(itemDatas["Level"]) <= GameLogic.playerBase["Level"]) {
                        // Setting alpha back to 1 also undoes the transparency given to an empty
                        // cell, once an item arrives.
                        itemImageColor = itemImage.color;
                        itemImageColor.a = 1f;
                        itemImage.color = itemImageColor;
                    } else {
                        itemImageColor = itemImage.color;
                        itemImageColor.a = 0.5f;
                        itemImage.color = itemImageColor;
                    }

                    // Items that have a Name pick an armour sprite. Items without one pick a
                    // weapon sprite by Type. A name or type not listed keeps the previous sprite.
                    if (itemDatas.ContainsKey("Name")) {
                        switch (itemDatas["Name"]) {
                            case "Shoes":
                                itemImage.sprite = itemSprite[0];
                                break;
                            case "Leg":
                                itemImage.sprite = itemSprite[1];
                                break;
                            case "Shoulders":
                                itemImage.sprite = itemSprite[2];
                                break;
                            case "Helmet":
                                itemImage.sprite = itemSprite[3];
                                break;
                            case "Chest":
                                itemImage.sprite = itemSprite[4];
                                break;
                            case "Cape":
                                itemImage.sprite = itemSprite[5];
                                break;
                        }

                        // Shields are matched by their full name after the armour switch, so their
                        // sprite replaces any set just above. A Name without a Type key throws
                        // here.
                        if (itemDatas["Type"] == "Shield") {
                            switch (itemDatas["Name"]) {
                                case "Wheel Wooden Shield":
                                    itemImage.sprite = shieldSprite[0];
                                    break;
                                case "Wood Tower Shield":
                                    itemImage.sprite = shieldSprite[1];
                                    break;
                                case "Wheel Copper Shield":
                                    itemImage.sprite = shieldSprite[2];
                                    break;
                                case "Copper Tower Shield":
                                    itemImage.sprite = shieldSprite[3];
                                    break;
                                case "Wheel Bronze Shield":
                                    itemImage.sprite = shieldSprite[4];
                                    break;
                                case "Bronz Tower Shield":
                                    itemImage.sprite = shieldSprite[5];
                                    break;
                            }
                        }

                    } else {
                        // Type alone picks the weapon picture here.
                        switch (itemDatas["Type"]) {
                            case "Axe":
                                itemImage.sprite = weaponSprite[0];
                                break;
                            case "Broad Sword":
                                itemImage.sprite = weaponSprite[1];
                                break;
                            case "Crossbow":
                                itemImage.sprite = weaponSprite[2];
                                break;
                            case "Dagger":
                                itemImage.sprite = weaponSprite[3];
                                break;
                            case "Hand Crossbow":
                                itemImage.sprite = weaponSprite[4];
                                break;
                            case "Long Bow":
                                itemImage.sprite = weaponSprite[5];
                                break;
                            case "Long Sword":
                                itemImage.sprite = weaponSprite[6];
                                break;
                            case "Mace":
                                itemImage.sprite = weaponSprite[7];
                                break;
                            case "Nomad Bow":
                                itemImage.sprite = weaponSprite[8];
                                break;
                            case "Pole-Axe":
                                itemImage.sprite = weaponSprite[9];
                                break;
                            case "Short Sword":
                                itemImage.sprite = weaponSprite[10];
                                break;
                            case "Spear":
                                itemImage.sprite = weaponSprite[11];
                                break;
                        }
                    }
                } else {
                    itemImage.sprite = itemSprite[0];
                    itemImage.color = transpColor;
                }
            } else {
                // A slot without an item (no Id, or Id 0) gets the first armour sprite made
                // transparent, so it shows nothing.
                itemImage.sprite = itemSprite[0];
                itemImage.color = transpColor;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        // The shared stats array is cleared on every click, including clicks on an empty cell.
        Array.Clear(ItemWindow.stats, 0, ItemWindow.stats.Length);

        if (itemDatas != null) {
            if (itemDatas.ContainsKey("Id")) {
                if (int.Parse(itemDatas["Id"]) != 0) {
                    // Both Id and InventoryId must parse as integers, or the click throws before
                    // the window opens.
                    ItemWindow.currentItemID = int.Parse(itemDatas["Id"]);
                    ItemWindow.currentInvID = int.Parse(itemDatas["InventoryId"]);
                    // The window gets this cell's own dictionary reference.
                    ItemWindow.windowData = itemDatas;

                    // Cells of this kind always open the window with isEquipped false.
                    InventoryControls.inventoryControls.isEquipped = false;
                    InventoryControls.inventoryControls.openWindow();

                    Debug.Log("Inventory ID: " + ItemWindow.currentInvID);
                } else {
                    InventoryControls.inventoryControls.closeWindow();
                    Debug.Log("The slot is empty.");
                }
            } else {
                InventoryControls.inventoryControls.closeWindow();
                Debug.Log("The slot is empty.");
            }
        }
    }
}
