/*
 * Completes MainScene with the fight objects. BuildAreas places the six area components at the
 * scene root with their enemy lists, and Foe makes each enemy template. BuildFightCanvas builds
 * one fight canvas and assigns the same texts, bars, portraits, sprites, audio clips and buttons
 * to both GenerateEnemyOnOfflinePvM and PVPLogic, so a change to a canvas part reaches both
 * fights. Only the monster fight also gets portraitBase, the face parts and the location sprites.
 * A new canvas part has to be assigned in both field blocks.
 */
using PvM.GenerateEnemy;
using PvP.PvpLogic;
using UnityEngine;
using UnityEngine.UI;
using static Play.Ui;

namespace Play
{
    internal static partial class MainScene
    {
        /// <summary>
        /// The six fight areas with their enemies (the example's own plain data). Each area has two
        /// level-1 enemies, so the fight script always finds one that is not the previous enemy.
        /// </summary>
        static void BuildAreas()
        {
            var south = Obj("SouthForestEdge").AddComponent<SouthForestEdge>();
            // LocationType is "common" for the four forest and village areas and "dungeon" for the
            // two graveyards, and every area's minimum level is 1.
            south.LocationType = "common";
            south.minimumLevel = 1;
            south.enemies.AddRange(new[] { Foe("Wolf", "NormalEnemy", 1, 10), Foe("Boar", "NormalEnemy", 1, 12), Foe("Bandit Chief", "BossEnemy", 3, 30) });

            var glade = Obj("TheGlade").AddComponent<TheGlade>();
            glade.LocationType = "common";
            glade.minimumLevel = 1;
            glade.enemies.AddRange(new[] { Foe("Fox", "NormalEnemy", 1, 10), Foe("Spider", "NormalEnemy", 1, 8), Foe("Troll", "BossEnemy", 4, 40) });

            var magical = Obj("MagicalForest").AddComponent<TheMagicalForest>();
            magical.LocationType = "common";
            magical.minimumLevel = 1;
            magical.enemies.AddRange(new[] { Foe("Wisp", "NormalEnemy", 1, 8), Foe("Sprite", "NormalEnemy", 1, 10), Foe("Dryad Queen", "BossEnemy", 5, 50) });

            var bolgran = Obj("Bolgranvillage").AddComponent<Bolgranvillage>();
            bolgran.LocationType = "common";
            bolgran.minimumLevel = 1;
            bolgran.enemies.AddRange(new[] { Foe("Rat", "NormalEnemy", 1, 8), Foe("Thief", "NormalEnemy", 1, 12), Foe("Ogre", "NormalEnemy", 6, 60) });

            var ancient = Obj("AncientGraveyard").AddComponent<AncientGraveyard>();
            ancient.LocationType = "dungeon";
            ancient.minimumLevel = 1;
            ancient.enemies.AddRange(new[] { Foe("Skeleton", "DungeonEnemy", 1, 10), Foe("Ghoul", "DungeonEnemy", 3, 12), Foe("Lich", "DungeonEnemy", 4, 40) });

            var crypt = Obj("TheGraveyardCrypt").AddComponent<TheGraveyardCript>();
            crypt.LocationType = "dungeon";
            crypt.minimumLevel = 1;
            crypt.enemies.AddRange(new[] { Foe("Bat", "DungeonEnemy", 1, 8), Foe("Zombie", "DungeonEnemy", 1, 12), Foe("Vampire", "DungeonEnemy", 4, 40) });
        }

        /// <summary>
        /// An enemy template: weak (damage 2, slow) and growing a little with the fight's level.
        /// The constructor derives enemyLevel from the player, so the template's fields are set after it.
        /// </summary>
        static Enemy Foe(string name, string type, int level, float life)
        {
            // The sprite is named after the enemy. All the stat fields are then written
            // explicitly, so the template does not depend on the constructor's argument values.
            var e = new Enemy(name, type, level, life, 5, 0, 0, 2, 1, 2, 0, 5, 0, 0, 0, 0, 0, 0, 0, 0, 0, new Sprite(name));
            e.enemyLevel = level;
            e.enemyLife = life;
            // The fields ending in M are 5 for life and 1 for damage and 0 for armor, speed and
            // hit chance.
            e.enemyLifeM = 5;
            e.enemyArmor = 0;
            e.enemyArmorM = 0;
            e.enemyDamage = 2;
            e.enemyDamageM = 1;
            e.enemySpeed = 2;
            e.enemySpeedM = 0;
            e.enemyHitChance = 5;
            e.enemyHitChanceM = 0;
            e.enemyBlock = 4;
            e.enemyCritHitChance = 20;
            e.enemyCritBlockChance = 10;
            e.enemyCritBonus = 0;
            return e;
        }

        /// <summary>
        /// The fight canvas OfflinePvM_GUI, shared by the monster fight and PVPLogic: stat texts,
        /// life bars, portraits, the spawn points of the floating numbers, the won item and the back button.
        /// </summary>
        static void BuildFightCanvas(GenerateEnemyOnOfflinePvM fight, PVPLogic pvp, GameObject fightText, GameObject blood)
        {
            var gui = Obj("OfflinePvM_GUI");
            gui.AddComponent<Canvas>();
            var audio = gui.AddComponent<AudioSource>();
            // Both fight scripts receive this same two-element background array.
            var backgrounds = new[] { Img(gui, "Background1"), Img(gui, "Background2") };

            var obj = Obj("Obj", gui);
            var iconEnemy = Obj("iconEnemy", obj);
            // The enemy portrait has a Portrait component, a "Base" image and three face part
            // images. The monster fight receives those parts as unneededEnemyParts.
            var enemyPortrait = Obj("Portrait", iconEnemy);
            enemyPortrait.AddComponent<Portrait>();
            var portraitBase = Img(enemyPortrait, "Base");
            var faceParts = new[] { Img(enemyPortrait, "Hair"), Img(enemyPortrait, "Eyes"), Img(enemyPortrait, "Mouth") };
            // The spawn point for the player's damage numbers sits under the enemy icon, and the
            // enemy's under the player icon, so each number appears on the one who takes the hit.
            var playerDamage = Obj("PlayerDamage", iconEnemy).transform;
            var bloodEnemy = Obj("Blood", iconEnemy).transform;
            var enemySplatter = Img(iconEnemy, "Splatter");
            var playerSymbol = Img(iconEnemy, "HitSymbol");

            var iconPlayer = Obj("iconPlayer", obj);
            var enemyDamage = Obj("EnemyDamage", iconPlayer).transform;
            var bloodPlayer = Obj("Blood", iconPlayer).transform;
            var playerSplatter = Img(iconPlayer, "Splatter");
            var enemySymbol = Img(iconPlayer, "HitSymbol");

            // PVE_enemy_text and PVE_player_text, in the order the fight scripts fill them.
            var enemy = Obj("Enemy", gui);
            var enemyTexts = new Text[8];
            // The two text arrays differ in order: enemy index 0 is Name and index 7 is Level,
            // while player index 0 is Life and index 6 is Name. The fight scripts read them by
            // index.
            string[] enemyNames = { "Name", "Life", "Damage", "AttackSpeed", "Armor", "HitChance", "CritChance", "Level" };
            for (int i = 0; i < 8; i++) enemyTexts[i] = Txt(enemy, enemyNames[i]);
            var enemyBar = Img(enemy, "LifeBar", 300, 20);
            // In both bars, the outer image becomes the DeltaProg field and its "Fill" child
            // becomes the ProgressBar field.
            var enemyFill = Img(enemyBar.gameObject, "Fill", 300, 20);

            var player = Obj("Player", gui);
            var playerTexts = new Text[8];
            string[] playerNames = { "Life", "Damage", "AttackSpeed", "Armor", "HitChance", "CritChance", "Name", "Level" };
            for (int i = 0; i < 8; i++) playerTexts[i] = Txt(player, playerNames[i]);
            var playerBar = Img(player, "LifeBar", 300, 20);
            var playerFill = Img(playerBar.gameObject, "Fill", 300, 20);

            var darkCover = Img(gui, "DarkCover");
            var matchOver = Img(gui, "MatchOver");
            var endImage = Img(gui, "EndImage");
            var winner = Obj("Winner", gui);
            // The won item: an Image with a Slot (and its "port"), shown after a won fight.
            var itemSlot = Obj("ItemSlot", gui);
            var item = Img(itemSlot, "Item");
            Img(item.gameObject, "port");
            SlotSprites(item.gameObject.AddComponent<Slot>());
            Hidden(itemSlot);
            // The one Back button calls fight.NavigatePanel, and PVPLogic receives the same
            // button, so a click after a PvP fight also runs the monster fight's NavigatePanel.
            var back = Hidden(Btn(gui, "Back", fight.NavigatePanel, "Back"));

            var empty = new Sprite("empty");
            // The clips are used by index: 0 is basic, 1 is block and 2 is bow, the same for both
            // scripts.
            var clips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };

            fight.darkCover = darkCover;
            fight.matchOverPopup = matchOver;
            // Index 0 of the match-over sprites is "won" and index 1 is "lost".
            fight.matchOverSprites = new[] { new Sprite("won"), new Sprite("lost") };
            fight.PVE_enemy_text = enemyTexts;
            fight.PVE_player_text = playerTexts;
            fight.enemyPortrait = enemyPortrait;
            fight.portraitBase = portraitBase;
            fight.unneededEnemyParts = faceParts;
            fight.locationBackground = backgrounds;
            fight.commonLocSprites = new[] { new Sprite("southForest"), new Sprite("glade"), new Sprite("magicalForest") };
            fight.dunLocSprites = new[] { new Sprite("ancientGraveyard") };
            fight.playerSplatter = playerSplatter;
            fight.enemySplatter = enemySplatter;
            fight.playerDamageSymbol = playerSymbol;
            fight.enemyDamageSymbol = enemySymbol;
            // Normal damage numbers use size 40 and special ones 60, and both scripts get the same
            // values.
            fight.normalDamageSize = 40;
            fight.specialDamageSize = 60;
            fight.fightTextPrefab = fightText;
            fight.fightBloodPrefab = blood;
            fight.bloodPosPlayer = bloodPlayer;
            fight.bloodPosEnemy = bloodEnemy;
            fight.playerDamageSpawn = playerDamage;
            fight.enemyDamageSpawn = enemyDamage;
            fight.emptySprite = empty;
            fight.splatterSprite = new Sprite("splatter");
            fight.damageSymbol = Sprites("damageSymbol", 4);
            fight.audioSource = audio;
            fight.basic = clips[0];
            fight.block = clips[1];
            fight.bow = clips[2];
            fight.playerProgressBar = playerFill;
            fight.enemyProgressBar = enemyFill;
            fight.playerDeltaProg = playerBar;
            fight.enemyDeltaProg = enemyBar;
            fight.showTheWinner = winner;
            fight.itemImage = item;
            fight.endImage = endImage;
            fight.itemSlot = itemSlot;
            fight.backButton = back;

            // PVPLogic reuses fight.matchOverSprites, fight.splatterSprite and fight.damageSymbol,
            // so this block must stay after those fields are set above.
            pvp.darkCover = darkCover;
            pvp.matchOverPopup = matchOver;
            pvp.matchOverSprites = fight.matchOverSprites;
            pvp.PVE_enemy_text = enemyTexts;
            pvp.PVE_player_text = playerTexts;
            pvp.enemyPortrait = enemyPortrait;
            pvp.locationBackground = backgrounds;
            pvp.playerSplatter = playerSplatter;
            pvp.enemySplatter = enemySplatter;
            pvp.playerDamageSymbol = playerSymbol;
            pvp.enemyDamageSymbol = enemySymbol;
            pvp.normalDamageSize = 40;
            pvp.specialDamageSize = 60;
            pvp.fightTextPrefab = fightText;
            pvp.fightBloodPrefab = blood;
            pvp.bloodPosPlayer = bloodPlayer;
            pvp.bloodPosEnemy = bloodEnemy;
            pvp.playerDamageSpawn = playerDamage;
            pvp.enemyDamageSpawn = enemyDamage;
            pvp.emptySprite = empty;
            pvp.splatterSprite = fight.splatterSprite;
            pvp.damageSymbol = fight.damageSymbol;
            pvp.audioSource = audio;
            pvp.basic = clips[0];
            pvp.block = clips[1];
            pvp.bow = clips[2];
            pvp.playerProgressBar = playerFill;
            pvp.enemyProgressBar = enemyFill;
            pvp.playerDeltaProg = playerBar;
            pvp.enemyDeltaProg = enemyBar;
            pvp.showTheWinner = winner;
            pvp.itemImage = item;
            pvp.endImage = endImage;
            pvp.itemSlot = itemSlot;
            pvp.backButton = back;
        }
    }
}
