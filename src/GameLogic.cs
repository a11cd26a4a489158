/*
 * MonoBehaviour that holds the shared character state in static dictionaries and turns it into the
 * character sheet UI. Awake publishes the instance. Start finds the portraits, seeds the
 * dictionaries once, asks the character thread for data and then sets canUpdate. From then on,
 * each FixedUpdate checks for a level-up, writes the base, bonus and derived values to the Text
 * fields, and sizes the experience bar. It then recomputes characterpoints from playerBase and the
 * bonus dictionaries. Update keeps both portrait components pointing at playerPortDict.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Inventory;

public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several instances exist the last one to wake is kept.
    /// </summary>
    public static GameLogic gamelogic;
    /// <summary>
    /// Final factor in the attack speed formula in GetValuesFromStats.
    /// </summary>
    public static float attackSpeedMultiplier = 2.4f;

    public static GameObject playerPort = null;
    public static GameObject fightPlayerPortrait = null;

    public static Dictionary<string, string> playerPortDict;
    public static string userName;
    public static string characterName;
    /// <summary>
    /// Gates FixedUpdate; Start sets it only after addDict, so the indexers there find their keys.
    /// </summary>
    public static bool canUpdate = false;
    /// <summary>
    /// Base attributes, copied from playerBase by GetStats on every step.
    /// </summary>
    public static Dictionary<string, float> stats = new Dictionary<string, float>();
    public static Dictionary<string, float> characterpoints = new Dictionary<string, float>();
    /// <summary>
    /// Per-attribute item bonuses, keyed like stats and added to them in GetValuesFromStats.
    /// </summary>
    public static Dictionary<string, float> plusStats = new Dictionary<string, float>();
    /// <summary>
    /// Flat bonuses added to derived values. The keys, spaces included, must match the strings
    /// GetValuesFromStats reads.
    /// </summary>
    public static Dictionary<string, float> plusCharPoints = new Dictionary<string, float>();
    public static Dictionary<string, float> plusGodPoints = new Dictionary<string, float>();
    /// <summary>
    /// Level, StatPoints, the five base attributes, exp and maxExp.
    /// </summary>
    public static Dictionary<string, int> playerBase = new Dictionary<string, int>();
    public static Dictionary<string, int> spendables = new Dictionary<string, int>();

    [Header("Text Objects:")]
    public Text strangeText;
    public Text agilityText;
    public Text dexterityText;
    public Text staminaText;
    public Text criticText;
    public Text pStr;
    public Text pAgi;
    public Text pDex;
    public Text pSta;
    public Text pCri;
    public Text statPointText;
    public Text playerNameText;
    public Text expText;
    public Text levelText;
    public Text levelPercentText;


    [Header("Inventory Texts")]
    public Text dungeonCoinText;
    public Text goldText;

    [Header("Points Texts")]
    public Text armorText;
    public Text damageText;
    public Text speedText;
    public Text lifeText;
    public Text blockText;
    public Text hitchancheText;
    public Text criticalChanceText;
    public Text criticalBlockText;

    [Header("Levels Array")]
    public int[] LevelsXP;
    public Image progressBarPassive;
    public Image progressBarActive;


    private void Awake()
    {
        gameObject.SetActive(true);
        gamelogic = this;
    }
    void Start()
    {
        // GameObject.Find returns null when no active object has the name, and the GetComponent
        // call here or in Update then throws NullReferenceException.
        fightPlayerPortrait = GameObject.Find("fightPlayerPortre");
        playerPort = GameObject.Find("playerPortre");
        playerPortDict = playerPort.GetComponent<Portrait>().dict;
        // The dictionaries are static, so a second GameLogic in the same session finds them filled
        // and addDict leaves them as they are.
        addDict();


        MultiThreadingManager.CharacterThread.GetData();

        canUpdate = true;

    }

    // Update is called once per frame
    private void Update()
    {
        // Reassigning every frame lets a replaced playerPortDict, such as the face reply DataClass
        // stores, reach both portraits.
        playerPort.GetComponent<Portrait>().dict = playerPortDict;
        fightPlayerPortrait.GetComponent<Portrait>().dict = playerPortDict;

    }

    private void addDict()
    {
        // Add throws ArgumentException on a duplicate key, so the count of stats decides for all
        // seven dictionaries.
        if (stats.Count > 0)
        {
            return;
        }

        characterpoints.Add("damage", 0);
        characterpoints.Add("speed", 0);
        characterpoints.Add("attackSpeed", 0);
        characterpoints.Add("life", 0);
        characterpoints.Add("hitchance", 0);
        characterpoints.Add("blockchance", 0);
        characterpoints.Add("critchance", 0);
        characterpoints.Add("critblockchance", 0);
        characterpoints.Add("critbonus", 0);
        characterpoints.Add("Armor", 0);

        plusCharPoints.Add("Armor", 0);
        plusCharPoints.Add("Damage", 0);
        plusCharPoints.Add("Speed", 0);
        plusCharPoints.Add("Life", 0);
        plusCharPoints.Add("Hit chance", 0);
        plusCharPoints.Add("Block", 0);
        plusCharPoints.Add("Critical chance", 0);
        plusCharPoints.Add("Critical block", 0);
        plusCharPoints.Add("critbonus", 0);


        plusGodPoints.Add("Block", 0);
        plusGodPoints.Add("Damage", 0);
        plusGodPoints.Add("Hit chance", 0);
        plusGodPoints.Add("Critical chance", 0);
        plusGodPoints.Add("Critical block", 0);

        stats.Add("Strange", 0);
        stats.Add("Agility", 0);
        stats.Add("Dexterity", 0);
        stats.Add("Stamina", 0);
        stats.Add("Critic", 0);

        plusStats.Add("Strange", 0);
        plusStats.Add("Agility", 0);
        plusStats.Add("Dexterity", 0);
        plusStats.Add("Stamina", 0);
        plusStats.Add("Critic", 0);

        // Level starts at 1, so LevelsXP[1] is the first entry read.
        playerBase.Add("Level", 1);
        playerBase.Add("StatPoints", 0);
        playerBase.Add("baseStr", 0);
        playerBase.Add("baseAgi", 0);
        playerBase.Add("baseDex", 0);
        playerBase.Add("baseCri", 0);
        playerBase.Add("baseSta", 0);
        playerBase.Add("exp", 0);
        playerBase.Add("maxExp", 0);

        spendables.Add("gold", 0);
        spendables.Add("dc", 0);
        spendables.Add("spin", 0);
        spendables.Add("ap", 0);
        spendables.Add("premAp", 0);
    }

    /// <summary>
    /// For example, exp 250 with maxexp 1000 gives "25.0%". With maxexp 0 the float division gives
    /// Infinity, or NaN when exp is also 0, rather than throwing.
    /// </summary>
    private string calculateExpPercent(float playerExp, float maxexp)
    {
        float Procent = playerExp / maxexp * 100f;
        return Procent.ToString("0.0") + "%";
    }

    void FixedUpdate()
    {
        if (canUpdate)
        {
            playerBase["maxExp"] = LevelsXP[playerBase["Level"]];
            // Example: Level 3, LevelsXP[3] = 500 and exp 520 raise Level to 4 and send the change
            // to the server. Only one level is taken per step.
            if (playerBase["exp"] >= LevelsXP[playerBase["Level"]])
            {
                // The local increment is overwritten when sendData reloads Level from the server
                // reply.
                playerBase["Level"]++;
                DataClass.sendData("Level", "1");
                // The non-short-circuit | checks all four comparisons but gives the same result as
                // ||; the rank list switches on reaching level 11, 21, 31 or 41.
                if (playerBase["Level"] == 11 | playerBase["Level"] == 21 | playerBase["Level"] == 31 | playerBase["Level"] == 41)
                {
                    MultiThreadingManager.PvPListThread.switchRankList();
                }

            }

            strangeText.text = playerBase["baseStr"].ToString();
            agilityText.text = playerBase["baseAgi"].ToString();
            dexterityText.text = playerBase["baseDex"].ToString();
            staminaText.text = playerBase["baseSta"].ToString();
            criticText.text = playerBase["baseCri"].ToString();

            pStr.text = (plusStats["Strange"]).ToString();
            pAgi.text = (plusStats["Agility"]).ToString();
            pDex.text = (plusStats["Dexterity"]).ToString();
            pSta.text = (plusStats["Stamina"]).ToString();
            pCri.text = (plusStats["Critic"]).ToString();

            armorText.text = characterpoints["Armor"].ToString("0");
            // Shows normal and critical damage. With damage 31.4 and critbonus 20, "0" rounds each
            // value to give "31/51".
            damageText.text = characterpoints["damage"].ToString("0") + "/" + (characterpoints["damage"] + characterpoints["critbonus"]).ToString("0");

            // Attack time with two decimals, then the raw speed rounded, e.g. "2.88s (10)".
            speedText.text = characterpoints["attackSpeed"].ToString("0.00") + "s (" + characterpoints["speed"].ToString("0") + ")";
            lifeText.text = characterpoints["life"].ToString("0");
            blockText.text = characterpoints["blockchance"].ToString("0");
            hitchancheText.text = characterpoints["hitchance"].ToString("0");
            criticalChanceText.text = characterpoints["critchance"].ToString("0");
            criticalBlockText.text = characterpoints["critblockchance"].ToString("0");
            statPointText.text = playerBase["StatPoints"].ToString();
            playerNameText.text = characterName;
            expText.text = playerBase["exp"] + " / " + playerBase["maxExp"];
            levelText.text = playerBase["Level"].ToString();
            levelPercentText.text = calculateExpPercent(playerBase["exp"], playerBase["maxExp"]);
            // The float cast prevents integer division, which would give 0 until exp reached
            // maxExp. The bar width is that fraction of the passive bar's width, at the same
            // height.
            progressBarActive.rectTransform.sizeDelta = new Vector2(((float)playerBase["exp"] / playerBase["maxExp"]) * progressBarPassive.rectTransform.sizeDelta.x, progressBarPassive.rectTransform.sizeDelta.y);
            dungeonCoinText.text = spendables["dc"].ToString();
            goldText.text = spendables["gold"].ToString();

            // Runs after the texts are written, so they show the values computed on the previous
            // step.
            GetValuesFromStats();
        }
    }

    #region Character Points

    /// <summary>
    /// Turns the attributes into combat values. Each attribute counts as stats (the base value)
    /// plus plusStats (the worn items' bonuses).
    /// </summary>
    private void GetValuesFromStats()
    {
        GetStats();
        // Example: Strange 10 and Stamina 4 with no bonuses give 10×2.5 + 4×1.6 = 31.4.
        characterpoints["damage"] = ((stats["Strange"] + plusStats["Strange"]) * 2.5f) + ((stats["Stamina"] + plusStats["Stamina"]) * 1.6f) + plusCharPoints["Damage"] + plusGodPoints["Damage"];
        characterpoints["speed"] = ((stats["Agility"] + plusStats["Agility"]) * 0.5f) + ((stats["Dexterity"] + plusStats["Dexterity"]) * 0.3f) + plusCharPoints["Speed"];
        // The numerator is 12 at level 1 and 6×Level above it; the result is multiplied by
        // attackSpeedMultiplier and clamped to 0.6–5.
        if (playerBase["Level"] == 1)
        {
            // Speed 10 gives 12/10×2.4 = 2.88. Speed 0 makes float division return Infinity, which
            // the cap turns into 5.
            characterpoints["attackSpeed"] = (12 / characterpoints["speed"]) * attackSpeedMultiplier;

            if (characterpoints["attackSpeed"] > 5)
            {
                characterpoints["attackSpeed"] = 5;
            }
            if (characterpoints["attackSpeed"] < 0.6f)
            {
                characterpoints["attackSpeed"] = 0.6f;
            }
        }
        else
        {
            // Example: Level 5 with speed 20 gives 30/20×2.4 = 3.6. Speed 100 gives 0.72, and any
            // speed above 120 reaches the 0.6 floor.
            characterpoints["attackSpeed"] = ((6 * playerBase["Level"]) / characterpoints["speed"]) * attackSpeedMultiplier;

            if (characterpoints["attackSpeed"] > 5)
            {
                characterpoints["attackSpeed"] = 5;
            }
            if (characterpoints["attackSpeed"] < 0.6f)
            {
                characterpoints["attackSpeed"] = 0.6f;
            }
        }
        characterpoints["life"] = ((stats["Strange"] + plusStats["Strange"]) * 6) + ((stats["Stamina"] + plusStats["Stamina"]) * 15) + plusCharPoints["Life"];
        characterpoints["hitchance"] = ((stats["Strange"] + plusStats["Strange"]) * 0.7f) + ((stats["Critic"] + plusStats["Critic"]) * 1.1f) + plusCharPoints["Hit chance"] + plusGodPoints["Hit chance"];
        characterpoints["blockchance"] = ((stats["Dexterity"] + plusStats["Dexterity"]) * 1) + ((stats["Stamina"] + plusStats["Stamina"]) * 0.5f) + plusCharPoints["Block"] + plusGodPoints["Block"];
        characterpoints["critchance"] = ((stats["Agility"] + plusStats["Agility"]) * 0.8f) + ((stats["Critic"] + plusStats["Critic"]) * 1) + plusCharPoints["Critical chance"] + plusGodPoints["Critical chance"];
        characterpoints["critblockchance"] = ((stats["Dexterity"] + plusStats["Dexterity"]) * 0.8f) + plusCharPoints["Critical block"] + plusGodPoints["Critical block"];
        // Uses the damage computed above, so this line must stay after the damage line.
        characterpoints["critbonus"] = ((stats["Agility"] + plusStats["Agility"]) * 3) + ((stats["Strange"] + plusStats["Strange"]) * 1.5f) + plusCharPoints["critbonus"] + characterpoints["damage"] * 0.5f;
        // Armor comes only from the item bonus, not from any attribute.
        characterpoints["Armor"] = plusCharPoints["Armor"];
    }
    private void GetStats()
    {
        stats["Strange"] = playerBase["baseStr"];
        stats["Agility"] = playerBase["baseAgi"];
        stats["Dexterity"] = playerBase["baseDex"];
        stats["Stamina"] = playerBase["baseSta"];
        stats["Critic"] = playerBase["baseCri"];
    }
    #endregion

}
