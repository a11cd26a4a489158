/*
 * Each frame, this fills an item detail window from the shared string dictionary windowData.
 * updateSlot first decides whether the item is armor or a weapon (getClass) and whether it has a
 * Godness value (getGodness). It then writes labels and values (updateText), compares the item
 * with what the equipment slots hold (getPlusValues), and picks the rarity frame and item picture
 * (updateRarity, updateItemImage). Last, it dims the equip button, frame and picture when the
 * item's level is above the player's. Numbers are stored as strings and parsed again on every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

public class ItemWindow : MonoBehaviour
{
    public static int currentItemID;
    public static int currentInvID;

    /// <summary>
    /// Created in Awake and shared by all instances; updateSlot reads keys such as "Level", "Gear",
    /// "Strange", "Agility", "Dexterity", "Stamina" and "Critic" every frame, so they must be
    /// present before the first Update or a lookup throws.
    /// </summary>
    public static Dictionary<string, string> windowData;

    /// <summary>
    /// Set by getClass each frame; keeps its last value when windowData holds neither "Name" nor
    /// "Type".
    /// </summary>
    private static bool isArmor;
    private static bool isGodness;

    [Header("Rarity and item sprites")]
    public Sprite[] raritySprite = new Sprite[4];
    /// <summary>
    /// Indices 0 to 5 match the armor names Shoes, Leg, Shoulders, Helmet, Chest and Cape in
    /// updateItemImage.
    /// </summary>
    public Sprite[] itemSprite = new Sprite[7];
    public Sprite emptySprite;
    /// <summary>
    /// Indexed by weapon Type in the order of the switch in updateItemImage, from Axe at 0 to Spear
    /// at 11.
    /// </summary>
    public Sprite[] weaponSprite = new Sprite[12];
    /// <summary>
    /// Indexed by the shield's Name, from "Wheel Wooden Shield" at 0 to "Bronz Tower Shield" at 5.
    /// </summary>
    public Sprite[] shieldSprite = new Sprite[6];

    [Header("Static texts")]
    public Text[] topText = new Text[3]; // RARITY, NAME, TYPE
    /// <summary>
    /// Rows 0 and 1 hold the main pair (Armor/Life, Block/Armor or Damage/Speed), rows 2 to 4 the
    /// up to three attributes, and row 5 the Godness value.
    /// </summary>
    public Text[] middleStaticText = new Text[6];  // takes the names of the stats
    public Text[] sideStaticText = new Text[2];

    [Header("Var texts")]
    public Text[] middleVarText = new Text[6];
    public Text[] middleVarPlusText = new Text[6];
    /// <summary>
    /// Index 0 shows the level, in red when it is above the player's level; index 1 shows "Gear".
    /// </summary>
    public Text[] sideVarText = new Text[2];


    private Text equipText; // for color changes alone
    private Image equipButton; // for opacity changes alone
    private Image rarityBase; // for opacit changes of bg's alone

    private Image itemImage; // take the porter sprite from the item

    /// <summary>
    /// Its alpha is set to 0 in Awake, making it a fully transparent white used to hide the frame
    /// and the picture.
    /// </summary>
    private Color transpColor = new Color(1, 1, 1); // blank
    private Color itemImageColor; // temp color for opacity changes [itemImage]
    /// <summary>
    /// Alpha is 1 or 0.5, set in updateRarity from the level check.
    /// </summary>
    private Color itemRarityColor;

    //Equippable Items
    public Transform shoes;
    public Transform leg;
    public Transform shoulders;
    public Transform helmet;
    public Transform chest;
    public Transform cape;
    public Transform offHand;
    public Transform mainHand;

    /// <summary>
    /// Cleared only in Start, so slots filled for one item stay for later calls; getStats only
    /// writes a stat that is not already in the array.
    /// </summary>
    public static string[] stats = new string[3]; // stats get added in order of the "big 3"

    private static Dictionary<string, int> statCounts;


    /// <summary>
    /// Replaces the shared dictionary, so data written into windowData before this runs is
    /// discarded.
    /// </summary>
    void Awake()
    {
        windowData = new Dictionary<string, string>();

        rarityBase = transform.Find("ItemRarity").GetComponent<Image>();
        itemImage = transform.Find("ItemRarity/port").GetComponent<Image>();
        // The picture is forced to 145 by 145 whatever the scene set.
        itemImage.rectTransform.sizeDelta = new Vector2(145f, 145f);
        transpColor.a = 0f;

    }
    void Start()
    {
        Array.Clear(stats, 0, stats.Length); // delete them so they aren't dublicated if the same capacity of the stats

        // Relies on a child named "Equip" that has its own child "Text".
        equipButton = transform.FindChild("Equip").GetComponent<Image>();
        equipText = equipButton.transform.FindChild("Text").GetComponent<Text>();
    }
    void Update()
    {
        // The whole window is rebuilt from windowData on every frame, so changes to the dictionary
        // show up on the next frame.
        updateSlot();
    }
    void updateSlot()
    {
        // Must run before updateText, which branches on isArmor and isGodness.
        getClass();
        getGodness();

        updateText();
        updateRarity();
        updateItemImage();
        // This runs after updateRarity and updateItemImage, so its alpha wins over theirs; e.g. an
        // item with Level "12" and a player at level 10 gets half alpha and a red level text.
        if (float.Parse(windowData["Level"]) > GameLogic.playerBase["Level"])
        {
            // The button's whole color, not only its alpha, is copied onto the text, the frame and
            // the picture.
            Color equipButtonColor = equipButton.color;
            equipButtonColor.a = 0.5f;
            equipButton.color = equipButtonColor;
            equipText.color = equipButtonColor;
            // A frame or picture that updateRarity or updateItemImage hid stays hidden.
            if (itemImage.color.a > 0) { itemImage.color = equipButtonColor; }
            if (rarityBase.color.a > 0) { rarityBase.color = equipButtonColor; }
            Color textColor = new Color(1, 0, 0);
            sideVarText[0].color = textColor;
        }
        else
        {
            Color equipButtonColor = equipButton.color;
            equipButtonColor.a = 1f;
            equipButton.color = equipButtonColor;
            equipText.color = equipButtonColor;
            if (itemImage.color.a > 0) { itemImage.color = equipButtonColor; }
            if (rarityBase.color.a > 0) { rarityBase.color = equipButtonColor; }
            sideVarText[0].color = Values.casualCommonColor;
        }
    }

    public void updateText()
    {
        // Fills stats first, because the attribute labels and values below read them.
        getStats();

        // the same text in both type of items
        if (windowData["RarityTypeName"] != string.Empty)
        {
            topText[0].text = windowData["RarityTypeName"];
        }
        else
        {
            topText[0].text = "Common";
        }
        // The stat key "Strange" is shown as the label "Strength"; an empty slot is not "Strange",
        // so it is passed through as it is.
        if (stats[0] != "Strange")
        {
            middleStaticText[2].text = stats[0];
        }
        else
        {
            middleStaticText[2].text = "Strength";
        }
        if (stats[1] != "Strange")
        {
            middleStaticText[3].text = stats[1];
        }
        else
        {
            middleStaticText[3].text = "Strength";
        }
        if (stats[2] != "Strange")
        {
            middleStaticText[4].text = stats[2];
        }
        else
        {
            middleStaticText[4].text = "Strength";
        }

        // A Godness item shows a second name/value pair from windowData in row 5, both in the
        // Godness color.
        if (isGodness)
        {
            middleStaticText[5].text = windowData["WhichCharactersValue"];
            middleVarText[5].text = windowData["CharactersValue"];
            middleStaticText[5].color = Values.godnessColor;
            middleVarText[5].color = Values.godnessColor;
        }
        else
        {
            middleStaticText[5].text = string.Empty;
            middleVarText[5].text = string.Empty;
            middleVarPlusText[5].text = string.Empty;
        }


        // The stat name is itself the windowData key, e.g. stats[0] = "Agility" shows
        // windowData["Agility"]; an empty slot clears both the value and its comparison text.
        if (stats[0] != null && stats[0] != string.Empty)
        {
            middleVarText[2].text = windowData[stats[0]];
        }
        else
        {
            middleVarText[2].text = string.Empty;
            middleVarPlusText[2].text = string.Empty;
        }
        if (stats[1] != null && stats[1] != string.Empty)
        {
            middleVarText[3].text = windowData[stats[1]];
        }
        else
        {
            middleVarText[3].text = string.Empty;
            middleVarPlusText[3].text = string.Empty;
        }
        if (stats[2] != null && stats[2] != string.Empty)
        {
            middleVarText[4].text = windowData[stats[2]];
        }
        else
        {
            middleVarText[4].text = string.Empty;
            middleVarPlusText[4].text = string.Empty;
        }


        sideVarText[0].text = windowData["Level"];
        sideVarText[1].text = windowData["Gear"];

        if (isArmor)
        {
            // Shields are armor (they have a "Name") but are told apart by Type and use
            // Block/Armor instead of Armor/Life.
            if (windowData["Type"] != "Shield")
            {
                topText[1].text = windowData["Name"];
                topText[2].text = windowData["Type"];

                middleStaticText[0].text = "Armor";
                middleStaticText[1].text = "Life";

                middleVarText[0].text = windowData["Armor"];
                middleVarText[1].text = windowData["Life"];
            }
            else
            {
                topText[1].text = windowData["Name"];
                topText[2].text = "Shield";

                middleStaticText[0].text = "Block";
                middleStaticText[1].text = "Armor";

                middleVarText[0].text = windowData["Block"];
                middleVarText[1].text = windowData["Armor"];
            }
        }
        else
        {
            // Weapons have no "Name" key, so Type is the title and HandType the subtitle.
            topText[1].text = windowData["Type"];
            topText[2].text = windowData["HandType"];

            middleStaticText[0].text = "Damage";
            middleStaticText[1].text = "Speed";

            middleVarText[0].text = windowData["Damage"];
            middleVarText[1].text = windowData["Speed"];
        }

        // Runs last so the comparison texts match the rows laid out above.
        getPlusValues();
    }
    /// <summary>
    /// Compares the shown item (selected) with the equipped one (current) and writes the result
    /// into Plus rows 0 and 1 through GetDifference.
    /// </summary>
    private void getPlusValues()
    {
        if (isArmor)
        {
            // An armor piece's Name equals its slot name; shield names match no case and are
            // handled by the Type check below.
            switch (windowData["Name"])
            {
                case "Helmet":
                    GetDifference(float.Parse(helmet.GetComponent<WearSlot>().itemDatas["Armor"]), float.Parse(windowData["Armor"]), middleVarPlusText[0]);
                    GetDifference(float.Parse(helmet.GetComponent<WearSlot>().itemDatas["Life"]), float.Parse(windowData["Life"]), middleVarPlusText[1]);
                    break;
                case "Shoulders":
                    GetDifference(float.Parse(shoulders.GetComponent<WearSlot>().itemDatas["Armor"]), float.Parse(windowData["Armor"]), middleVarPlusText[0]);
                    GetDifference(float.Parse(shoulders.GetComponent<WearSlot>().itemDatas["Life"]), float.Parse(windowData["Life"]), middleVarPlusText[1]);
                    break;
                case "Cape":
                    GetDifference(float.Parse(cape.GetComponent<WearSlot>().itemDatas["Armor"]), float.Parse(windowData["Armor"]), middleVarPlusText[0]);
                    GetDifference(float.Parse(cape.GetComponent<WearSlot>().itemDatas["Life"]), float.Parse(windowData["Life"]), middleVarPlusText[1]);
                    break;
                case "Chest":
                    GetDifference(float.Parse(chest.GetComponent<WearSlot>().itemDatas["Armor"]), float.Parse(windowData["Armor"]), middleVarPlusText[0]);
                    GetDifference(float.Parse(chest.GetComponent<WearSlot>().itemDatas["Life"]), float.Parse(windowData["Life"]), middleVarPlusText[1]);
                    break;
                case "Leg":
                    GetDifference(float.Parse(leg.GetComponent<WearSlot>().itemDatas["Armor"]), float.Parse(windowData["Armor"]), middleVarPlusText[0]);
                    GetDifference(float.Parse(leg.GetComponent<WearSlot>().itemDatas["Life"]), float.Parse(windowData["Life"]), middleVarPlusText[1]);
                    break;
                case "Shoes":
                    GetDifference(float.Parse(shoes.GetComponent<WearSlot>().itemDatas["Armor"]), float.Parse(windowData["Armor"]), middleVarPlusText[0]);
                    GetDifference(float.Parse(shoes.GetComponent<WearSlot>().itemDatas["Life"]), float.Parse(windowData["Life"]), middleVarPlusText[1]);
                    break;
            }
            // Without a shield in the off hand, or with no "Type" key there, the shield is
            // compared with 0, so its full value shows as a gain, e.g. Block 15 gives "+15".
            if (windowData["Type"] == "Shield")
            {
                if (offHand.GetComponent<WearSlot>().itemDatas.ContainsKey("Type"))
                {
                    if (offHand.GetComponent<WearSlot>().itemDatas["Type"] == "Shield")
                    {
                        GetDifference(float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Block"]), float.Parse(windowData["Block"]), middleVarPlusText[0]);
                        GetDifference(float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Armor"]), float.Parse(windowData["Armor"]), middleVarPlusText[1]);
                    }
                    else
                    {
                        GetDifference(0, float.Parse(windowData["Block"]), middleVarPlusText[0]);
                        GetDifference(0, float.Parse(windowData["Armor"]), middleVarPlusText[1]);
                    }
                }
                else
                {
                    GetDifference(0, float.Parse(windowData["Block"]), middleVarPlusText[0]);
                    GetDifference(0, float.Parse(windowData["Armor"]), middleVarPlusText[1]);
                }
            }
        }
        else
        {
            // Reference comparison: it is false only when windowData is the very dictionary held
            // by a hand slot, i.e. the shown item is the one equipped, and then the else branch
            // compares it with itself.
            if(offHand.GetComponent<WearSlot>().itemDatas != windowData && mainHand.GetComponent<WearSlot>().itemDatas != windowData)
            {
                // A one-hand weapon is compared with the weaker of two equipped weapons, or with
                // the main hand when the off hand holds a shield.
                if (windowData["HandType"] == "One Hand Weapon")
                {
                    if (offHand.GetComponent<WearSlot>().itemDatas.ContainsKey("Id") && mainHand.GetComponent<WearSlot>().itemDatas.ContainsKey("Id"))
                    {
                        if (offHand.GetComponent<WearSlot>().itemDatas["Type"] != "Shield")
                        {
                            // E.g. off hand 30, main 20: compared with the main hand's 20. With
                            // equal damage, neither branch runs and the Plus texts keep what an
                            // earlier frame wrote.
                            if (float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Damage"]) > float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Damage"]))
                            {
                                float currentDamage = float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Damage"]);
                                float currentSpeed = float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Speed"]);
                                GetDifference(currentDamage, float.Parse(windowData["Damage"]), middleVarPlusText[0]);
                                GetDifference(currentSpeed, float.Parse(windowData["Speed"]), middleVarPlusText[1]);
                            }
                            else if (float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Damage"]) < float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Damage"]))
                            {
                                float currentDamage = float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Damage"]);
                                float currentSpeed = float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Speed"]);
                                GetDifference(currentDamage, float.Parse(windowData["Damage"]), middleVarPlusText[0]);
                                GetDifference(currentSpeed, float.Parse(windowData["Speed"]), middleVarPlusText[1]);
                            }
                        }
                        else
                        {
                            GetDifference(float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Damage"]), float.Parse(windowData["Damage"]), middleVarPlusText[0]);
                            GetDifference(float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Speed"]), float.Parse(windowData["Speed"]), middleVarPlusText[1]);
                        }
                    }
                    else if (offHand.GetComponent<WearSlot>().itemDatas.ContainsKey("Id") && !mainHand.GetComponent<WearSlot>().itemDatas.ContainsKey("Id"))
                    {
                        // The main hand has no "Id" here, but its Damage and Speed are still
                        // parsed, so that slot's dictionary must hold both keys.
                        GetDifference(float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Damage"]), float.Parse(windowData["Damage"]), middleVarPlusText[0]);
                        GetDifference(float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Speed"]), float.Parse(windowData["Speed"]), middleVarPlusText[1]);
                    }
                    else if (!offHand.GetComponent<WearSlot>().itemDatas.ContainsKey("Id") && mainHand.GetComponent<WearSlot>().itemDatas.ContainsKey("Id"))
                    {
                        GetDifference(float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Damage"]), float.Parse(windowData["Damage"]), middleVarPlusText[0]);
                        GetDifference(float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Speed"]), float.Parse(windowData["Speed"]), middleVarPlusText[1]);
                    }
                    else if (!offHand.GetComponent<WearSlot>().itemDatas.ContainsKey("Id") && !mainHand.GetComponent<WearSlot>().itemDatas.ContainsKey("Id"))
                    {
                        // Neither hand has an "Id"; the off hand's dictionary must then still hold
                        // Damage and Speed.
                        GetDifference(float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Damage"]), float.Parse(windowData["Damage"]), middleVarPlusText[0]);
                        GetDifference(float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Speed"]), float.Parse(windowData["Speed"]), middleVarPlusText[1]);
                    }
                }
                else
                {
                    // Any HandType other than "One Hand Weapon" is compared with the sum of both
                    // hands, e.g. 20 + 15 against 40 gives current 35 and "+5".
                    GetDifference((float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Damage"]) + float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Damage"])), float.Parse(windowData["Damage"]), middleVarPlusText[0]);
                    GetDifference((float.Parse(offHand.GetComponent<WearSlot>().itemDatas["Speed"]) + float.Parse(mainHand.GetComponent<WearSlot>().itemDatas["Speed"])), float.Parse(windowData["Speed"]), middleVarPlusText[1]);
                }

            }
            else
            {
                // Comparing the equipped item with itself gives 0, so both rows show an orange
                // "-".
                GetDifference(float.Parse(windowData["Damage"]), float.Parse(windowData["Damage"]), middleVarPlusText[0]);
                GetDifference(float.Parse(windowData["Speed"]), float.Parse(windowData["Speed"]), middleVarPlusText[1]);
            }
        }
    }
    /// <summary>
    /// current minus selected, with the sign flipped for display: current 12 and selected 20 give
    /// -8, shown as a green "+8". The "0" format rounds, so 12.4 against 12 shows a red "-0". The
    /// final else is only reached when the difference is NaN.
    /// </summary>
    private void GetDifference(float current, float selected, UnityEngine.UI.Text text)
    {
        float difference = current - selected;
        if(difference > 0)
        {
            text.text = "-" + difference.ToString("0");
            text.color = getPlusColor("minus");
        }
        else if(difference < 0)
        {
            text.text = "+" + (difference * -1f).ToString("0");
            text.color = getPlusColor("plus");
        }
        else if(difference == 0)
        {
            text.text = "-";
            text.color = getPlusColor("neutral");
        }
        else
        {
            Debug.Log ("Error on parsing differences");
        }
    }
    /// <summary>
    /// Any string other than "plus", "minus" or "neutral" gives white.
    /// </summary>
    private Color getPlusColor(string type)
    {
        Color red = new Color(1, 0, 0);
        Color green = new Color(0, 1, 0);
        Color orange = new Color(1f, 0.77f, 0.44f);

        if(type == "plus")
        {
            return green;
        }
        else if(type == "minus")
        {
            return red;
        }
        else if(type == "neutral")
        {
            return orange;
        }
        else
        {
            return new Color(1, 1, 1);
        }
    }

    /// <summary>
    /// Only the presence of the "CharactersValue" key counts, not its value.
    /// </summary>
    void getGodness()
    {
        if (windowData.ContainsKey("CharactersValue"))
        {
            isGodness = true;
        }
        else
        {
            isGodness = false;
        }
    }

    /// <summary>
    /// In each pass, every later stat that qualifies overwrites stats[i]. E.g. Strange 5, Agility
    /// 3, others 0, starting empty: pass 0 ends with "Agility", pass 1 with "Strange", and pass 2
    /// finds both present, giving ["Agility", "Strange", null]. Each of the five keys must parse as
    /// an int.
    /// </summary>
    void getStats()
    {
        for (int i = 0; i < 3; i++)
        {
            if (int.Parse(windowData["Strange"]) != 0 && stats.Contains("Strange") == false)
            {
                stats[i] = "Strange";
            }
            if (int.Parse(windowData["Agility"]) != 0 && stats.Contains("Agility") == false)
            {
                stats[i] = "Agility";
            }
            if (int.Parse(windowData["Dexterity"]) != 0 && stats.Contains("Dexterity") == false)
            {
                stats[i] = "Dexterity";
            }
            if (int.Parse(windowData["Stamina"]) != 0 && stats.Contains("Stamina") == false)
            {
                stats[i] = "Stamina";
            }
            if (int.Parse(windowData["Critic"]) != 0 && stats.Contains("Critic") == false)
            {
                stats[i] = "Critic";
            }
        }
    }

    /// <summary>
    /// A "Name" key marks armor and a lone "Type" marks a weapon; with neither, isArmor is left
    /// unchanged.
    /// </summary>
    public void getClass()
    {
        if(windowData.ContainsKey("Name"))
        {
            isArmor = true;
        }
        else if(windowData.ContainsKey("Type") && !windowData.ContainsKey("Name"))
        {
            isArmor = false;
        }
    }
    /// <summary>
    /// There are three cases: no "Id" key hides the frame; an "Id" of 0 or an unknown RarityType
    /// changes nothing; otherwise the rarity picks the frame sprite, frame color and title color.
    /// </summary>
    public void updateRarity()
    {
        if(windowData.ContainsKey("Id"))
        {
            if(int.Parse(windowData["Id"]) != 0)
            {
                // Common is skipped because it hides the frame with transpColor below.
                if (windowData["RarityType"] != "Common")
                {
                    if (float.Parse(windowData["Level"]) <= GameLogic.playerBase["Level"])
                    {
                        itemRarityColor = rarityBase.color;
                        itemRarityColor.a = 1f;
                    }
                    else
                    {
                        itemRarityColor = rarityBase.color;
                        itemRarityColor.a = 0.5f;
                    }
                }

                switch (windowData["RarityType"])
                {
                    case "Common":
                        // Common has no frame: the empty sprite with zero alpha.
                        rarityBase.sprite = emptySprite;
                        rarityBase.color = transpColor;
                        topText[0].color = Values.commonColor;
                        break;
                    case "Heroic":
                        rarityBase.sprite = raritySprite[0];
                        rarityBase.color = itemRarityColor;
                        topText[0].color = Values.heroicColor;
                        break;
                    case "Epic":
                        rarityBase.sprite = raritySprite[1];
                        rarityBase.color = itemRarityColor;
                        topText[0].color = Values.epicColor;
                        break;
                    case "Legendary":
                        rarityBase.sprite = raritySprite[2];
                        rarityBase.color = itemRarityColor;
                        topText[0].color = Values.legendaryColor;
                        break;
                    case "Godness":
                        rarityBase.sprite = raritySprite[3];
                        rarityBase.color = itemRarityColor;
                        topText[0].color = Values.godnessColor;
                        break;
                }
            }
        }
        else
        {
            // No item: the frame is kept but made fully transparent.
            rarityBase.sprite = raritySprite[0];
            rarityBase.color = transpColor;
        }
        
    }

    /// <summary>
    /// Chooses the picture with the same three cases as updateRarity: no "Id" hides it, an "Id" of
    /// 0 leaves it unchanged, otherwise Name or Type selects the sprite.
    /// </summary>
    public void updateItemImage()
    {
        if(windowData.ContainsKey("Id"))
        {
            if (int.Parse(windowData["Id"]) != 0)
            {
                // The alpha is restored to 1 so a picture hidden on an earlier frame shows again.
                itemImageColor = itemImage.color;
                itemImageColor.a = 1f;
                itemImage.color = itemImageColor;

                if (windowData.ContainsKey("Name"))
                {
                    switch (windowData["Name"])
                    {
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

                    // Shields carry a Name too; it matches no armor case above, so the shield
                    // switch picks the sprite, and windowData must hold "Type" for every armor
                    // item.
                    if(windowData["Type"] == "Shield")
                    {
                        switch (windowData ["Name"])
                        {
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

                }
                else
                {
                    // Weapons have no Name, so Type selects the sprite; an unknown Type keeps the
                    // previous sprite.
                    switch (windowData["Type"])
                    {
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
            }
        }
        else
        {
            // No item: the picture is set to itemSprite[0] and made fully transparent.
            itemImage.sprite = itemSprite[0];
            itemImage.color = transpColor;
        }
        
    }
}
