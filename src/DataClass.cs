/*
 * Static bridge between the server handlers and the shared game state in GameLogic; deriving from
 * GameLogic lets it use that class's static fields without qualifying them. The character calls
 * (getBaseData, sendData, sendStatData) pass the four character dictionaries by ref to
 * Server.Character_handler along with an action string. They then parse the returned strings into
 * playerBase, spendables, playerPortDict and Timers.apTimer. The inventory calls use
 * Server.Inventory_handler the same way, and copy the results into the Inventory singleton only
 * when Server.Status is 1. Each call sends characterName and userName as they are stored at that
 * moment.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Inventory;

public class DataClass : GameLogic
{

    /// <summary>
    /// Character reply, read by the keys Level, Xp, DungeonCoin, Gold, ActionPoint and
    /// PremiumActionPoint. Each value is a numeric string parsed with int.Parse.
    /// </summary>
    public static Dictionary<string, string> valuesOfCharacter;
    /// <summary>
    /// Stat reply: StatPoints plus the five base attributes, all parsed as int.
    /// </summary>
    public static Dictionary<string, string> valuesOfStat;
    /// <summary>
    /// Face reply, handed on to the portraits as it is, without parsing.
    /// </summary>
    public static Dictionary<string, string> valuesOfFace;
    /// <summary>
    /// Only the ActionPointTimer key is read, into Timers.apTimer.
    /// </summary>
    public static Dictionary<string, string> actionPointTimer;

    /// <summary>
    /// Gold and DungeonCoin from the latest inventory reply. They overwrite spendables just as the
    /// character replies do, so whichever call finished last wins.
    /// </summary>
    public static Dictionary<string, string> goldAndDungeonCoin;
    /// <summary>
    /// Worn items keyed by an outer string, each item its own string dictionary; assigned straight
    /// to Inventory.inventory.wearDict.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> itemsOfWear;
    /// <summary>
    /// Item list assigned straight to Inventory.inventory.dict.
    /// </summary>
    public static List<Dictionary<string, string>> itemsOfInventory;



    public static void getBaseData() 
    {
        // No status check: the reply dictionaries are read at once. A missing key throws
        // KeyNotFoundException and a non-numeric value throws FormatException, and any fields
        // parsed before the failure stay updated.
        Server.Server.Character_handler(
          characterName,
          userName,
          "get",
           //result
           ref valuesOfCharacter,
           ref valuesOfStat,
           ref valuesOfFace,
           ref actionPointTimer,
            //ertek
            null
              );

        //ertekek beallitasa
        playerBase["Level"] = int.Parse(valuesOfCharacter["Level"]);
        playerBase["exp"] = int.Parse(valuesOfCharacter["Xp"]);

        // The indexer assigns, so a key is added if GameLogic.addDict has not created it yet.
        spendables["dc"] = int.Parse(valuesOfCharacter["DungeonCoin"]);
        spendables["gold"] = int.Parse(valuesOfCharacter["Gold"]);
        spendables["ap"] = int.Parse(valuesOfCharacter["ActionPoint"]);
        spendables["premAp"] = int.Parse(valuesOfCharacter["PremiumActionPoint"]);

        playerBase["StatPoints"] = int.Parse(valuesOfStat["StatPoints"]);
        playerBase["baseStr"] = int.Parse(valuesOfStat["Strength"]);
        playerBase["baseAgi"] = int.Parse(valuesOfStat["Agility"]);
        playerBase["baseDex"] = int.Parse(valuesOfStat["Dexterity"]);
        playerBase["baseSta"] = int.Parse(valuesOfStat["Stamina"]);
        playerBase["baseCri"] = int.Parse(valuesOfStat["Critic"]);

        // Stores the reply dictionary itself rather than a copy; GameLogic.Update hands this
        // reference to both portraits every frame.
        playerPortDict = valuesOfFace;

        Timers.apTimer = int.Parse(actionPointTimer["ActionPointTimer"]);
    }

    /// <summary>
    /// Sends one change with action addAttribute, carrying the attribute name and the amount as
    /// strings; for example, FixedUpdate sends Level with 1 on a level-up. The reply is parsed as
    /// in getBaseData, so the local state ends up equal to what the server returns, not to what was
    /// sent.
    /// </summary>
    public static void sendData(string attribute, string amount)
    {
        Dictionary<string, string> options = new Dictionary<string, string>();
        options.Add("attribute", attribute);
        options.Add("value", amount);
        Server.Server.Character_handler(
            characterName,
            userName,
            "addAttribute",
            //result
            ref valuesOfCharacter,
            ref valuesOfStat,
            ref valuesOfFace,
            ref actionPointTimer,
            //options
            options
            );
        //ertekek beallitasa
        playerBase["Level"] = int.Parse(valuesOfCharacter["Level"]);
        playerBase["exp"] = int.Parse(valuesOfCharacter["Xp"]);

        spendables["dc"] = int.Parse(valuesOfCharacter["DungeonCoin"]);
        spendables["gold"] = int.Parse(valuesOfCharacter["Gold"]);
        spendables["ap"] = int.Parse(valuesOfCharacter["ActionPoint"]);
        spendables["premAp"] = int.Parse(valuesOfCharacter["PremiumActionPoint"]);

        playerBase["StatPoints"] = int.Parse(valuesOfStat["StatPoints"]);
        playerBase["baseStr"] = int.Parse(valuesOfStat["Strength"]);
        playerBase["baseAgi"] = int.Parse(valuesOfStat["Agility"]);
        playerBase["baseDex"] = int.Parse(valuesOfStat["Dexterity"]);
        playerBase["baseSta"] = int.Parse(valuesOfStat["Stamina"]);
        playerBase["baseCri"] = int.Parse(valuesOfStat["Critic"]);

        playerPortDict = valuesOfFace;

        Timers.apTimer = int.Parse(actionPointTimer["ActionPointTimer"]);
    }

    /// <summary>
    /// amount needs at least five entries, in the order strength, agility, dexterity, stamina,
    /// critic. A shorter array throws IndexOutOfRangeException before anything is sent.
    /// </summary>
    public static void sendStatData(string[] amount)
    {

        Debug.Log("A111SDDDD");
        Dictionary<string, string> options = new Dictionary<string, string>();
        options.Add("strength", amount[0]);
        options.Add("agility", amount[1]);
        options.Add("dexterity", amount[2]);
        options.Add("stamina", amount[3]);
        options.Add("critic", amount[4]);
        Debug.Log("44242424");

        Server.Server.Character_handler(
            characterName,
            userName,
            "addStat",
            //result
            ref valuesOfCharacter,
            ref valuesOfStat,
            ref valuesOfFace,
            ref actionPointTimer,
            //options
            options
            );

        Debug.Log("A2222");
        //ertekek beallitasa
        playerBase["Level"] = int.Parse(valuesOfCharacter["Level"]);
        playerBase["exp"] = int.Parse(valuesOfCharacter["Xp"]);

        spendables["dc"] = int.Parse(valuesOfCharacter["DungeonCoin"]);
        spendables["gold"] = int.Parse(valuesOfCharacter["Gold"]);
        spendables["ap"] = int.Parse(valuesOfCharacter["ActionPoint"]);
        spendables["premAp"] = int.Parse(valuesOfCharacter["PremiumActionPoint"]);

        playerBase["StatPoints"] = int.Parse(valuesOfStat["StatPoints"]);
        playerBase["baseStr"] = int.Parse(valuesOfStat["Strength"]);
        playerBase["baseAgi"] = int.Parse(valuesOfStat["Agility"]);
        playerBase["baseDex"] = int.Parse(valuesOfStat["Dexterity"]);
        playerBase["baseSta"] = int.Parse(valuesOfStat["Stamina"]);
        playerBase["baseCri"] = int.Parse(valuesOfStat["Critic"]);

        playerPortDict = valuesOfFace;

        Timers.apTimer = int.Parse(actionPointTimer["ActionPointTimer"]);
        Debug.Log("ASDDDD");
    }

    //Inventory

    public static void getInventory()
    {
        // Action get, with -1 in the slot where the other inventory calls pass an item id.
        Server.Server.Inventory_handler(
          characterName,
          userName,
          "get",
           //result

           ref itemsOfWear,
           ref itemsOfInventory,
           ref goldAndDungeonCoin,
            //ertek
            -1
              );
        // Status 1 counts as success. On any other value nothing is copied, the flags are left as
        // they were, and only a log line is written.
        if (Server.Server.Status == 1)
        {
            Inventory.inventory.dict = itemsOfInventory;
            Inventory.inventory.wearDict = itemsOfWear;
            spendables["gold"] = int.Parse(goldAndDungeonCoin["Gold"]);
            spendables["dc"] = int.Parse(goldAndDungeonCoin["DungeonCoin"]);
            // The flags are raised only after the new lists and currency are in place.
            MultiThreadingManager.canInv = true;
            MultiThreadingManager.canWear = true;
        }
        else
        {
            Debug.Log("Error on inventory: " + Server.Server.Status);
        }
    }

    /// <summary>
    /// Same flow as getInventory with action remove and the item id; the returned lists and
    /// currency replace the local copies.
    /// </summary>
    public static void deleteItem(int itemId)
    {
        Server.Server.Inventory_handler(
              characterName,
              userName,
              "remove",
               //result

               ref itemsOfWear,
               ref itemsOfInventory,
               ref goldAndDungeonCoin,
                //ertek
                itemId
                  );
        if (Server.Server.Status == 1)
        {
            Inventory.inventory.dict = itemsOfInventory;
            Inventory.inventory.wearDict = itemsOfWear;
            spendables["gold"] = int.Parse(goldAndDungeonCoin["Gold"]);
            spendables["dc"] = int.Parse(goldAndDungeonCoin["DungeonCoin"]);
            MultiThreadingManager.canInv = true;
            MultiThreadingManager.canWear = true;
        }
        else
        {
            Debug.Log("Error on delete item: " + Server.Server.Status);
        }
    }

    /// <summary>
    /// Same flow with action dressDown for the given item id.
    /// </summary>
    public static void unwearItem(int itemId)
    {
        Server.Server.Inventory_handler(
              characterName,
              userName,
              "dressDown",
               //result

               ref itemsOfWear,
               ref itemsOfInventory,
               ref goldAndDungeonCoin,
                //ertek
                itemId
                  );
        if (Server.Server.Status == 1)
        {
            Inventory.inventory.dict = itemsOfInventory;
            Inventory.inventory.wearDict = itemsOfWear;
            spendables["gold"] = int.Parse(goldAndDungeonCoin["Gold"]);
            spendables["dc"] = int.Parse(goldAndDungeonCoin["DungeonCoin"]);
            MultiThreadingManager.canInv = true;
            MultiThreadingManager.canWear = true;
        }
        else
        {
            Debug.Log("Error on unwear item: " + Server.Server.Status);
        }
    }

    /// <summary>
    /// Same flow with action exchangeItem for the given item id.
    /// </summary>
    public static void wearItem(int itemId)
    {
        Server.Server.Inventory_handler(
              characterName,
              userName,
              "exchangeItem",
               //result

               ref itemsOfWear,
               ref itemsOfInventory,
               ref goldAndDungeonCoin,
                //ertek
                itemId
                  );
        if (Server.Server.Status == 1)
        {
            Inventory.inventory.dict = itemsOfInventory;
            Inventory.inventory.wearDict = itemsOfWear;
            spendables["gold"] = int.Parse(goldAndDungeonCoin["Gold"]);
            spendables["dc"] = int.Parse(goldAndDungeonCoin["DungeonCoin"]);
            MultiThreadingManager.canInv = true;
            MultiThreadingManager.canWear = true;
        }
        else
        {
            Debug.Log("Error on wear item: " + Server.Server.Status);
        }
    }

}
