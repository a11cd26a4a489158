/*
 * Builds the main scene in one pass from Build. It puts the game scripts on the "Logic" object,
 * then creates the header, the tab bar and one panel for each tab, and passes each panel builder
 * the scripts it must wire. The builders set public fields on those scripts so that each script
 * finds its texts, images and buttons. They work only through their arguments and the static
 * tables of this class, but some of them depend on each other's order, as the steps in Build show.
 * The fight canvas and the free action point, feedback and tap canvases are built last, outside
 * Main.
 */
using Game.Inventory;
using PvM.GenerateEnemy;
using PvP.PvpLogic;
using UnityEngine;
using UnityEngine.UI;
using static Play.Ui;

namespace Play
{
    /// <summary>
    /// The main scene "test1": the "Logic" object, the two portraits, the six fight areas, the
    /// main screen with its header, tab bar and nine tab panels, the fight canvas and the small
    /// canvases. Objects that GameObject.Find looks up stay at the root, where TabChange never hides them.
    /// </summary>
    internal static partial class MainScene
    {
        /// <summary>
        /// TabNames and TabIds are parallel arrays: index i pairs the panel and button name with
        /// the id its button passes to TabChangeB. The ids do not follow the positions, so Premium
        /// sends "premium" and Home sends "tab7", and inserting a tab means editing both arrays at
        /// the same index.
        /// </summary>
        static readonly string[] TabNames = { "Character", "Inventory", "Locations", "PvP", "Quests", "Spin", "Premium", "Home", "About" };
        static readonly string[] TabIds = { "tab1", "tab2", "tab3", "tab4", "tab5", "tab6", "premium", "tab7", "about" };

        public static void Build()
        {
            // GameLogic before TabChange: TabChange.Start hides the tab panels.
            var logic = Obj("Logic");
            var game = logic.AddComponent<GameLogic>();
            var tabChange = logic.AddComponent<TabChange>();
            logic.AddComponent<MultiThreadingManager>();
            var timers = logic.AddComponent<Timers>();
            var addStat = logic.AddComponent<AddStat>();
            var quests = logic.AddComponent<QuestLogic>();
            var pvp = logic.AddComponent<PVPLogic>();
            var fight = logic.AddComponent<GenerateEnemyOnOfflinePvM>();
            logic.AddComponent<PVPEnemyDatabase>();
            logic.AddComponent<PVPEnemyDataRequest>();
            var ads = logic.AddComponent<AdManager>();
            var adLogic = logic.AddComponent<AdLogic>();
            var iap = logic.AddComponent<IAPManager>();

            // The fight areas' minimum levels and dungeon coin costs.
            fight.southMinLevel = fight.gladeMinLevel = fight.magicalMinLevel = fight.bolgranMinLevel = 1;
            fight.ancientMinLevel = fight.cryptMinLevel = 1;
            // Both dungeons cost the same, and this matters because the dungeon Fight label in
            // BuildLocations quotes only ancientCost.
            fight.ancientCost = fight.cryptCost = 3;

            // LevelsXP[level] is the exp that ends that level: 0, 2, 5, 9, 14, ... up to level 60.
            game.LevelsXP = new int[61];
            // The formula gives level 1 → 1*4/2 = 2, level 4 → 4*7/2 = 14 and level 60 → 60*63/2 =
            // 1890. The division is always exact because one of level and level+3 is even. Index 0
            // keeps its default 0, and the size of 61 leaves exactly the indexes 0 to 60.
            for (int level = 1; level <= 60; level++) game.LevelsXP[level] = level * (level + 3) / 2;

            Obj("playerPortre").AddComponent<Portrait>();
            Obj("fightPlayerPortre").AddComponent<Portrait>();
            BuildAreas();

            // Prefabs live under an inactive holder, so they never wake themselves.
            var prefabs = Hidden(Obj("Prefabs"));
            // This is the floating number prefab that both fight scripts receive as
            // fightTextPrefab in BuildFightCanvas. It needs the Rigidbody2D, the "Text" child and
            // FightText together on one object.
            var fightText = Obj("FightText", prefabs);
            fightText.AddComponent<Rigidbody2D>();
            Txt(fightText, "Text");
            fightText.AddComponent<FightText>();
            var blood = Img(prefabs, "Blood").gameObject;
            // TapText gets TextScript here and becomes the prefab of TestInput at the end of
            // Build.
            var tapText = Txt(prefabs, "TapText", "Tap!").gameObject;
            tapText.AddComponent<TextScript>();

            var main = Obj("Main");
            var header = Obj("Header", main);
            game.goldText = Txt(header, "Gold");
            game.dungeonCoinText = Txt(header, "DungeonCoins");
            // The fight timers stay in sight: they count down while the Home tab is shown.
            timers.commonTimerText = Txt(header, "CommonTimer");
            timers.dungeonTimerText = Txt(header, "DungeonTimer");
            var sound = Img(header, "Sound").gameObject;
            Img(sound, "VolumeSprite");
            // The sprite order matters: index 0 is "soundOff" and index 1 is "soundOn".
            sound.AddComponent<Muter>().soundSprite = new[] { new Sprite("soundOff"), new Sprite("soundOn") };
            var tooltip = Obj("Tooltip", main);
            Txt(tooltip, "Text", "Tap a tab below to begin.");
            // The tooltip is a child of Main. CloseButtonLogic on Close closes it, and Help
            // reopens it through TooltipLogic.
            Btn(tooltip, "Close", null, "Close").AddComponent<CloseButtonLogic>().window = tooltip;
            Btn(header, "Help", null, "?").AddComponent<TooltipLogic>().toolTip = tooltip;

            // Tab bar and the nine panels, in TabChange's order.
            var bar = Obj("TabBar", main);
            // Both arrays have one entry for each name in TabNames, so button i and panel i always
            // describe the same tab.
            tabChange.tabs = new GameObject[9];
            tabChange.tabs_button = new Image[9];
            for (int i = 0; i < 9; i++)
            {
                // The id is copied into a variable scoped to this iteration because a lambda that
                // captured the for variable i would see its final value 9 and read TabIds[9], past
                // the end.
                string id = TabIds[i];
                tabChange.tabs_button[i] = Btn(bar, TabNames[i], () => tabChange.TabChangeB(id), TabNames[i]).GetComponent<Image>();
                tabChange.tabs[i] = Obj(TabNames[i], main);
            }
            // Tab looks a panel up by its name. A name missing from TabNames gives IndexOf -1, and
            // indexing the array with -1 throws.
            GameObject Tab(string name) => tabChange.tabs[System.Array.IndexOf(TabNames, name)];

            BuildCharacter(Tab("Character"), game, addStat, timers);
            // The Character panel is passed along so that the gear total is shown on both tabs.
            BuildInventory(Tab("Inventory"), Tab("Character"));
            BuildLocations(Tab("Locations"), fight, timers);
            // BuildPvP allocates timers.pvpTimerText and fills slot 0. BuildHome fills slot 1, so
            // this call must come before BuildHome.
            BuildPvP(Tab("PvP"), timers);
            BuildQuests(Tab("Quests"), quests);
            BuildSpin(Tab("Spin"));
            BuildPremium(Tab("Premium"), iap);
            BuildHome(Tab("Home"), timers);
            Txt(Tab("About"), "Text", "A mobile role-playing game: fight, gear up, climb the PvP ranks.");

            // The prefabs made above are passed on here, so this call must follow their creation.
            BuildFightCanvas(fight, pvp, fightText, blood);

            // The free action point canvas, shown by AdLogic at 0 action points.
            var apCanvas = Hidden(Obj("FreeActionPoint"));
            Txt(apCanvas, "Text", "Out of action points. Watch an ad for a free one?");
            Btn(apCanvas, "WatchAd", ads.ShowActionPointAd, "Watch ad");
            Btn(apCanvas, "Close", null, "Close").AddComponent<CloseButtonLogic>().window = apCanvas;
            // AdLogic only holds the reference; the canvas starts hidden, and its own Close button
            // hides it again.
            adLogic.apCanvas = apCanvas;

            var feedback = Obj("Feedback");
            Txt(feedback, "Text", "Thank you!");
            // TabChange is given the Canvas component of the feedback object, not the object
            // itself.
            tabChange.feedbackCanvas = feedback.AddComponent<Canvas>();

            // TestInput spawns a floating TapText under the root object "Canvas" on every tap.
            Obj("Canvas").AddComponent<TestInput>().textPrefab = tapText;
        }

        /// <summary>
        /// Fills the GameLogic text and bar fields for the character panel, adds one row for each
        /// stat, and adds the action point timer and icons.
        /// </summary>
        static void BuildCharacter(GameObject tab, GameLogic game, AddStat addStat, Timers timers)
        {
            game.playerNameText = Txt(tab, "Name");
            game.levelText = Txt(tab, "Level");
            game.expText = Txt(tab, "Exp");
            game.levelPercentText = Txt(tab, "ExpPercent");
            game.progressBarPassive = Img(tab, "ExpBar", 200, 20);
            // The fill is a child of ExpBar. progressBarPassive is the whole bar and
            // progressBarActive is the image inside it.
            game.progressBarActive = Img(game.progressBarPassive.gameObject, "Fill", 0, 20);

            // One row a stat: base value, plus value from worn gear, and the "+" button.
            Text Row(string name, string stat, out Text plus)
            {
                var row = Obj(name, tab);
                var value = Txt(row, "Base");
                plus = Txt(row, "Plus");
                Btn(row, "Add", () => addStat.Add(stat), "+");
                return value;
            }
            // Passing a field of game as the out argument writes the plus text straight into that
            // field.
            game.strangeText = Row("Strength", "strange", out game.pStr);
            game.agilityText = Row("Agility", "agility", out game.pAgi);
            game.dexterityText = Row("Dexterity", "dexterity", out game.pDex);
            game.staminaText = Row("Stamina", "stamina", out game.pSta);
            game.criticText = Row("Critic", "critic", out game.pCri);
            game.statPointText = Txt(tab, "StatPoints");
            // These buttons get no click action from Btn; their type string "ok" or "x" is what
            // StatButton receives.
            Btn(tab, "Ok", null, "OK").AddComponent<StatButton>().type = "ok";
            Btn(tab, "Cancel", null, "X").AddComponent<StatButton>().type = "x";

            game.armorText = Txt(tab, "Armor");
            game.damageText = Txt(tab, "Damage");
            game.speedText = Txt(tab, "Speed");
            game.lifeText = Txt(tab, "Life");
            game.blockText = Txt(tab, "Block");
            game.hitchancheText = Txt(tab, "HitChance");
            game.criticalChanceText = Txt(tab, "CritChance");
            game.criticalBlockText = Txt(tab, "CritBlock");

            timers.apTimerText = new[] { Txt(tab, "ApTimer") };
            var points = Obj("ActionPoints", tab).AddComponent<ActionPoints>();
            // The loops write into apImg and papImg without allocating them, so ActionPoints must
            // already hold arrays of at least 10 and 5 entries.
            for (int i = 0; i < 10; i++) points.apImg[i] = Img(points.gameObject, "AP" + (i + 1), 20, 20);
            for (int i = 0; i < 5; i++) points.papImg[i] = Img(points.gameObject, "PremiumAP" + (i + 1), 20, 20);
        }

        /// <summary>
        /// Puts Inventory, InventoryControls and InventoryValues on the tab. It then builds 15 bag
        /// slots, eight worn slots, the item window and the drop confirmation window, and shares
        /// the same worn slot Transforms with all three scripts and with ItemWindow.
        /// </summary>
        static void BuildInventory(GameObject tab, GameObject characterTab)
        {
            var inventory = tab.AddComponent<Inventory>();
            var controls = tab.AddComponent<InventoryControls>();
            var values = tab.AddComponent<InventoryValues>();

            var bag = Obj("Bag", tab);
            for (int i = 0; i < 15; i++)
            {
                var slot = Img(bag, "Slot" + (i + 1)).gameObject;
                Img(slot, "port");
                SlotSprites(slot.AddComponent<Slot>());
                // inventory.slots is filled by index without being allocated here, so it must
                // already have at least 15 entries.
                inventory.slots[i] = slot.transform;
            }

            var worn = Obj("Worn", tab);
            // Wear builds one worn slot: an image with a "Portrait" child and a WearSlot. It uses
            // the same rarity, item and weapon sprite counts as SlotSprites but no shield sprites.
            Transform Wear(string name)
            {
                var slot = Img(worn, name).gameObject;
                Img(slot, "Portrait");
                var wear = slot.AddComponent<WearSlot>();
                wear.raritySprite = Sprites("rarity", 4);
                wear.itemSprite = Sprites("item", 7);
                wear.weaponSprite = Sprites("weapon", 12);
                return slot.transform;
            }
            // Each chained assignment stores one Transform in both Inventory and InventoryValues,
            // and ItemWindow receives the same Transforms further down.
            inventory.helmet = values.helmet = Wear("Helmet");
            inventory.shoulders = values.shoulders = Wear("Shoulders");
            inventory.cape = values.cape = Wear("Cape");
            inventory.shoes = values.shoes = Wear("Shoes");
            inventory.leg = values.leg = Wear("Leg");
            inventory.chest = values.chest = Wear("Chest");
            inventory.mainHand = values.mainHand = Wear("MainHand");
            inventory.offHand = values.offHand = Wear("OffHand");
            // The Gear text is built twice: index 0 on this tab and index 1 on the Character tab.
            values.gearText = new[] { Txt(tab, "Gear"), Txt(characterTab, "Gear") };
            Btn(tab, "Refresh", inventory.refresh, "Refresh");

            // The item window: active at load so its Awake runs; InventoryControls.Start hides it.
            var window = Obj("ItemWindow", tab);
            Img(Img(window, "ItemRarity").gameObject, "port");
            var item = window.AddComponent<ItemWindow>();
            Btn(window, "Equip", controls.equipItem, "Equip");
            Btn(window, "Drop", controls.switchDropWindow, "Drop");
            // Close both calls controls.closeWindow and has a CloseButtonLogic that points at the
            // window.
            Btn(window, "Close", controls.closeWindow, "Close").AddComponent<CloseButtonLogic>().window = window;
            // The order of topText is rarity, name, type. The six rows below fill ItemWindow
            // arrays that must already hold six entries each.
            item.topText = new[] { Txt(window, "Rarity"), Txt(window, "Name"), Txt(window, "Type") };
            for (int i = 0; i < 6; i++)
            {
                var row = Obj("Row" + (i + 1), window);
                item.middleStaticText[i] = Txt(row, "Name");
                item.middleVarText[i] = Txt(row, "Value");
                item.middleVarPlusText[i] = Txt(row, "Plus");
            }
            var level = Obj("Level", window);
            var gear = Obj("Gear", window);
            // In both side arrays, index 0 is the level line and index 1 is the gear line.
            item.sideStaticText = new[] { Txt(level, "Name", "Level"), Txt(gear, "Name", "Gear") };
            item.sideVarText = new[] { Txt(level, "Value"), Txt(gear, "Value") };
            item.raritySprite = Sprites("rarity", 4);
            item.itemSprite = Sprites("item", 7);
            item.emptySprite = new Sprite("empty");
            item.weaponSprite = Sprites("weapon", 12);
            item.shieldSprite = Sprites("shield", 6);
            item.helmet = inventory.helmet;
            item.shoulders = inventory.shoulders;
            item.cape = inventory.cape;
            item.shoes = inventory.shoes;
            item.leg = inventory.leg;
            item.chest = inventory.chest;
            item.mainHand = inventory.mainHand;
            item.offHand = inventory.offHand;

            // Drop in the item window calls switchDropWindow to reach this window. Yes drops the
            // item, and No closes it with the same closeWindow as the item window.
            var drop = Obj("DropWindow", tab);
            Txt(drop, "Question", "Drop this item?");
            Btn(drop, "Yes", controls.dropItem, "Yes");
            Btn(drop, "No", controls.closeWindow, "No");

            controls.window = window;
            controls.checkDropWindow = drop;
        }

        /// <summary>
        /// Both the 15 bag slots and the won-item slot of the fight canvas use this helper, so
        /// their sprite sets match.
        /// </summary>
        static void SlotSprites(Slot slot)
        {
            slot.raritySprite = Sprites("rarity", 4);
            slot.itemSprite = Sprites("item", 7);
            slot.weaponSprite = Sprites("weapon", 12);
            slot.shieldSprite = Sprites("shield", 6);
        }

        static void BuildLocations(GameObject tab, GenerateEnemyOnOfflinePvM fight, Timers timers)
        {
            var locations = tab.AddComponent<LocationsLogic>();
            // Both tab buttons call switchLocations with a fixed string, "common" or "dungeon".
            // LocationsLogic receives the button Images and two sprites for each tab.
            locations.commonBtn = Btn(tab, "CommonTab", () => locations.switchLocations("common"), "Common").GetComponent<Image>();
            locations.dungeonBtn = Btn(tab, "DungeonTab", () => locations.switchLocations("dungeon"), "Dungeon").GetComponent<Image>();
            locations.commonSprite = Sprites("commonTab", 2);
            locations.dungeonSprite = Sprites("dungeonTab", 2);
            locations.commonLocations = Obj("Common", tab);
            Btn(locations.commonLocations, "Fight", fight.startCommonPvE, "Fight (1 action point)");
            locations.dungeonLocations = Obj("Dungeon", tab);
            // The label is built once at this point, so a later change to ancientCost does not
            // change the text on the button.
            Btn(locations.dungeonLocations, "Fight", fight.startDungeonPvE, "Fight (" + fight.ancientCost + " dungeon coins)");
            locations.comTimer = timers.commonTimerText;
            locations.dunTimer = timers.dungeonTimerText;
        }

        static void BuildPvP(GameObject tab, Timers timers)
        {
            var rank = tab.AddComponent<PvPRankLogic>();
            // The notice carries DestroyLevel5Text, and PvPRankLogic keeps a reference to it as
            // notLevel5text.
            rank.notLevel5text = Txt(tab, "Level5Notice", "PvP opens at level 5.");
            rank.notLevel5text.gameObject.AddComponent<DestroyLevel5Text>();
            rank.levelsText = Txt(tab, "Levels", "1-10");
            // The array has two slots: slot 0 is this tab's timer and slot 1 is filled by
            // BuildHome.
            timers.pvpTimerText = new Text[2];
            timers.pvpTimerText[0] = Txt(tab, "Timer");

            // Rows wake when GetRankList fills them.
            rank.ranklist = Obj("Ranklist", tab);
            // Fifty rows are built, each with its five texts and an attack button that has no
            // click action of its own but a PvPAttackButton. Each row is hidden only after all of
            // its parts are added.
            rank.playerSlots = new GameObject[50];
            for (int i = 0; i < rank.playerSlots.Length; i++)
            {
                var row = Obj("Row" + (i + 1), rank.ranklist);
                row.AddComponent<PvPPlayerSlot>();
                foreach (var name in new[] { "OrderInList", "CharacterName", "Level", "Gear", "Honor" }) Txt(row, name);
                Btn(row, "AttackButton", null, "Attack").AddComponent<PvPAttackButton>();
                rank.playerSlots[i] = Hidden(row);
            }
        }

        /// <summary>
        /// Three quest slots are built under the tab, which QuestLogic keeps as questParent. Each
        /// slot has nested holders for its text, progress, gold and dungeon coins, and an Abandon
        /// button.
        /// </summary>
        static void BuildQuests(GameObject tab, QuestLogic quests)
        {
            quests.questParent = tab;
            for (int i = 1; i <= 3; i++)
            {
                var quest = Obj("Quest" + i, tab);
                quest.AddComponent<QuestSlot>();
                var holder = Obj("TextHolder", quest);
                Txt(holder, "Text");
                Txt(Obj("ProgressHold", holder), "Progress");
                Txt(Obj("GoldHold", holder), "Gold");
                Txt(Obj("DCHold", holder), "DC");
                Btn(quest, "Abandon", null, "Abandon").AddComponent<AbandonQuest>();
            }
        }

        static void BuildSpin(GameObject tab)
        {
            var wheel = Img(tab, "Wheel").gameObject.AddComponent<FortuneWheel>();
            // The prize slots turn with the wheel, in ID order round it, each over an equal share of
            // the turn; PrizeChecker wakes their colliders once it stops.
            var slots = Obj("Slots", wheel.gameObject);
            // The eight slots are children of the wheel, so they turn with it.
            for (int id = 1; id <= 8; id++)
            {
                var slot = Obj("Slot" + id, slots);
                // Slot id sits at (id-1)*45 degrees: slot 1 at 0, slot 3 at 90 and slot 8 at 315.
                // PointerContact picks the slot whose (wheel z + slot z) % 360 is closest to 0.
                // With the wheel at 270, slot 3 gives (270+90)%360 = 0 and is chosen.
                slot.transform.eulerAngles = new Vector3(0f, 0f, (id - 1) * 360f / 8);
                slot.AddComponent<Collider>();
                slot.AddComponent<FortuneSlot>().ID = id;
            }
            var checker = Img(tab, "Pointer").gameObject.AddComponent<PrizeChecker>();
            // PrizeChecker gets the parent of the slots. PointerContact watches whether that
            // object is active to decide when to fire.
            checker.colliders = slots;
            wheel.prizeChecker = checker;
            var contact = checker.gameObject.AddComponent<PointerContact>();
            contact.checker = checker;
            contact.wheel = wheel.transform;

            var prize = Img(tab, "Prize").gameObject.AddComponent<PrizeSlot>();
            prize.emptySprite = new Sprite("noPrize");
            prize.prizeSprites = Sprites("prize", 8);

            // The spin button uses UpdateButton with type "spin", a required value of 1 and the
            // child text named "Text". The Spins counter beside it reads the same "spin" type.
            var button = Btn(tab, "SpinButton", wheel.spin, "Spin").AddComponent<UpdateButton>();
            button.type = "spin";
            button.requiredValue = 1;
            button.textName = "Text";
            Counter(tab, "Spins", "spin");
        }

        /// <summary>
        /// The ids skip 7 because id 7 is the name change window, built separately in BuildPremium.
        /// </summary>
        static readonly (int id, string name)[] Goods =
        {
            (1, "Item 1"), (2, "Item 2"), (3, "Item 3"), (4, "Item 4"), (5, "Item 5"), (6, "Item 6"), (8, "Item 8"), (9, "Extra spin"),
        };
        /// <summary>
        /// The array is indexed by item id, so its length of 10 covers ids 0 to 9. For example,
        /// Prices[8] gives the label "Item 8 (2000 gold)" and Prices[7] gives 1500 for the name
        /// change. These values only feed the button labels.
        /// </summary>
        static readonly int[] Prices = { 0, 10, 100, 500, 150, 50, 1000, 1500, 2000, 100 }; // as ShopWindow and NameChangeWindow charge

        static void BuildPremium(GameObject tab, IAPManager iap)
        {
            var premium = tab.AddComponent<PremiumTabLogic>();
            premium.goldButton = Btn(tab, "GoldTab", () => premium.switchLocations("gold"), "Gold").GetComponent<Image>();
            premium.premButton = Btn(tab, "PremiumTab", () => premium.switchLocations("premium"), "Premium").GetComponent<Image>();
            premium.goldSprite = Sprites("goldTab", 2);
            premium.premSprite = Sprites("premiumTab", 2);

            // Gold panel: store purchases and the two rewarded ads.
            var gold = premium.goldPanel = Obj("BuyGold", tab);
            foreach (int amount in new[] { 500, 1000, 2000, 5000, 10000, 50000 })
                Btn(gold, "Buy" + amount, () => iap.Buy_Gold_(amount), amount + " gold");
            var goldAd = Btn(gold, "GoldAd", null, "Watch an ad").AddComponent<GoldAd>();
            // The ad buttons get no action from Btn. Their click goes through the Play.Button
            // added here, whose onClick is the ad method.
            goldAd.gameObject.AddComponent<Button>().onClick = goldAd.ShowGoldAd;
            goldAd.tooltip = Txt(gold, "GoldAdTip", "Watch an ad for 10 gold.").gameObject;
            var dcAd = Btn(gold, "DCAd", null, "Watch an ad").AddComponent<DCAd>();
            dcAd.gameObject.AddComponent<Button>().onClick = dcAd.ShowDcAd;
            dcAd.tooltip = Txt(gold, "DCAdTip", "Watch an ad for 2 dungeon coins.").gameObject;

            // Premium panel: the goods; each button opens its ShopWindow.
            var shop = premium.premPanel = Obj("Shop", tab);
            Txt(shop, "Gold").gameObject.AddComponent<UpdateValue>().type = "gold";
            foreach (var (id, name) in Goods)
            {
                // The ShopWindow is a child of the tab, not of the shop panel. The shop button
                // opens it with SetActive(true), and CloseButtonLogic on its MessageBox Close
                // button hides it.
                var window = Obj("ShopWindow" + id, tab);
                var shopWindow = window.AddComponent<ShopWindow>();
                shopWindow.itemID = id;
                shopWindow.itemName = name;
                MessageBox(window, name, shopWindow.buyItem);
                Btn(shop, "Item" + id, () => window.SetActive(true), name + " (" + Prices[id] + " gold)");
            }

            var nameWindow = Obj("NameChangeWindow", tab);
            var nameChange = nameWindow.AddComponent<NameChangeWindow>();
            nameChange.itemID = 7;
            var box = MessageBox(nameWindow, "New character name", nameChange.buyNameChange);
            // NameChangeWindow is given the text component of the input field, not the field
            // itself.
            nameChange.newCharNameText = Field(box, "NewName", shown: true).textComponent;
            Btn(shop, "NameChange", () => nameWindow.SetActive(true), "New character name (" + Prices[7] + " gold)");
        }

        // A shop window's "MessageBox": item name, error text, Buy and Close.
        static GameObject MessageBox(GameObject window, string title, System.Action buy)
        {
            // The error text child is named "errorText" in lower case, unlike the other children.
            var box = Obj("MessageBox", window);
            Txt(box, "ItemName", title);
            Txt(box, "errorText");
            Btn(box, "Buy", buy, "Buy");
            Btn(box, "Close", null, "Close").AddComponent<CloseButtonLogic>().window = window;
            return box;
        }

        static void BuildHome(GameObject tab, Timers timers)
        {
            Counter(tab, "Level", "level");
            // Counter returns the LocationsData, so the ActionPoints counter can receive its two
            // sprites in the same line.
            Counter(tab, "ActionPoints", "ap").apImage = new[] { new Sprite("ap"), new Sprite("apPremium") };
            Counter(tab, "DungeonCoins", "dc");
            Counter(tab, "Spins", "spin");
            Counter(tab, "Quests", "quest");
            // This line needs the array that BuildPvP allocated, and Build calls BuildPvP before
            // this method.
            timers.pvpTimerText[1] = Txt(tab, "PvPTimer");
        }

        // A LocationsData counter: children "Image" (except for "level") and "Text".
        static LocationsData Counter(GameObject parent, string name, string type)
        {
            var counter = Obj(name, parent);
            // The "level" counter is the only one without an "Image" child, and its "Text" child
            // is the only one it has.
            if (type != "level") Img(counter, "Image", 20, 20);
            Txt(counter, "Text");
            var data = counter.AddComponent<LocationsData>();
            data.type = type;
            return data;
        }
    }
}
