/*
 * Each test drives the game client through a script of steps (type into a field, click, wait
 * seconds, show part of the screen) via Play.Run or Play.RunWith. It then checks both the printed
 * screens and the server's GameState, which every test in this class shares. The helpers first
 * build accounts, characters and item dictionaries directly in that state, always under
 * State.Sync, so the client finds them already there when it logs in. Shows cuts a run's output
 * into one Screen per show step, so a test indexes its screens in the order its show steps ran.
 * Tests that change a shared setting, such as CooldownSeconds or ConnectionCheckUrl, put it back
 * in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine.Purchasing;
using Xunit;

#pragma warning disable CS0437 // the harness class Play and the host example's namespace Play

/// <summary>
/// One test a job of JOBS.md, each played through the host example the way a player plays it,
/// against the server stand-in that this test process holds.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Every account these tests create gets this password, so a login script only needs the user
    /// name.
    /// </summary>
    const string Password = "secret1";
    // Time for the game's threads to bring an answer from the server (generous: 2-core machines).
    const string Load = "wait 2";
    /// <summary>
    /// Read on each use rather than cached. Any read or write of its accounts or characters below
    /// takes State.Sync, because the client's server calls touch the same objects from other
    /// threads.
    /// </summary>
    static GameState State => Play.Server.State;

    /// <summary>
    /// The "N" format has no dashes, so "Hero" becomes "Hero" plus eight hex digits. Because the
    /// server state outlives a single test, fresh names keep one test's accounts from clashing with
    /// another's, and a "taken" check only hits the names the test itself made.
    /// </summary>
    static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

    /// <summary>An account ("u" + character name) with a new character, made on the server.</summary>
    static Character NewCharacter(string prefix, Action<Character> change = null)
    {
        // The whole build runs inside the lock, so a client thread never sees an account without
        // its character or a character before the change is applied.
        string name = Unique(prefix);
        lock (State.Sync)
        {
            // The user name is the character name with "u" in front, the same value AddCharacter
            // gets, so LogIn can use c.UserName.
            State.Accounts.Add(new Account { Email = name + "@example.com", UserName = "u" + name, Password = Password });
            var c = State.AddCharacter(name, "u" + name);
            // The optional change runs before the bracket is worked out, so a Level set here
            // decides the bracket the server files the character under.
            change?.Invoke(c);
            c.Bracket = Character.BracketOf(c.Level);
            // The live server object is returned, not a copy, so later asserts on its fields see
            // what the client's actions did to it, as long as they read it under the lock.
            return c;
        }
    }

    static T Read<T>(Func<T> read)
    {
        // Returns whatever the lambda yields, read while holding State.Sync, so one value can be
        // checked without writing out a lock block.
        lock (State.Sync) return read();
    }

    /// <summary>
    /// Fills both login fields, clicks Log in and waits three seconds, then appends the caller's
    /// own steps. The result is a single script for Play.Run.
    /// </summary>
    static string[] LogIn(Character c, params string[] then) => new[]
    {
        "type Logi/Login/Username_l " + c.UserName, "type Logi/Login/Password_l " + Password,
        "click Logi/Login/LoginButton", "wait 3",
    }.Concat(then).ToArray();

    /// <summary>A common armour piece for the slot, with the keys the server sends.</summary>
    static Dictionary<string, string> Item(string slot, int level, int armor, int life, int gear = 10, int strength = 0)
    {
        // One fresh id from the server serves as both Id and InventoryId, so every item built here
        // can be told apart in the bag and in the worn slots.
        string id;
        lock (State.Sync) id = State.NextId().ToString();
        // Every value is a string, as the server sends them. Strength goes under the key
        // "Strange", and the other stats are zero.
        return new Dictionary<string, string>
        {
            ["Id"] = id, ["InventoryId"] = id, ["Level"] = level.ToString(), ["Gear"] = gear.ToString(),
            ["RarityType"] = "Common", ["RarityTypeName"] = "Common", ["Name"] = slot, ["Type"] = "Plate",
            ["Armor"] = armor.ToString(), ["Life"] = life.ToString(),
            ["Strange"] = strength.ToString(), ["Agility"] = "0", ["Dexterity"] = "0", ["Stamina"] = "0", ["Critic"] = "0",
        };
    }

    /// <summary>Each show's block of lines, as its own screen.</summary>
    static List<Screen> Shows(Screen screen) =>
        screen.Output.Split("scene: ").Skip(1).Select(block => new Screen("scene: " + block)).ToList();

    /// <summary>
    /// Reads "mm:ss" as seconds, so "64:30" gives 64 * 60 + 30 = 3870. The minutes must be two
    /// digits, with the seconds starting at index 3.
    /// </summary>
    static int Seconds(string mmss) => int.Parse(mmss.Substring(0, 2)) * 60 + int.Parse(mmss.Substring(3, 2));

    [Fact]
    public void Register_SwitchesBackToLoginAndRefusesATakenName()
    {
        string user = Unique("reg");
        var screen = Play.Run(
            "click Logi/Login/CreateAccount",
            "type Logi/Register/E-Mail_r " + user + "@example.com",
            "type Logi/Register/Username_r " + user,
            "type Logi/Register/Password_r " + Password,
            "click Logi/Register/RegisterButton",
            "show Logi",
            "click Logi/Login/CreateAccount",
            "click Logi/Register/RegisterButton",
            "show Logi");

        // shows[0] is after the first registration; shows[1] is after the second Register click.
        var shows = Shows(screen);
        Assert.Equal("Log in", shows[0]["Logi/Login/LoginButton/Text"]);
        // The register form is gone, which is how the test knows a successful registration returns
        // to the login form.
        Assert.Null(shows[0]["Logi/Register/RegisterButton/Text"]);
        // The account really exists on the server with the typed password.
        Assert.Equal(Password, Read(() => State.FindAccount(user)?.Password));

        // The second click retypes nothing, yet the assert expects the taken-name error, so the
        // same name reached the server again.
        Assert.Null(shows[1]["Logi/Login/LoginButton/Text"]);
        Assert.Equal("This username is already taken.", shows[1]["Logi/Register/ErrorText"]);
        // The refusal added no second account under the same name.
        Assert.Equal(1, Read(() => State.Accounts.Count(a => a.UserName == user)));
    }

    [Fact]
    public void LogIn_GoesToTheRightSceneAndRemembersTheLogin()
    {
        var withCharacter = NewCharacter("Login");
        string without = Unique("nochar");
        // This account has no character, so logging in leads to characterCreate instead of the
        // game.
        lock (State.Sync) State.Accounts.Add(new Account { Email = "x@example.com", UserName = without, Password = Password });

        // While the player is on characterCreate, the account gets a character elsewhere: the
        // server kicks the client out and the login screen says so.
        var first = Play.Run(new[] { "type Logi/Login/Username_l " + without, "type Logi/Login/Password_l " + Password,
            "click Logi/Login/LoginButton", "wait 1", "show" },
            () => { lock (State.Sync) State.AddCharacter(Unique("Elsewhere"), without); },
            "type CharacterCreate/NameField " + Unique("Late"), "click CharacterCreate/Create", "wait 1", "show");
        // Scenes lists the scene of each show step in order, so the player was on characterCreate
        // at the first show and back on Logi at the second.
        Assert.Equal(new[] { "characterCreate", "Logi" }, first.Scenes);
        Assert.Equal("Oops! Something went wrong.", first["Logi/Login/ErrorText"]);

        // GetTempFileName creates the file and Delete removes it, leaving a fresh path with no
        // saved preferences behind it. All three RunWith calls share that path, so what one run
        // remembers, the next run starts with.
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        try
        {
            // A wrong, then an empty password: the server's refusal shows under the fields.
            var second = Play.RunWith(prefs, new[] { "type Logi/Login/Username_l " + withCharacter.UserName,
                "type Logi/Login/Password_l wrong1", "click Logi/Login/LoginButton", "wait 1", "show Logi/Login/ErrorText",
                "type Logi/Login/Password_l", "click Logi/Login/LoginButton", "wait 1", "show Logi/Login/ErrorText" }
                .Concat(LogIn(withCharacter, "show Main/Character/Name")).ToArray());
            // test1 is the scene the game runs in once a player with a character has logged in.
            Assert.Equal(new[] { "Logi", "Logi", "test1" }, second.Scenes);
            // All returns the value of that path from every show, in order: first the
            // wrong-password answer, then the empty-fields answer.
            Assert.Equal(new[] { "Wrong username or password.", "Please fill in the username and the password." }, second.All("Logi/Login/ErrorText"));
            Assert.DoesNotContain("Exception", second.Output);

            // Remember is ticked at first; unticked, the login keeps the name and forgets the password.
            var third = Play.RunWith(prefs, "show Logi", "click Logi/Login/Remember", "click Logi/Login/LoginButton", "wait 2",
                "click Main/TabBar/Character", "wait 1", "show Main/Character/Name");
            Assert.Equal(withCharacter.UserName, third["Logi/Login/Username_l"]);
            Assert.Equal(Password, third["Logi/Login/Password_l"]);
            // Only one Logi show in this run, because Scenes has one entry per show step, not per
            // scene change.
            Assert.Equal(new[] { "Logi", "test1" }, third.Scenes);
            Assert.Equal(withCharacter.Name, third["Main/Character/Name"]);
            // Unticking Remember in the third run changed what was saved, so the fourth run starts
            // with the name and an empty password.
            var fourth = Play.RunWith(prefs, "show Logi");
            Assert.Equal(withCharacter.UserName, fourth["Logi/Login/Username_l"]);
            Assert.Equal("", fourth["Logi/Login/Password_l"]);
        }
        finally
        {
            File.Delete(prefs);
        }
    }

    [Fact]
    public void CreateCharacter_EntersTheGameWithItsFace()
    {
        string user = Unique("maker");
        lock (State.Sync) State.Accounts.Add(new Account { Email = "m@example.com", UserName = user, Password = Password });
        var taken = NewCharacter("Taken");
        string name = Unique("Hero");

        // Steps, in order: type a name with a space, click Create with the field as left, try a
        // taken name, then a fresh one.
        var screen = Play.Run(
            "type Logi/Login/Username_l " + user, "type Logi/Login/Password_l " + Password, "click Logi/Login/LoginButton", "wait 1",
            "type CharacterCreate/NameField Bad name",
            "wait 0.2",
            "show",
            "click CharacterCreate/Create",
            "type CharacterCreate/NameField " + taken.Name,
            "click CharacterCreate/Create",
            "show",
            "type CharacterCreate/NameField " + name,
            "click CharacterCreate/Create",
            "wait 2",
            "click Main/TabBar/Character",
            "wait 1",
            "show Main/Character/Name");

        var shows = Shows(screen);
        // After 0.2 s the field holds nothing, so "Bad name" does not stay in it.
        Assert.Equal("", shows[0]["CharacterCreate/NameField"]);
        // The click with the empty field did not leave characterCreate.
        Assert.Equal("characterCreate", shows[1].Scenes.Single());
        Assert.Equal("This name is already taken.", shows[1]["CharacterCreate/ErrorText"]);
        Assert.Equal("test1", shows[2].Scenes.Single());
        // The fresh name went through, and the character tab shows it after the game loads.
        Assert.Equal(name, shows[2]["Main/Character/Name"]);
        lock (State.Sync)
        {
            var c = State.Find(name);
            Assert.Equal(user, c.UserName);
            // The face was never touched in the script, yet the server stored skin "1" and mouth
            // "3" with the new character.
            Assert.Equal("1", c.Face["skin"]);
            Assert.Equal("3", c.Face["mouth"]);
            // The refused attempt left the taken character with its owner.
            Assert.Equal(taken.UserName, State.Find(taken.Name).UserName);
        }
    }

    [Fact]
    public void CharacterSheet_ShowsServerValuesGearAndLevelsUp()
    {
        // Level 1, armour 12, life 30, gear 40 and strength 7; the shield adds armour 3, life 40
        // and block 5.
        var helmet = Item("Helmet", 1, 12, 30, gear: 40, strength: 7);
        var shield = Item("Wheel Wooden Shield", 1, 3, 40);
        shield["Type"] = "Shield";
        shield["Block"] = "5";
        var c = NewCharacter("Sheet", c =>
        {
            c.Level = 10; c.Xp = 65; c.Gold = 777; c.DungeonCoin = 12; c.StatPoints = 0;
            c.Strength = 20; c.Stamina = 15;
            c.Wear["Helmet"] = helmet;
            c.Wear["Offhand"] = shield;
        });

        // The home level is shown before the character tab is opened, so the level-up already
        // happens on the way into the game.
        var screen = Play.Run(LogIn(c, "show Main/Home/Level", "click Main/TabBar/Character", "wait 2", "show Main"));

        // Exp 65 ends level 10 (the host's LevelsXP), so the sheet levels up to 11 and the rank list moves.
        Assert.Equal("11", Shows(screen)[0]["Main/Home/Level/Text"]);
        Assert.Equal(c.Name, screen["Main/Character/Name"]);
        Assert.Equal("11", screen["Main/Character/Level"]);
        // 65 / 77 = 0.844, printed to one decimal as 84.4%.
        Assert.Equal("65 / 77", screen["Main/Character/Exp"]);
        Assert.Equal("84.4%", screen["Main/Character/ExpPercent"]);
        Assert.Equal("20", screen["Main/Character/Strength/Base"]);
        Assert.Equal("7", screen["Main/Character/Strength/Plus"]);
        Assert.Equal("15", screen["Main/Character/Stamina/Base"]);
        // 12 from the helmet plus 3 from the shield.
        Assert.Equal("15", screen["Main/Character/Armor"]);
        // (20 + 7) * 6 + 15 * 15 + 30 + 40: each worn bonus counts once, the shield's too.
        Assert.Equal("457", screen["Main/Character/Life"]);
        Assert.Equal("777", screen["Main/Header/Gold"]);
        Assert.Equal("12", screen["Main/Header/DungeonCoins"]);
        // Level 11 gives 5 points from a start of 0, so 5 points come with the level gained.
        Assert.Equal("5", screen["Main/Character/StatPoints"]);
        // A new character starts with full action points, so there is nothing to count down to.
        Assert.Equal("Full", screen["Main/Character/ApTimer"]);
        lock (State.Sync)
        {
            Assert.Equal(11, c.Level);
            Assert.Equal(5, c.StatPoints);
            // The bracket was worked out for level 10 when the character was made, and it still
            // reads 1 at level 11.
            Assert.Equal(1, c.Bracket);
        }
    }

    [Fact]
    public void StatPoints_AddOkAndCancel()
    {
        var c = NewCharacter("Stats");

        // The script adds three points and commits them with Ok, then adds one to Critic and
        // cancels it. Finally it reopens the tab to reload from the server.
        var screen = Play.Run(LogIn(c,
            "click Main/TabBar/Character", "wait 1",
            "click Main/Character/Strength/Add", "click Main/Character/Strength/Add", "click Main/Character/Stamina/Add",
            "wait 0.5", "show Main/Character",
            "click Main/Character/Ok", Load,
            "click Main/Character/Critic/Add", "wait 0.5", "show Main/Character",
            "click Main/Character/Cancel", "wait 0.5", "show Main/Character",
            "click Main/TabBar/Character", Load, "show Main/Character"));

        var shows = Shows(screen);
        // A new character starts at 10 in each stat with 5 points: two adds make Strength 12, one
        // makes Stamina 11, which leaves 2.
        Assert.Equal("12", shows[0]["Main/Character/Strength/Base"]);
        Assert.Equal("11", shows[0]["Main/Character/Stamina/Base"]);
        Assert.Equal("2", shows[0]["Main/Character/StatPoints"]);
        // Before Cancel, the uncommitted Critic point already shows, and the points fall to 1.
        Assert.Equal("11", shows[1]["Main/Character/Critic/Base"]);
        Assert.Equal("1", shows[1]["Main/Character/StatPoints"]);
        // Cancel undoes only the Critic point; the Strength committed with Ok stays at 12.
        Assert.Equal("10", shows[2]["Main/Character/Critic/Base"]);
        Assert.Equal("12", shows[2]["Main/Character/Strength/Base"]);
        Assert.Equal("2", shows[3]["Main/Character/StatPoints"]);
        lock (State.Sync)
        {
            Assert.Equal(12, c.Strength);
            Assert.Equal(11, c.Stamina);
            Assert.Equal(10, c.Critic);
            // The server holds exactly the committed values, so neither the cancelled point nor a
            // double count reached it.
            Assert.Equal(2, c.StatPoints);
        }
    }

    [Fact]
    public void TabsAndTimers_ShowTheirPanelAndCountDown()
    {
        var c = NewCharacter("Tabs", c =>
        {
            c.ActionPoint = 5;
            c.ApRefillFrom = DateTime.UtcNow;
            // 3900 s is 65 minutes, so the common timer starts above an hour.
            c.CooldownEnds["common"] = DateTime.UtcNow.AddSeconds(3900);
        });
        string[] tabs = { "Character", "Inventory", "Locations", "PvP", "Quests", "Spin", "Premium", "Home", "About" };

        // Screen order: shows[0] at login, shows[1] after 5 s on Home, shows[2]..[10] one per tab,
        // then [11] and [12] for the action-point timer 5 s apart. [13] is the dungeon tab and
        // [14] the premium shop.
        var screen = Play.Run(LogIn(c, new[] { "show Main", "click Main/TabBar/Home", "click Main/TabBar/Home", "wait 5", "show Main/Header" }
            .Concat(tabs.SelectMany(t => new[] { "click Main/TabBar/" + t, "wait 1", "show Main" }))
            .Concat(new[]
            {
                "click Main/TabBar/Character", "click Main/TabBar/Character", "click Main/TabBar/Character", Load,
                "show Main/Character/ApTimer", "wait 5", "show Main/Character/ApTimer",
                "click Main/TabBar/Locations", "click Main/Locations/DungeonTab", "wait 0.5", "show Main",
                "click Main/TabBar/Premium", "click Main/Premium/PremiumTab", "wait 0.5", "show Main/Premium",
            }).ToArray()));

        var shows = Shows(screen);
        string common = shows[0]["Main/Header/CommonTimer"];
        // Counted down on the client since the login and on the server; 65 minutes read 64:xx.
        Assert.InRange(Seconds(common), 3860, 3900);
        Assert.Equal("Ready", shows[0]["Main/Header/DungeonTimer"]);
        // A new character is level 1, below the PvP level, so the PvP timer reads Locked.
        Assert.Equal("Locked", shows[0]["Main/Home/PvPTimer"]);
        // The 5 s wait lowers the header's common timer by 4 to 6 seconds, which allows for the
        // time the script takes between steps.
        Assert.InRange(Seconds(shows[1]["Main/Header/CommonTimer"]), Seconds(common) - 6, Seconds(common) - 4);
        for (int i = 0; i < tabs.Length; i++)
        {
            var lines = shows[2 + i].Output.Split('\n');
            // Of the nine tab names, exactly one (the tab just clicked) has lines under Main/ in
            // its screen, so each tab shows only its own panel.
            Assert.Equal(new[] { tabs[i] }, tabs.Where(t => lines.Any(l => l.StartsWith("Main/" + t + "/"))));
        }
        // Five of the maximum action points with a refill started at creation gives a running
        // timer instead of "Full".
        int ap = Seconds(shows[11]["Main/Character/ApTimer"]);
        Assert.InRange(ap, 20, 60);
        // The same 4 to 6 second drop as the header timer, over the same 5 s wait.
        Assert.InRange(Seconds(shows[12]["Main/Character/ApTimer"]), ap - 6, ap - 4);
        Assert.NotNull(shows[13]["Main/Locations/Dungeon/Fight/Text"]);
        // On the dungeon tab the common fight button and the common timer are hidden, and only the
        // dungeon timer stays in the header.
        Assert.Null(shows[13]["Main/Locations/Common/Fight/Text"]);
        Assert.Null(shows[13]["Main/Header/CommonTimer"]);
        Assert.Equal("Ready", shows[13]["Main/Header/DungeonTimer"]);
        // The premium tab opens on the shop, not on the gold purchases.
        Assert.NotNull(shows[14]["Main/Premium/Shop/Item1/Text"]);
        Assert.Null(shows[14]["Main/Premium/BuyGold/Buy500/Text"]);
    }

    [Fact]
    public void Inventory_EquipTakeOffAndDropChangeTheServer()
    {
        // A helmet of level 1 and gear 30, shoes of level 9 and gear 50, and a worn chest of gear
        // 20, on a level 3 character.
        var helmet = Item("Helmet", 1, 10, 20, gear: 30);
        var shoes = Item("Shoes", 9, 10, 20, gear: 50);
        var chest = Item("Chest", 1, 5, 10, gear: 20);
        var c = NewCharacter("Bag", c =>
        {
            c.Level = 3;
            c.Bag.Add(helmet);
            c.Bag.Add(shoes);
            c.Wear["Chest"] = chest;
        });

        var screen = Play.Run(LogIn(c,
            "click Main/TabBar/Inventory", "wait 2", "show Main/Inventory/Gear",
            "click Main/Inventory/Bag/Slot1", "wait 0.5", "show Main/Inventory/ItemWindow",
            "click Main/Inventory/ItemWindow/Equip", "wait 1", "show Main/Inventory/Gear",
            "click Main/Inventory/Worn/Chest", "click Main/Inventory/ItemWindow/Equip", "wait 1", "show Main/Inventory/Gear",
            // The shoes are above the player's level: Equip leaves them in the bag and the window open.
            "click Main/Inventory/Bag/Slot1", "click Main/Inventory/ItemWindow/Equip", "wait 1", "show Main/Inventory/ItemWindow",
            "click Main/Inventory/ItemWindow/Drop", "click Main/Inventory/DropWindow/Yes", "wait 1",
            "click Main/Inventory/Refresh", "wait 3", "click Main/Inventory/Bag/Slot1", "wait 0.5", "show Main/Inventory"));

        var shows = Shows(screen);
        // Only the worn chest counts: gear 20.
        Assert.Equal("20", shows[0]["Main/Inventory/Gear"]);
        Assert.Equal("Helmet", shows[1]["Main/Inventory/ItemWindow/Name"]);
        Assert.Equal("1", shows[1]["Main/Inventory/ItemWindow/Level/Value"]);
        // The helmet from bag slot 1 is now worn: 20 + 30 = 50.
        Assert.Equal("50", shows[2]["Main/Inventory/Gear"]);
        // Equip on the worn chest takes it off: 50 - 20 = 30.
        Assert.Equal("30", shows[3]["Main/Inventory/Gear"]);
        // With the helmet gone, the shoes moved up to bag slot 1, and the chest went in after
        // them.
        Assert.Equal("Shoes", shows[4]["Main/Inventory/ItemWindow/Name"]);
        Assert.Equal("Chest", shows[5]["Main/Inventory/ItemWindow/Name"]);
        // After the shoes were dropped and the bag refreshed from the server, the chest is first
        // in the bag and the gear total is unchanged.
        Assert.Equal("30", shows[5]["Main/Inventory/Gear"]);
        lock (State.Sync)
        {
            // Same, not just equal: the server now wears the very dictionary the test built.
            Assert.Same(helmet, c.Wear["Helmet"]);
            Assert.Null(c.Wear["Chest"]);
            Assert.Null(c.Wear["Shoes"]);
            // The dropped shoes are gone from the server too, and the bag holds only the chest
            // that was taken off.
            Assert.Equal(new[] { chest }, c.Bag);
        }
    }

    [Fact]
    public void ItemWindow_ComparesTheBagItemWithTheWornOne()
    {
        var c = NewCharacter("Compare", c =>
        {
            c.Level = 5;
            c.Wear["Helmet"] = Item("Helmet", 1, 15, 50);
            c.Wear["Shoes"] = Item("Shoes", 1, 8, 20);
            c.Bag.Add(Item("Helmet", 1, 20, 50));
            c.Bag.Add(Item("Shoes", 1, 5, 26));
        });

        var screen = Play.Run(LogIn(c, "click Main/TabBar/Inventory", "wait 2",
            "click Main/Inventory/Bag/Slot1", "wait 0.5", "show Main/Inventory/ItemWindow", "click Main/Inventory/ItemWindow/Close",
            "click Main/Inventory/Bag/Slot2", "wait 0.5", "show Main/Inventory/ItemWindow"));

        var shows = Shows(screen);
        // The bag helmet has 20 armour against the worn helmet's 15, so +5. Life is 50 on both, so
        // "-" when nothing differs.
        Assert.Equal(("Armor", "+5"), (shows[0]["ItemWindow/Row1/Name"], shows[0]["ItemWindow/Row1/Plus"]));
        Assert.Equal(("Life", "-"), (shows[0]["ItemWindow/Row2/Name"], shows[0]["ItemWindow/Row2/Plus"]));
        // The bag shoes have 5 armour and 26 life against 8 and 20, which gives -3 and +6.
        Assert.Equal("-3", shows[1]["ItemWindow/Row1/Plus"]);
        Assert.Equal("+6", shows[1]["ItemWindow/Row2/Plus"]);
    }

    [Fact]
    public void CommonFight_SpendsAnActionPointAndAWinGivesAnItemAndExp()
    {
        // The common cooldown still runs at the login; once the header shows Ready, the server agrees.
        var c = NewCharacter("Fighter", c => c.CooldownEnds["common"] = DateTime.UtcNow.AddSeconds(6));
        var broke = NewCharacter("Tired", c => c.ActionPoint = 0);

        var screen = Play.Run(LogIn(c, "wait 4", "show Main/Header/CommonTimer", "click Main/TabBar/Locations", "wait 1", "click Main/Locations/Common/Fight",
            "wait 4", "show OfflinePvM_GUI", "wait 6", "show OfflinePvM_GUI",
            "click OfflinePvM_GUI/Back", Load, "click Main/Inventory/Bag/Slot1", "wait 0.5", "show Main/Inventory/ItemWindow",
            "click Main/TabBar/Character", "wait 2", "show Main/Character/Exp"));
        var shows = Shows(screen);
        Assert.Equal("Ready", shows[0]["Main/Header/CommonTimer"]);
        // Dropping the timer screen lets the indexes below start at the fight: [0] at its start,
        // [1] after 6 s, [2] the won item, [3] the experience.
        shows.RemoveAt(0);
        Assert.Equal(c.Name, shows[0]["OfflinePvM_GUI/Player/Name"]);
        Assert.Contains(shows[0]["OfflinePvM_GUI/Enemy/Name"], new[] { "Wolf", "Boar", "Fox", "Spider", "Wisp", "Sprite" });
        // Each blow's floating text is either a loss of life or the word Block.
        Assert.Matches("^(-[0-9]+|Block)$", shows[0]["FightText(Clone)/Text"]);
        // The host's enemies have block 4, crit hit 20 and crit block 10; the player 18 hit and 8 crit block.
        Assert.Equal("89.0%", shows[0]["OfflinePvM_GUI/Player/HitChance"]);
        // The same rule as in the PvP test below, with the enemy's crit hit of 20: (20 - 8) * 1.5
        // = 18.
        Assert.Equal("18.0%", shows[0]["OfflinePvM_GUI/Enemy/CritChance"]);
        Assert.Equal("Back", shows[1]["OfflinePvM_GUI/Back/Text"]);
        Assert.Matches("^[0-9]+$", shows[2]["Main/Inventory/ItemWindow/Level/Value"]);
        lock (State.Sync)
        {
            // One fight cost one point from the full 10.
            Assert.Equal(9, c.ActionPoint);
            Assert.Single(c.Bag);
            // The experience gained equals the enemy's level, and at level 1 the bar needs 2.
            Assert.Equal(int.Parse(shows[0]["OfflinePvM_GUI/Enemy/Level"]), c.Xp);
            Assert.Equal(c.Xp + " / 2", shows[3]["Main/Character/Exp"]);
        }

        // With 0 action points, the fight click brings up no enemy, and the server takes nothing
        // away.
        var tired = Play.Run(LogIn(broke, "click Main/TabBar/Locations", "wait 1", "click Main/Locations/Common/Fight", "wait 2", "show OfflinePvM_GUI"));
        Assert.Equal("", tired["OfflinePvM_GUI/Enemy/Name"]);
        Assert.Equal(0, Read(() => broke.ActionPoint));
    }

    [Fact]
    public void DungeonFight_SpendsDungeonCoinsAndGivesNoExp()
    {
        var c = NewCharacter("Delver");

        // At level 1 the Skeleton is the graveyard's only enemy (the Ghoul is level 3): it is fought twice.
        string[] fight = { "click Main/TabBar/Locations", "click Main/Locations/DungeonTab", "wait 1",
            "click Main/Locations/Dungeon/Fight", "wait 1", "show OfflinePvM_GUI" };
        // Script: the first fight, a full show after 6 s, back to the character tab for the
        // experience, then the same steps again for a second fight.
        var screen = Play.Run(LogIn(c, fight.Concat(new[] { "wait 6", "show",
            "click OfflinePvM_GUI/Back", "click Main/TabBar/Character", "wait 2", "show Main/Character/Exp" }).Concat(fight).ToArray()));

        var shows = Shows(screen);
        Assert.Equal("Skeleton", shows[0]["OfflinePvM_GUI/Enemy/Name"]);
        Assert.Equal("Skeleton", shows[3]["OfflinePvM_GUI/Enemy/Name"]);
        Assert.Equal("Back", shows[1]["OfflinePvM_GUI/Back/Text"]);
        // Right after the first fight the header shows 10 - 3 = 7 coins.
        Assert.Equal("7", shows[1]["Main/Header/DungeonCoins"]);
        // A won dungeon fight gives no experience: still 0 of the 2 that level 1 needs.
        Assert.Equal("0 / 2", shows[2]["Main/Character/Exp"]);
        lock (State.Sync)
        {
            // 10 - 3 for the fight, + 2 for the dungeon quest it ends, - 3 for the second fight.
            Assert.Equal(6, c.DungeonCoin);
            Assert.Equal(0, c.Xp);
            Assert.Single(c.Bag);
        }
    }

    [Fact]
    public void PvPRanking_ListsTheBracketFromLevel5()
    {
        var c = NewCharacter("Ranked", c => c.Level = 35);
        var rival = NewCharacter("Rival", c =>
        {
            c.Level = 36;
            c.Honor = 150;
            // Gear 77 on the chest is what the rival's Gear column sums to.
            c.Wear["Chest"] = Item("Chest", 1, 5, 10, gear: 77);
        });
        var novice = NewCharacter("Novice");

        var screen = Play.Run(LogIn(c, "click Main/TabBar/PvP", "wait 2", "show Main/PvP"));
        // The rival's 150 honour is above the player's 100, so the rival takes row 1.
        Assert.Equal("1", screen["Ranklist/Row1/OrderInList"]);
        Assert.Equal(rival.Name, screen["Ranklist/Row1/CharacterName"]);
        Assert.Equal("36", screen["Ranklist/Row1/Level"]);
        Assert.Equal("77", screen["Ranklist/Row1/Gear"]);
        Assert.Equal("150", screen["Ranklist/Row1/Honor"]);
        Assert.Equal("Attack", screen["Ranklist/Row1/AttackButton/Text"]);
        Assert.Equal(c.Name, screen["Ranklist/Row2/CharacterName"]);
        Assert.Equal("100", screen["Ranklist/Row2/Honor"]);
        // The player's own row has no attack button.
        Assert.Null(screen["Ranklist/Row2/AttackButton/Text"]);
        // Only these two rows: the level 1 character made just before is not listed among them.
        Assert.Null(screen["Ranklist/Row3/CharacterName"]);

        var low = Play.Run(LogIn(novice, "click Main/TabBar/PvP", "wait 2", "show Main/PvP"));
        Assert.Equal("PvP opens at level 5.", low["Main/PvP/Level5Notice"]);
        Assert.Null(low["Ranklist/Row1/CharacterName"]);
    }

    [Fact]
    public void PvPFight_MovesHonourAndRestartsThePvPTimer()
    {
        // Strength 300 against the rival's default stats makes the player the likely winner, and
        // the honour asserts below expect a win.
        var c = NewCharacter("Duelist", c => { c.Level = 45; c.Strength = 300; });
        var rival = NewCharacter("Foe", c =>
        {
            c.Level = 45;
            c.Honor = 200;
            c.Wear["Chest"] = Item("Chest", 1, 5, 100);
            c.Wear["Offhand"] = Item("Wheel Wooden Shield", 1, 3, 40);
            c.Wear["Offhand"]["Type"] = "Shield";
            c.Wear["Offhand"]["Block"] = "5";
        });
        // CooldownSeconds is server state shared by every test, so the old value is kept and put
        // back in the finally block.
        int cooldown = State.CooldownSeconds;
        State.CooldownSeconds = 600;
        try
        {
            // The wait 10 leaves time for the fight to end before Back is clicked and the home PvP
            // timer is read.
            var screen = Play.Run(LogIn(c, "click Main/TabBar/PvP", "wait 2", "click Main/PvP/Ranklist/Row1/AttackButton", "wait 1",
                "show OfflinePvM_GUI", "wait 10", "show OfflinePvM_GUI/Back", "click OfflinePvM_GUI/Back", Load, "show Main/Home/PvPTimer"));

            var shows = Shows(screen);
            Assert.Equal(rival.Name, shows[0]["OfflinePvM_GUI/Enemy/Name"]);
            // 10 strength * 6 + 10 stamina * 15, the worn chest's 100 life and 5 armour, the shield's 40 and 3.
            Assert.Equal("350/350", shows[0]["OfflinePvM_GUI/Enemy/Life"]);
            // The chest's 5 armour plus the shield's 3.
            Assert.Equal("8", shows[0]["OfflinePvM_GUI/Enemy/Armor"]);
            // Crit hit 10 * 0.8 + 10 against the player's crit block 8: (18 - 8) * 1.5.
            Assert.Equal("15.0%", shows[0]["OfflinePvM_GUI/Enemy/CritChance"]);
            Assert.Equal("Back", shows[1]["OfflinePvM_GUI/Back/Text"]);
            // The timer restarts from the 600 s set above and has only run down a little by the
            // time it is shown.
            Assert.InRange(Seconds(shows[2]["Main/Home/PvPTimer"]), 560, 600);
            lock (State.Sync)
            {
                // The win moves 10 honour from the rival (200 to 190) to the player (100 to 110).
                Assert.Equal(110, c.Honor);
                Assert.Equal(190, rival.Honor);
            }
        }
        finally
        {
            State.CooldownSeconds = cooldown;
        }
    }

    [Fact]
    public void Quests_ShowProgressAndRewardsAndAbandonOne()
    {
        var c = NewCharacter("Quester");
        var winner = NewCharacter("Winner");

        var abandon = Shows(Play.Run(LogIn(c, "click Main/TabBar/Quests", "wait 1", "show Main/Quests",
            "click Main/Quests/Quest2/Abandon", "wait 1", "show Main/Quests")));
        // Progress reads target, then count, so "5/0" means none of 5 won yet.
        Assert.Equal("Win 5 common fights", abandon[0]["Quest1/TextHolder/Text"]);
        Assert.Equal("5/0", abandon[0]["Quest1/TextHolder/ProgressHold/Progress"]);
        Assert.Equal("50", abandon[0]["Quest1/TextHolder/GoldHold/Gold"]);
        Assert.Equal("1", abandon[0]["Quest1/TextHolder/DCHold/DC"]);
        Assert.Equal("Win a dungeon fight", abandon[0]["Quest2/TextHolder/Text"]);
        // Abandoning quest 2 brings in the PvP quest in its place, and the third row stays empty.
        Assert.Equal("Win 5 common fights", abandon[1]["Quest1/TextHolder/Text"]);
        Assert.Equal("Win 3 PvP fights", abandon[1]["Quest2/TextHolder/Text"]);
        Assert.Equal("", abandon[1]["Quest3/TextHolder/Text"]);
        // The server's quest list matches the screen after the abandon.
        Assert.Equal(new[] { "Win 5 common fights", "Win 3 PvP fights" }, Read(() => c.Quests.Select(q => q.Text).ToArray()));

        // A won common fight moves its quest on; the dungeon win ends its quest and pays 100 gold and 2 coins.
        var progress = Shows(Play.Run(LogIn(winner, "click Main/TabBar/Locations", "wait 1", "click Main/Locations/Common/Fight",
            "wait 6", "click OfflinePvM_GUI/Back", "click Main/TabBar/Quests", Load, "show Main/Quests",
            "click Main/TabBar/Locations", "click Main/Locations/DungeonTab", "wait 1", "click Main/Locations/Dungeon/Fight",
            "wait 6", "click OfflinePvM_GUI/Back", "click Main/TabBar/Quests", Load, "show Main")));
        // One common win moved the count from 0 to 1.
        Assert.Equal("5/1", progress[0]["Quest1/TextHolder/ProgressHold/Progress"]);
        Assert.Equal("Win a dungeon fight", progress[0]["Quest2/TextHolder/Text"]);
        // The dungeon quest is gone, replaced by the PvP quest, as after the abandon.
        Assert.Equal("Win 5 common fights", progress[1]["Quest1/TextHolder/Text"]);
        Assert.Equal("Win 3 PvP fights", progress[1]["Quest2/TextHolder/Text"]);
        Assert.Equal("", progress[1]["Quest3/TextHolder/Text"]);
        // 100 + 100 gold; 10 coins - 3 for the dungeon + 2.
        Assert.Equal("200", progress[1]["Main/Header/Gold"]);
        Assert.Equal("9", progress[1]["Main/Header/DungeonCoins"]);
        Assert.Equal((200, 9), Read(() => (winner.Gold, winner.DungeonCoin)));
    }

    [Fact]
    public void LotteryWheel_SpinsAndGrantsThePrizeItStopsOn()
    {
        // Full of action points: an action point prize leaves them at the maximum.
        var c = NewCharacter("Lucky");

        var screen = Play.Run(LogIn(c, "click Main/TabBar/Spin", Load, "show Main/Spin/Spins",
            "click Main/Spin/SpinButton", "wait 6", Load,
            "click Main/TabBar/Character", Load, "show Main/Header", "click Main/TabBar/Home", "wait 1", "show Main/Home/ActionPoints",
            "click Main/TabBar/Spin", Load, "show Main/Spin/Spins"));

        var shows = Shows(screen);
        // A new character starts with one spin.
        Assert.Equal("1", shows[0]["Main/Spin/Spins/Text"]);
        Assert.Equal("0", shows[3]["Main/Spin/Spins/Text"]);
        Assert.DoesNotContain("Exception", screen.Output);
        lock (State.Sync)
        {
            Assert.Equal(0, c.Spins);
            Assert.Equal(Character.MaxActionPoints, c.ActionPoint);
            // The header read after the spin matches the server's gold and coins, so the client
            // reloaded the prize.
            Assert.Equal(c.Gold.ToString(), shows[1]["Main/Header/Gold"]);
            Assert.Equal(c.DungeonCoin.ToString(), shows[1]["Main/Header/DungeonCoins"]);
            // 10 is the maximum, so an action point prize leaves the home screen's count
            // unchanged.
            Assert.Equal("10", shows[2]["Main/Home/ActionPoints/Text"]);
            // The prize, learnt from what changed: one slot's kind and amount (action points: nothing changed).
            var gained = new Dictionary<string, int> { ["Gold"] = c.Gold - 100, ["DungeonCoin"] = c.DungeonCoin - 10, ["ActionPoint"] = 0 };
            // Some slot must explain every change. For a slot of kind "Gold" and amount 50, Gold
            // must have risen 50 and the other two by 0; for an action point slot, all three must
            // be 0.
            Assert.Contains(Enumerable.Range(0, StandInServer.PrizeKinds.Length), slot =>
                gained.All(g => g.Value == (g.Key == StandInServer.PrizeKinds[slot] && g.Key != "ActionPoint" ? StandInServer.PrizeAmounts[slot] : 0)));
        }
    }

    [Fact]
    public void Shop_ChargesGoldLimitsSpinsAndRenames()
    {
        var c = NewCharacter("Shopper", c => c.Gold = 1700);
        string oldName = c.Name, newName = Unique("Renamed");
        const string window = "Main/Premium/ShopWindow";

        // The script tries item 8, buys item 9 twice (the first ends on the spin tab), tries a
        // third time, then renames.
        var screen = Play.Run(LogIn(c, "click Main/TabBar/Premium", "click Main/Premium/PremiumTab", "wait 1",
            "click Main/Premium/Shop/Item8", "click " + window + "8/MessageBox/Buy", "wait 1", "show " + window + "8",
            "click " + window + "8/MessageBox/Close",
            "click Main/Premium/Shop/Item9", "click " + window + "9/MessageBox/Buy", "wait 1", "show Main/Spin",
            "click Main/TabBar/Premium", "click Main/Premium/Shop/Item9", "click " + window + "9/MessageBox/Buy", "wait 1",
            "click Main/TabBar/Premium", "click Main/Premium/Shop/Item9", "click " + window + "9/MessageBox/Buy", "wait 1", "show " + window + "9",
            "click " + window + "9/MessageBox/Close", "click Main/Premium/Shop/NameChange",
            "type Main/Premium/NameChangeWindow/MessageBox/NewName " + newName, "click Main/Premium/NameChangeWindow/MessageBox/Buy",
            Load, "show Main"));

        var shows = Shows(screen);
        // 2000 gold for item 8 is more than the 1700 there are: nothing happens.
        Assert.Equal("Item 8", shows[0][window + "8/MessageBox/ItemName"]);
        Assert.Equal("", shows[0][window + "8/MessageBox/errorText"]);
        Assert.Equal("Spin", shows[1]["Main/Spin/SpinButton/Text"]);
        // The third item 9 buy is refused with the daily limit message.
        Assert.Equal("You reached the max number of spins for today.", shows[2][window + "9/MessageBox/errorText"]);
        Assert.Equal(newName, shows[3]["Main/Character/Name"]);
        // The two item 9 buys and the rename used up all 1700 gold.
        Assert.Equal("0", shows[3]["Main/Header/Gold"]);
        lock (State.Sync)
        {
            Assert.Null(State.Find(oldName));
            // The rename moves the same character object to the new name, so the old name finds
            // nothing.
            Assert.Same(c, State.Find(newName));
            Assert.Equal(0, c.Gold);
            // The one spin a new character starts with, plus one for each of the two accepted
            // buys.
            Assert.Equal(3, c.Spins);
        }
    }

    [Fact]
    public void GoldPurchase_OnlyProcessPurchaseAddsGold()
    {
        var c = NewCharacter("Buyer");

        var screen = Play.Run(LogIn(c, "click Main/TabBar/Premium", "wait 1", "click Main/Premium/BuyGold/Buy500", "wait 1",
            "click Main/TabBar/Character", "wait 2", "show Main/Header/Gold"));
        // A purchase through the shop button only fails in the client, with no gold added on the
        // server or in the header.
        Assert.Contains("OnPurchaseFailed", screen.Output);
        Assert.Equal("100", screen["Main/Header/Gold"]);
        Assert.Equal(100, Read(() => c.Gold));

        // These statics tell IAPManager where the server is and which character to credit, so they
        // must be set before ProcessPurchase is called directly.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Play.Server.Url);
        GameLogic.characterName = c.Name;
        GameLogic.userName = c.UserName;
        // -7 marks the timer, so a change shows that the reload after the purchase has finished.
        Timers.apTimer = -7;
        var result = new IAPManager().ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("gold_500", ProductType.Consumable), true)));

        Assert.Equal(PurchaseProcessingResult.Complete, result);
        // 100 at the start plus the 500 of gold_500.
        Assert.Equal(600, Read(() => c.Gold));
        // ProcessPurchase reloads the character on a thread of its own; its last write is the AP timer.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => Timers.apTimer != -7, 10000));
        // Read only after the spin wait, so the client's own gold has been reloaded from the
        // server.
        Assert.Equal(600, GameLogic.spendables["gold"]);
    }

    [Fact]
    public void RewardedAds_GiveActionPointGoldAndDungeonCoins()
    {
        // With 0 action points, the free action point offer appears at login.
        var c = NewCharacter("Viewer", c => c.ActionPoint = 0);

        var screen = Play.Run(LogIn(c, "show FreeActionPoint", "click FreeActionPoint/WatchAd", "wait 1",
            "click Main/TabBar/Premium", "wait 1", "show Main/Premium/BuyGold",
            "click Main/Premium/BuyGold/GoldAd", "click Main/Premium/BuyGold/DCAd", "wait 1", "show"));

        var shows = Shows(screen);
        Assert.Equal("Out of action points. Watch an ad for a free one?", shows[0]["FreeActionPoint/Text"]);
        Assert.NotNull(shows[1]["Main/Premium/BuyGold/GoldAdTip"]);
        // Once its ad is watched, each offer and its tip disappears.
        Assert.Null(shows[2]["FreeActionPoint/Text"]);
        Assert.Null(shows[2]["Main/Premium/BuyGold/GoldAdTip"]);
        Assert.Null(shows[2]["Main/Premium/BuyGold/DCAdTip"]);
        // Each ad pays once: 1 action point, 100 + 10 gold, 10 + 2 coins.
        Assert.Equal("110", shows[2]["Main/Header/Gold"]);
        Assert.Equal("12", shows[2]["Main/Header/DungeonCoins"]);
        lock (State.Sync)
        {
            Assert.Equal(1, c.ActionPoint);
            Assert.Equal(110, c.Gold);
            Assert.Equal(12, c.DungeonCoin);
        }
    }

    [Fact]
    public void ScreenWidgets_ShowWhatTheyCompute()
    {
        var c = NewCharacter("Widget", c =>
        {
            c.Level = 5; c.ActionPoint = 7; c.PremiumActionPoint = 2; c.DungeonCoin = 12; c.Gold = 345; c.Spins = 3;
        });

        // Screens in order: [0] and [1] the loading text 0.6 s apart, [2] the first game screen,
        // [3] after the tooltip closes, [4] the help tooltip. Then [5] after 3 s, [6] home, [7]
        // PvP and [8] the shop's gold.
        var screen = Play.Run(new[] { "show Logi/Loading", "wait 0.6", "show Logi/Loading" }.Concat(LogIn(c,
            "show Main", "click Main/Tooltip/Close", "wait 0.2", "show", "click Main/Header/Help", "show Main/Tooltip/Text",
            "wait 3", "show Canvas", "click Main/TabBar/Spin", Load, "click Main/TabBar/Home", "wait 1", "show Main/Home",
            "click Main/TabBar/PvP", "wait 1", "show Main/PvP", "click Main/TabBar/Premium", "click Main/Premium/PremiumTab", "wait 1",
            "show Main/Premium/Shop/Gold")).ToArray());

        var shows = Shows(screen);
        Assert.StartsWith("Loading", shows[0]["Logi/Loading"]);
        // The loading text changes within 0.6 s.
        Assert.NotEqual(shows[0]["Logi/Loading"], shows[1]["Logi/Loading"]);
        Assert.Null(shows[1]["ConnectionCanvas/Text"]);
        Assert.Equal("Tap a tab below to begin.", shows[2]["Main/Tooltip/Text"]);
        Assert.Null(shows[3]["Main/Tooltip/Text"]);
        // Closing the tooltip leaves a "Tap!" text on the canvas.
        Assert.Equal("Tap!", shows[3]["Canvas/TapText(Clone)"]);
        Assert.Equal("Tap a tab below to begin.", shows[4]["Main/Tooltip/Text"]);
        // The tap text is gone 3 s later.
        Assert.Null(shows[5]["Canvas/TapText(Clone)"]);
        Assert.Equal("5", shows[6]["Main/Home/Level/Text"]);
        // 7 action points plus 2 premium ones give 9.
        Assert.Equal("9", shows[6]["Main/Home/ActionPoints/Text"]);
        Assert.Equal("12", shows[6]["Main/Home/DungeonCoins/Text"]);
        Assert.Equal("3", shows[6]["Main/Home/Spins/Text"]);
        // At level 5, PvP is open, so no notice shows.
        Assert.Null(shows[7]["Main/PvP/Level5Notice"]);
        Assert.Equal("345", shows[8]["Main/Premium/Shop/Gold"]);

        // Nothing answers on port 1 of the loopback address, so the client's connection check
        // fails and its message shows.
        Play.ConnectionCheckUrl = "http://127.0.0.1:1/";
        try
        {
            Assert.Equal("No connection to the server.", Play.Run("show")["ConnectionCanvas/Text"]);
        }
        finally
        {
            // Put back in the finally block, so the tests that follow check the connection as
            // usual.
            Play.ConnectionCheckUrl = null;
        }
    }
}
