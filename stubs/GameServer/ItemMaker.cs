// Stand-in for the game's server (not the real server): makes a random item of about a level,
// with the keys the client reads (Slot, ItemWindow, Inventory.checkDict, PVPEnemyDataRequest).
// All numbers are whole, because ItemWindow.getStats int.Parses the stats.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class ItemMaker
    {
        public static readonly string[] Rarities = { "Common", "Heroic", "Epic", "Legendary", "Godness" };
        public static readonly string[] ArmourNames = { "Helmet", "Shoulders", "Cape", "Chest", "Leg", "Shoes" };
        public static readonly string[] ArmourTypes = { "Cloth", "Leather", "Chain", "Plate" };
        public static readonly string[] ShieldNames = { "Wheel Wooden Shield", "Wood Tower Shield", "Wheel Copper Shield", "Copper Tower Shield", "Wheel Bronze Shield", "Bronz Tower Shield" };
        public static readonly string[] OneHandWeapons = { "Axe", "Dagger", "Hand Crossbow", "Long Sword", "Mace", "Short Sword" };
        public static readonly string[] TwoHandWeapons = { "Broad Sword", "Crossbow", "Long Bow", "Nomad Bow", "Pole-Axe", "Spear" };
        // The keys of GameLogic.plusCharPoints.
        public static readonly string[] CharacterValues = { "Armor", "Damage", "Speed", "Life", "Hit chance", "Block", "Critical chance", "Critical block", "critbonus" };
        public static readonly string[] StatKeys = { "Strange", "Agility", "Dexterity", "Stamina", "Critic" };

        public const string OneHand = "One Hand Weapon";
        public const string TwoHand = "Two Hand Weapon";

        private static readonly Random random = new Random();

        // Level: the asked level (rounded, at least 1) plus -1..+1, a boss +1 more.
        // Kind: 55% armour, 15% shield, 30% weapon (half of the weapon types two-handed).
        // Rarity roll 0-99 (+15 for a boss): <50 Common, <75 Heroic, <90 Epic, <98 Legendary, else Godness.
        public static Dictionary<string, string> Make(int id, double askedLevel, bool isBoss)
        {
            lock (random)
            {
                int level = Math.Max(1, (int)Math.Round(askedLevel) + random.Next(-1, 2) + (isBoss ? 1 : 0));
                int roll = random.Next(100) + (isBoss ? 15 : 0);
                int r = roll < 50 ? 0 : roll < 75 ? 1 : roll < 90 ? 2 : roll < 98 ? 3 : 4;

                var item = new Dictionary<string, string>();
                item["Id"] = id.ToString();
                item["InventoryId"] = id.ToString();
                item["Level"] = level.ToString();
                item["Gear"] = (level * (10 + 5 * r)).ToString();
                item["RarityType"] = Rarities[r];
                item["RarityTypeName"] = Rarities[r];

                // 1 stat for Common, 2 for Heroic, 3 above; each between about L(2+r)/2 and L(2+r).
                var stats = new List<string>(StatKeys);
                int count = Math.Min(3, r + 1);
                foreach (var key in StatKeys) item[key] = "0";
                int top = level * (2 + r);
                for (int i = 0; i < count; i++)
                {
                    string key = stats[random.Next(stats.Count)];
                    stats.Remove(key);
                    item[key] = random.Next(top / 2 + 1, top + 1).ToString();
                }

                int kind = random.Next(100);
                if (kind < 55)
                {
                    item["Name"] = ArmourNames[random.Next(ArmourNames.Length)];
                    item["Type"] = ArmourTypes[random.Next(ArmourTypes.Length)];
                    item["Armor"] = (level * (4 + 2 * r) + random.Next(level + 1)).ToString();
                    item["Life"] = (level * (10 + 5 * r) + random.Next(2 * level + 1)).ToString();
                }
                else if (kind < 70)
                {
                    item["Name"] = ShieldNames[Math.Min(ShieldNames.Length - 1, (level - 1) / 5 * 2 + random.Next(2))];
                    item["Type"] = "Shield";
                    item["Block"] = (2 + level + r * 2 + random.Next(3)).ToString();
                    item["Armor"] = (level * (3 + 2 * r) + random.Next(level + 1)).ToString();
                    item["Life"] = (level * (8 + 4 * r) + random.Next(2 * level + 1)).ToString();
                }
                else
                {
                    bool two = random.Next(2) == 0;
                    string[] types = two ? TwoHandWeapons : OneHandWeapons;
                    int damage = level * (5 + 2 * r) + random.Next(2 * level + 1);
                    item["Type"] = types[random.Next(types.Length)];
                    item["HandType"] = two ? TwoHand : OneHand;
                    item["Damage"] = (two ? damage * 9 / 5 : damage).ToString();
                    item["Speed"] = (1 + r / 2 + random.Next(3)).ToString();
                }

                if (r == 4)
                {
                    item["WhichCharactersValue"] = CharacterValues[random.Next(CharacterValues.Length)];
                    item["CharactersValue"] = (level + random.Next(1, 2 * level + 1)).ToString();
                }
                return item;
            }
        }

        public static bool IsTwoHand(Dictionary<string, string> item)
        {
            string hand;
            return item != null && item.TryGetValue("HandType", out hand) && hand == TwoHand;
        }

        public static bool IsShield(Dictionary<string, string> item)
        {
            string type;
            return item != null && item.ContainsKey("Name") && item.TryGetValue("Type", out type) && type == "Shield";
        }
    }
}
