// Stand-in for the game's server (not the real server): the in-memory state of accounts,
// characters, their items, timers, quests and spins. Take `lock (state.Sync)` around any change
// made from outside while the server runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Account
    {
        public string Email;
        public string UserName;        // plain name
        public string Password;        // plain password
        public string CharacterName;   // null until a character is made
    }

    public class Quest
    {
        public int Id;
        public string Kind;            // the win it counts: "common", "dungeon" or "pvp"
        public string Text;
        public int Amount;
        public int CompletedAmount;
        public int Gold;
        public int DungeonCoin;
    }

    public class Character
    {
        public const int MaxActionPoints = 10;

        public string Name;
        public string UserName;        // plain name of the owner
        public int Level = 1;
        public int Xp = 0;
        public int Gold = 100;
        public int DungeonCoin = 10;
        public int ActionPoint = MaxActionPoints;
        public int PremiumActionPoint = 0;
        public int StatPoints = 5;
        public int Strength = 10, Agility = 10, Dexterity = 10, Stamina = 10, Critic = 10;
        public int Honor = 100;
        public int Bracket;            // PvP level bracket: 0 = levels 1-10, 1 = 11-20, ...
        public int Spins = 1;
        public Dictionary<string, string> Face = new Dictionary<string, string>();
        public List<Quest> Quests = new List<Quest>();

        // Worn items by slot (null = empty) and the bag (at most BagSize items, in order).
        public Dictionary<string, Dictionary<string, string>> Wear = GameState.WearSlots.ToDictionary(s => s, s => (Dictionary<string, string>)null);
        public List<Dictionary<string, string>> Bag = new List<Dictionary<string, string>>();

        // When the next action point refill period started (null while full), and cooldown ends by kind.
        public DateTime? ApRefillFrom;
        public Dictionary<string, DateTime> CooldownEnds = new Dictionary<string, DateTime>();

        public static int BracketOf(int level) { return Math.Max(0, (level - 1) / 10); }

        // Adds the refilled action points and returns the seconds to the next one (0 when full).
        public int RefillActionPoints(DateTime now, int periodSeconds)
        {
            if (ActionPoint >= MaxActionPoints) { ApRefillFrom = null; return 0; }
            if (ApRefillFrom == null) ApRefillFrom = now;
            int period = Math.Max(1, periodSeconds);
            int gained = (int)((now - ApRefillFrom.Value).TotalSeconds / period);
            if (gained > 0)
            {
                ActionPoint = Math.Min(MaxActionPoints, ActionPoint + gained);
                ApRefillFrom = ApRefillFrom.Value.AddSeconds((double)gained * period);
            }
            if (ActionPoint >= MaxActionPoints) { ApRefillFrom = null; return 0; }
            return Math.Max(1, (int)Math.Ceiling(period - (now - ApRefillFrom.Value).TotalSeconds));
        }

        // Adds action points up to MaxActionPoints.
        public void AddActionPoints(int amount)
        {
            ActionPoint = Math.Min(MaxActionPoints, ActionPoint + amount);
        }

        // Counts a win in the quests of its kind; a quest that reaches its Amount pays and leaves.
        public void CountWin(string kind)
        {
            foreach (var q in Quests.Where(q => q.Kind == kind).ToList())
            {
                if (++q.CompletedAmount < q.Amount) continue;
                Gold += q.Gold;
                DungeonCoin += q.DungeonCoin;
                Quests.Remove(q);
            }
        }

        public int CooldownLeft(string kind, DateTime now)
        {
            DateTime end;
            if (!CooldownEnds.TryGetValue(kind, out end)) return 0;
            return Math.Max(0, (int)Math.Ceiling((end - now).TotalSeconds));
        }

        public int GearTotal()
        {
            return Wear.Values.Where(i => i != null).Sum(i => int.Parse(i["Gear"]));
        }
    }

    public class GameState
    {
        public static readonly string[] WearSlots = { "Helmet", "Shoulders", "Cape", "Shoes", "Leg", "Chest", "Mainhand", "Offhand" };
        public const int BagSize = 15;

        public readonly object Sync = new object();
        public readonly List<Account> Accounts = new List<Account>();
        public readonly Dictionary<string, Character> Characters = new Dictionary<string, Character>();

        public int CooldownSeconds = 5;      // GAME_SERVER_COOLDOWN
        public int ApPeriodSeconds = 60;     // GAME_SERVER_AP_PERIOD

        private int nextId = 1;
        public int NextId() { return nextId++; }

        public Account FindAccount(string userName)
        {
            return Accounts.FirstOrDefault(a => a.UserName == userName);
        }

        public Character Find(string name)
        {
            Character c;
            return name != null && Characters.TryGetValue(name, out c) ? c : null;
        }

        // A new character as Character.insert makes it: level 1, 100 gold, 10 dungeon coins,
        // 10 action points, 5 stat points, 10 in each stat, 100 honour, three quests, one spin.
        public Character AddCharacter(string name, string userName)
        {
            var c = new Character { Name = name, UserName = userName };
            c.Face["charactername"] = name;
            c.Quests.Add(new Quest { Id = NextId(), Kind = "common", Text = "Win 5 common fights", Amount = 5, Gold = 50, DungeonCoin = 1 });
            c.Quests.Add(new Quest { Id = NextId(), Kind = "dungeon", Text = "Win a dungeon fight", Amount = 1, Gold = 100, DungeonCoin = 2 });
            c.Quests.Add(new Quest { Id = NextId(), Kind = "pvp", Text = "Win 3 PvP fights", Amount = 3, Gold = 150, DungeonCoin = 3 });
            Characters[name] = c;
            var account = FindAccount(userName);
            if (account != null) account.CharacterName = name;
            return c;
        }

        public void Rename(Character c, string newName)
        {
            Characters.Remove(c.Name);
            foreach (var a in Accounts.Where(a => a.CharacterName == c.Name)) a.CharacterName = newName;
            c.Name = newName;
            c.Face["charactername"] = newName;
            Characters[newName] = c;
        }
    }
}
