/*
 * Runs an offline fight between the player and a randomly drawn area enemy, from paying the entry
 * cost to the win or loss screen. A start method checks resources, the timer and the player's
 * level. GenerateEnemy or GenerateDungeonEnemy then draws a template, copies it through
 * GetNewEnemy, rebuilds the player with SetPlayerData and starts two coroutines, PlayerTurn and
 * EnemyTurn, that attack on their own timers. Each attack goes through getAttackDamage, which asks
 * getHitPermissions and getChanceCounters whether it hits or crits, using static streak counters
 * that fightAdder advances afterwards. Update redraws texts and health bars while OverAllState is
 * set, MatchOver ends the fight, and NavigatePanel leaves the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Inventory;
using static MultiThreadingManager;
using UnityEngine;
using UnityEngine.UI;

namespace PvM.GenerateEnemy
{
    public class GenerateEnemyOnOfflinePvM : MonoBehaviour
    {
        /// <summary>
        /// Filled by AddAreas in a fixed order: 0 SouthForestEdge, 1 TheGlade, 2 TheMagicalForest,
        /// 3 Bolgranvillage, 4 AncientGraveyard, 5 TheGraveyardCript. The casts in GenerateEnemy
        /// and GenerateDungeonEnemy depend on exactly these indices, so a new area has to be added
        /// at the end or every cast shifted with it.
        /// </summary>
        [HideInInspector] public List<UnityEngine.Object> areasList = new List<UnityEngine.Object>();

        public Image darkCover;
        public Image matchOverPopup;
        /// <summary>
        /// MatchOver shows index 0 on a win and index 1 on a loss.
        /// </summary>
        public Sprite[] matchOverSprites = new Sprite[2];

        /// <summary>
        /// Slots written by updateText: 0 name, 1 max/current life, 2 normal/crit damage, 3 attack
        /// speed, 4 armor, 5 hit chance, 6 crit chance, 7 level.
        /// </summary>
        [Header("Text Fields")] public Text[] PVE_enemy_text = new Text[8];

        /// <summary>
        /// Slots written by updateText: 0 max/current life, 1 normal/crit damage, 2 attack speed, 3
        /// armor, 4 hit chance, 5 crit chance, 6 name, 7 level.
        /// </summary>
        public Text[] PVE_player_text = new Text[8];

        [Header("Enemy Graphics")] public GameObject enemyPortrait;

        public Image portraitBase;
        /// <summary>
        /// setPortraitParts sets each of these to emptySprite whenever GetNewEnemy builds an enemy.
        /// </summary>
        public Image[] unneededEnemyParts;

        /// <summary>
        /// Both images always receive the same sprite: an area sprite or emptySprite when a fight
        /// is generated, and emptySprite again in NavigatePanel.
        /// </summary>
        public Image[] locationBackground;
        /// <summary>
        /// GenerateEnemy indexes commonLocSprites by area 0 to 2, and GenerateDungeonEnemy uses
        /// dunLocSprites[0] for the Ancient Graveyard.
        /// </summary>
        public Sprite[] commonLocSprites;
        public Sprite[] dunLocSprites;

        public Image playerSplatter;

        public Image enemySplatter;

        public Image playerDamageSymbol;

        public Image enemyDamageSymbol;

        /// <summary>
        /// Font size for normal hits and "Block" popups; crit popups use specialDamageSize instead.
        /// </summary>
        public int normalDamageSize;

        public int specialDamageSize;

        /// <summary>
        /// Popup prefab whose FightText component receives text, size and motion values in
        /// getAttackDamage; it is parented under damage containers that are looked up by path.
        /// </summary>
        public GameObject fightTextPrefab;

        public GameObject fightBloodPrefab;

        public Transform bloodPosPlayer;

        public Transform bloodPosEnemy;

        public Transform enemyDamageSpawn;

        public Transform playerDamageSpawn;

        public Sprite emptySprite;

        public Sprite splatterSprite;
        /// <summary>
        /// getAttackDamage assigns only index 0 on a crit and index 3 on a block; a plain hit shows
        /// emptySprite.
        /// </summary>
        public Sprite[] damageSymbol = new Sprite[4];
        /// <summary>
        /// Used only by getAreaID to pick a common area.
        /// </summary>
        private System.Random rnd = new System.Random();

        /// <summary>
        /// Either "common" or "dungeon"; set when a fight is generated and passed to the item drop
        /// on a win.
        /// </summary>
        private string location;
        /// <summary>
        /// Display name of the common area, set in GenerateEnemy, passed to the drop in MatchOver
        /// and then cleared after a win.
        /// </summary>
        private static string locationName;

        /// <summary>
        /// Written by MatchOver; NavigatePanel chooses the tab to return to from it.
        /// </summary>
        public static bool lastWin;
        /// <summary>
        /// Name of the enemy of the last started fight; pickAgain rejects a draw with this name
        /// while the area has another suitable enemy.
        /// </summary>
        private static string lastEnemy = null;
        /// <summary>
        /// Per-attack outcome flags written by getHitPermissions and read by getAttackDamage, the
        /// turn coroutines and fightAdder. Being static, they are shared by every instance of this
        /// component.
        /// </summary>
        private static bool playerHit;
        private static bool enemyHit;
        private static bool playerCritHit;
        private static bool enemyCritHit;
        private static bool playerSpeedHit;
        private static bool enemySpeedHit;
        /// <summary>
        /// Damage of the latest hit after armor, random spread and floor; the turn coroutines
        /// subtract it only while the matching hit flag is set.
        /// </summary>
        private static float playerFinalHit;
        private static float enemyFinalHit;
        /// <summary>
        /// Gates Update: true from fight start until MatchOver, so texts and bars are redrawn only
        /// during a fight.
        /// </summary>
        private static bool OverAllState = false;
        /// <summary>
        /// Lets MatchOver run only once per fight, although both coroutines can notice the end.
        /// </summary>
        private static bool isMatchOver;

        /// <summary>
        /// Streak counters advanced by fightAdder: the hit counter counts consecutive hits, the
        /// crit counter counts hits since the last crit. setCountersToZero resets all six at match
        /// end.
        /// </summary>
        private static int playerHitCounter;
        private static int playerCritHitCounter;
        private static int playerSpeedHitCounter;

        private static int enemyHitCounter;
        private static int enemyCritHitCounter;
        private static int enemySpeedHitCounter;

        /// <summary>
        /// Thresholds derived from the current chances by getChanceCounters and compared with the
        /// counters in getHitPermissions.
        /// </summary>
        private static int playerHitCounterRule;
        private static int playerCritHitCounterRule;
        private static int playerSpeedHitCounterRule;

        private static int enemyHitCounterRule;
        private static int enemyCritHitCounterRule;
        private static int enemySpeedHitCounterRule;

        [Header("Audio")] public AudioSource audioSource;

        public AudioClip basic;

        public AudioClip block;

        public AudioClip bow;

        [Header("GUI")] public Image playerProgressBar;

        public Image enemyProgressBar;

        public Image playerDeltaProg;

        public Image enemyDeltaProg;

        public float PlayerMaxHealth;

        public float EnemyMaxHealth;

        public GameObject showTheWinner;

        public Image itemImage;

        public Image endImage;

        public GameObject itemSlot;

        public GameObject backButton;

        [Header("Attack Speed")] public float attackSpeed;

        /// <summary>
        /// Minimum player level per common area, checked by startCommonPvE against the area index
        /// it drew.
        /// </summary>
        [Header("Level Requirements")] [Header("Common")]
        public int southMinLevel;

        public int gladeMinLevel;
        public int magicalMinLevel;
        public int bolgranMinLevel;

        /// <summary>
        /// Minimum player levels for the dungeon areas, checked in startDungeonPvE.
        /// </summary>
        [Header("Dungeon")] public int ancientMinLevel;

        public int cryptMinLevel;

        /// <summary>
        /// Dungeon coins deducted by startDungeonPvE before the enemy is generated.
        /// </summary>
        [Header("DungeonCoin Requirements")] public int ancientCost;

        public int cryptCost;
        
        /// <summary>
        /// Replaced at runtime by a fresh copy from GetNewEnemy; the fight lowers this copy's
        /// enemyLife.
        /// </summary>
        [SerializeField] private global::Enemy enemy;

        /// <summary>
        /// Rebuilt from GameLogic character points by SetPlayerData at the start of each fight.
        /// </summary>
        [SerializeField] private Player player;

        /// <summary>
        /// Looks up each area object by its scene name and stores its area component.
        /// GameObject.Find returns null for a missing or inactive object, and the following
        /// GetComponent call then throws.
        /// </summary>
        private void AddAreas()
        {
            areasList.Add(GameObject.Find("SouthForestEdge").GetComponent<SouthForestEdge>());

            areasList.Add(GameObject.Find("TheGlade").GetComponent<TheGlade>());

            areasList.Add(GameObject.Find("MagicalForest").GetComponent<TheMagicalForest>());

            areasList.Add(GameObject.Find("Bolgranvillage").GetComponent<Bolgranvillage>());

            areasList.Add(GameObject.Find("AncientGraveyard").GetComponent<AncientGraveyard>());

            areasList.Add(GameObject.Find("TheGraveyardCrypt").GetComponent<TheGraveyardCript>());
        }

        /// <summary>
        /// Turns raw stats into clamped percentages. Player hit = pHitChance − enemyBlock + 75,
        /// clamped to 50..100; for example 10 − 20 + 75 = 65. Crit = (pCritHitChance −
        /// enemyCritBlockChance) × 1.5, clamped to 0..50; for example (20 − 8) × 1.5 = 18. The
        /// enemy values use the same formulas against the player's block stats.
        /// </summary>
        private void getChances()
        {
            player.playerHitChance = (player.pHitChance - enemy.enemyBlock) * 1.0f + 75;
            if (player.playerHitChance < 50)
            {
                player.playerHitChance = 50;
            }
            else if (player.playerHitChance > 100)
            {
                player.playerHitChance = 100;
            }

            // The enemy's hit chance is overwritten in place from its own value, so this must run
            // exactly once per freshly built enemy; SetPlayerData calls it right after the enemy
            // is set.
            enemy.enemyHitChance = (enemy.enemyHitChance - player.pBlockChance) * 1.0f + 75;
            if (enemy.enemyHitChance < 50)
            {
                enemy.enemyHitChance = 50;
            }
            else if (enemy.enemyHitChance > 100)
            {
                enemy.enemyHitChance = 100;
            }

            // Crit chance is capped at 50, which is the top band of the crit table in
            // getChanceCounters.
            player.playerCritHitChance = (player.pCritHitChance - enemy.enemyCritBlockChance) * 1.5f;
            if (player.playerCritHitChance < 0)
            {
                player.playerCritHitChance = 0;
            }
            else if (player.playerCritHitChance > 50)
            {
                player.playerCritHitChance = 50;
            }

            enemy.enemyCritHitChance = (enemy.enemyCritHitChance - player.pCritBlockChance) * 1.5f;
            if (enemy.enemyCritHitChance < 0)
            {
                enemy.enemyCritHitChance = 0;
            }
            else if (enemy.enemyCritHitChance > 50)
            {
                enemy.enemyCritHitChance = 50;
            }
        }

        /// <summary>
        /// Areas must be registered before any start method runs, because GenerateEnemy and
        /// GenerateDungeonEnemy index areasList directly.
        /// </summary>
        void Start()
        {
            AddAreas();
        }

        /// <summary>
        /// Maps each 5-point chance band to a streak threshold. A higher hit chance allows more
        /// hits in a row before a forced block: 50–55 gives 1, 70–75 gives 5, and exactly 100 gives
        /// 999. A higher crit chance gives a shorter wait: under 5 gives 10, 45–50 gives 1, and
        /// zero gives 10000. The bands cover the clamped ranges from getChances, so one branch sets
        /// each rule on every call.
        /// </summary>
        private void getChanceCounters()
        {
            if (player.playerHitChance >= 50.0f && player.playerHitChance < 55.0f)
            {
                playerHitCounterRule = 1 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerHitChance >= 55.0f && player.playerHitChance < 60.0f)
            {
                playerHitCounterRule = 2;
            }

            if (player.playerHitChance >= 60.0f && player.playerHitChance < 65.0f)
            {
                playerHitCounterRule = 3 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerHitChance >= 65.0f && player.playerHitChance < 70.0f)
            {
                playerHitCounterRule = 4 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerHitChance >= 70.0f && player.playerHitChance < 75.0f)
            {
                playerHitCounterRule = 5;
            }

            if (player.playerHitChance >= 75.0f && player.playerHitChance < 80.0f)
            {
                playerHitCounterRule = 6 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerHitChance >= 80.0f && player.playerHitChance < 85.0f)
            {
                playerHitCounterRule = 7;
            }

            if (player.playerHitChance >= 85.0f && player.playerHitChance < 90.0f)
            {
                playerHitCounterRule = 8 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerHitChance >= 90.0 && player.playerHitChance < 95.0f)
            {
                playerHitCounterRule = 9;
            }

            if (player.playerHitChance >= 95.0f && player.playerHitChance < 100.0f)
            {
                // For integers Range(-1, 1) returns -1 or 0, so this band allows 11 or 10 hits in
                // a row.
                playerHitCounterRule = 10 - UnityEngine.Random.Range(-1, 1);
            }

            // Exactly 100 comes from the clamp in getChances; 999 consecutive hits are far more
            // than a fight lasts.
            if (player.playerHitChance == 100)
            {
                playerHitCounterRule = 999;
            }

            // At zero crit chance the crit threshold is so high that the counter does not reach it
            // in a fight.
            if (player.playerCritHitChance <= 0)
            {
                playerCritHitCounterRule = 10000;
            }

            if (player.playerCritHitChance > 0 && player.playerCritHitChance < 5)
            {
                playerCritHitCounterRule = 10 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerCritHitChance >= 5 && player.playerCritHitChance < 10)
            {
                playerCritHitCounterRule = 9 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerCritHitChance >= 10 && player.playerCritHitChance < 15)
            {
                playerCritHitCounterRule = 8 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerCritHitChance >= 15 && player.playerCritHitChance < 20)
            {
                playerCritHitCounterRule = 7 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerCritHitChance >= 20 && player.playerCritHitChance < 25)
            {
                playerCritHitCounterRule = 6 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerCritHitChance >= 25 && player.playerCritHitChance < 30)
            {
                playerCritHitCounterRule = 5 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerCritHitChance >= 30 && player.playerCritHitChance < 35)
            {
                playerCritHitCounterRule = 4 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerCritHitChance >= 35 && player.playerCritHitChance < 40)
            {
                playerCritHitCounterRule = 3 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerCritHitChance >= 40 && player.playerCritHitChance < 45)
            {
                playerCritHitCounterRule = 2 - UnityEngine.Random.Range(0, 1);
            }

            if (player.playerCritHitChance >= 45 && player.playerCritHitChance <= 50)
            {
                playerCritHitCounterRule = 1 - UnityEngine.Random.Range(0, 1);
            }

            // The enemy rules use the same band tables as the player, read from the enemy's
            // clamped chances.
            if (enemy.enemyHitChance >= 50.0f && enemy.enemyHitChance < 55.0f)
            {
                enemyHitCounterRule = 1 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyHitChance >= 55.0f && enemy.enemyHitChance < 60.0f)
            {
                enemyHitCounterRule = 2;
            }

            if (enemy.enemyHitChance >= 60.0f && enemy.enemyHitChance < 65.0f)
            {
                enemyHitCounterRule = 3 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyHitChance >= 65.0f && enemy.enemyHitChance < 70.0f)
            {
                enemyHitCounterRule = 4 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyHitChance >= 70.0f && enemy.enemyHitChance < 75.0f)
            {
                enemyHitCounterRule = 5;
            }

            if (enemy.enemyHitChance >= 75.0f && enemy.enemyHitChance < 80.0f)
            {
                enemyHitCounterRule = 6 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyHitChance >= 80.0f && enemy.enemyHitChance < 85.0f)
            {
                enemyHitCounterRule = 7;
            }

            if (enemy.enemyHitChance >= 85.0f && enemy.enemyHitChance < 90.0f)
            {
                enemyHitCounterRule = 8 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyHitChance >= 90.0 && enemy.enemyHitChance < 95.0f)
            {
                enemyHitCounterRule = 9;
            }

            if (enemy.enemyHitChance >= 95.0f && enemy.enemyHitChance < 100.0f)
            {
                enemyHitCounterRule = 10 - UnityEngine.Random.Range(-1, 1);
            }

            if (enemy.enemyHitChance == 100)
            {
                enemyHitCounterRule = 999;
            }

            // A zero enemy crit chance pushes its crit threshold out of reach in the same way.
            if (enemy.enemyCritHitChance <= 0)
            {
                enemyCritHitCounterRule = 10000;
            }

            if (enemy.enemyCritHitChance > 0 && enemy.enemyCritHitChance < 5)
            {
                enemyCritHitCounterRule = 10 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyCritHitChance >= 5 && enemy.enemyCritHitChance < 10)
            {
                enemyCritHitCounterRule = 9 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyCritHitChance >= 10 && enemy.enemyCritHitChance < 15)
            {
                enemyCritHitCounterRule = 8 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyCritHitChance >= 15 && enemy.enemyCritHitChance < 20)
            {
                enemyCritHitCounterRule = 7 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyCritHitChance >= 20 && enemy.enemyCritHitChance < 25)
            {
                enemyCritHitCounterRule = 6 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyCritHitChance >= 25 && enemy.enemyCritHitChance < 30)
            {
                enemyCritHitCounterRule = 5 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyCritHitChance >= 30 && enemy.enemyCritHitChance < 35)
            {
                enemyCritHitCounterRule = 4 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyCritHitChance >= 35 && enemy.enemyCritHitChance < 40)
            {
                enemyCritHitCounterRule = 3 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyCritHitChance >= 40 && enemy.enemyCritHitChance < 45)
            {
                enemyCritHitCounterRule = 2 - UnityEngine.Random.Range(0, 1);
            }

            if (enemy.enemyCritHitChance >= 45 && enemy.enemyCritHitChance <= 50)
            {
                enemyCritHitCounterRule = 1 - UnityEngine.Random.Range(0, 1);
            }
        }

        /// <summary>
        /// Decides hit and crit for the next attack of one side. The rules are recomputed first; a
        /// hit is allowed while the consecutive-hit counter is below its rule, and a crit is forced
        /// once the crit counter reaches its rule. Example with hit rule 5: counters 0 through 4
        /// hit, the sixth attack sees 5 and is blocked, and fightAdder then resets the counter to
        /// 0.
        /// </summary>
        private void getHitPermissions(string type)
        {
            getChanceCounters();
            switch (type)
            {
                case ("player"):
                    if (playerHitCounter < playerHitCounterRule)
                    {
                        playerHit = true;
                    }

                    else if (playerHitCounter >= playerHitCounterRule)
                    {
                        playerHit = false;
                    }

                    // Example with crit rule 6: the crit counter rises by one per hit, so after
                    // six plain hits it reads 6 and the seventh attack is flagged as a crit.
                    if (playerCritHitCounter < playerCritHitCounterRule)
                    {
                        playerCritHit = false;
                    }
                    else if (playerCritHitCounter >= playerCritHitCounterRule)
                    {
                        playerCritHit = true;
                    }

                    break;

                case ("enemy"):
                    if (enemyHitCounter < enemyHitCounterRule)
                    {
                        enemyHit = true;
                    }

                    else if (enemyHitCounter >= enemyHitCounterRule)
                    {
                        enemyHit = false;
                    }

                    if (enemyCritHitCounter < enemyCritHitCounterRule)
                    {
                        enemyCritHit = false;
                    }
                    else if (enemyCritHitCounter >= enemyCritHitCounterRule)
                    {
                        enemyCritHit = true;
                    }

                    break;
            }
        }

        /// <summary>
        /// Works out one attack for "player" or "enemy". It stores the damage in playerFinalHit or
        /// enemyFinalHit and shows a popup, a sound and blood. It does not subtract life; the turn
        /// coroutines do that after it returns.
        /// </summary>
        private void getAttackDamage(string type)
        {
            getHitPermissions(type);
            switch (type)
            {
                case ("player"):
                    if (playerHit)
                    {
                        // Base damage = damage − armor ± up to 10% of damage, with a floor of 10%
                        // of damage. For example pDamage 40, armor 15 and a roll of +2 give 27;
                        // with armor 60 the result would be −18 and is raised to 4.
                        playerFinalHit = player.pDamage - enemy.enemyArmor +
                                         UnityEngine.Random.Range(-player.pDamage * 0.1f, player.pDamage * 0.1f);
                        if (playerFinalHit < player.pDamage * 0.1f)
                        {
                            playerFinalHit = player.pDamage * 0.1f;
                        }

                        audioSource.PlayOneShot(basic);
                        // The popup is parented under the enemy icon's damage container, which is
                        // found by scene path on every hit.
                        GameObject go = Instantiate(fightTextPrefab, playerDamageSpawn.transform.position,
                            Quaternion.identity,
                            GameObject.Find("OfflinePvM_GUI/Obj/iconEnemy/PlayerDamage").transform);
                        go.GetComponent<FightText>().pullForce = 45000.0f;
                        go.GetComponent<FightText>().alphaDrainSpeed = 0.06f;
                        go.GetComponent<FightText>().text.text = "-" + playerFinalHit.ToString("0");
                        go.GetComponent<FightText>().text.fontSize = normalDamageSize;
                        Instantiate(fightBloodPrefab, bloodPosEnemy.position, Quaternion.identity,
                            bloodPosEnemy);
                        playerDamageSymbol.sprite = emptySprite;
                        // A crit first shows the normal popup and blood, then recomputes damage
                        // with the crit bonus and armor weighted 1.5×, destroys the normal popup
                        // and spawns a larger one with a second blood effect. For example pDamage
                        // 40, critBonus 20, armor 14 and a roll of 0 give 40 + 20 − 21 = 39, shown
                        // as "-39".
                        if (playerCritHit)
                        {
                            playerFinalHit = player.pDamage + player.pCritBonus - enemy.enemyArmor * 1.5f +
                                             UnityEngine.Random.Range(-player.pDamage * 0.1f, player.pDamage * 0.1f);
                            if (playerFinalHit < player.pDamage * 0.1f)
                            {
                                playerFinalHit = player.pDamage * 0.1f;
                            }

                            Destroy(go);
                            GameObject critGo = Instantiate(fightTextPrefab, playerDamageSpawn.transform.position,
                                Quaternion.identity,
                                GameObject.Find("OfflinePvM_GUI/Obj/iconEnemy/PlayerDamage").transform);
                            critGo.GetComponent<FightText>().text.text = "-" + playerFinalHit.ToString("0");
                            critGo.GetComponent<FightText>().text.fontSize = specialDamageSize;
                            Instantiate(fightBloodPrefab, bloodPosEnemy.position,
                                Quaternion.identity,
                                bloodPosEnemy);
                            playerDamageSymbol.sprite = damageSymbol[0];
                        }
                    }

                    else
                    {
                        // On a block no new damage is computed; a "Block" popup and
                        // damageSymbol[3] are shown. playerFinalHit keeps its old value, but
                        // PlayerTurn ignores it because playerHit is false.
                        audioSource.PlayOneShot(block);
                        GameObject go = Instantiate(fightTextPrefab, playerDamageSpawn.transform.position,
                            Quaternion.identity,
                            GameObject.Find("OfflinePvM_GUI/Obj/iconEnemy/PlayerDamage").transform);
                        go.GetComponent<FightText>().pullForce = 45000.0f;
                        go.GetComponent<FightText>().alphaDrainSpeed = 0.06f;
                        go.GetComponent<FightText>().text.text = "Block";
                        go.GetComponent<FightText>().text.fontSize = normalDamageSize;
                        playerDamageSymbol.sprite = damageSymbol[3];
                    }

                    break;

                // Mirrors the player case with enemy stats against player armor; popups go under
                // the player icon's container with a smaller pull force.
                case ("enemy"):
                    if (enemyHit)
                    {
                        enemyFinalHit = enemy.enemyDamage - player.pArmor +
                                        UnityEngine.Random.Range(-enemy.enemyDamage * 0.1f, enemy.enemyDamage * 0.1f);
                        if (enemyFinalHit < enemy.enemyDamage * 0.1f)
                        {
                            enemyFinalHit = enemy.enemyDamage * 0.1f;
                        }

                        audioSource.PlayOneShot(basic);
                        GameObject go = Instantiate(fightTextPrefab, enemyDamageSpawn.transform.position,
                            Quaternion.identity,
                            GameObject.Find("OfflinePvM_GUI/Obj/iconPlayer/EnemyDamage").transform);
                        go.GetComponent<FightText>().pullForce = 25000.0f;
                        go.GetComponent<FightText>().alphaDrainSpeed = 0.06f;
                        go.GetComponent<FightText>().text.text = "-" + enemyFinalHit.ToString("0");
                        go.GetComponent<FightText>().text.fontSize = normalDamageSize;
                        Instantiate(fightBloodPrefab, bloodPosPlayer.position, Quaternion.identity,
                            bloodPosPlayer);
                        enemyDamageSymbol.sprite = emptySprite;
                        if (enemyCritHit)
                        {
                            // Crit damage for the enemy: for example enemyDamage 30, critBonus 10,
                            // pArmor 8 and a roll of 0 give 30 + 10 − 12 = 28.
                            enemyFinalHit = enemy.enemyDamage + enemy.enemyCritBonus - player.pArmor * 1.5f +
                                            UnityEngine.Random.Range(-enemy.enemyDamage * 0.1f, enemy.enemyDamage * 0.1f);
                            if (enemyFinalHit < enemy.enemyDamage * 0.1f)
                            {
                                enemyFinalHit = enemy.enemyDamage * 0.1f;
                            }

                            Destroy(go);
                            GameObject critGo = Instantiate(fightTextPrefab, enemyDamageSpawn.transform.position,
                                Quaternion.identity,
                                GameObject.Find("OfflinePvM_GUI/Obj/iconPlayer/EnemyDamage").transform);
                            critGo.GetComponent<FightText>().text.text = "-" + enemyFinalHit.ToString("0");
                            critGo.GetComponent<FightText>().text.fontSize = specialDamageSize;
                            Instantiate(fightBloodPrefab, bloodPosPlayer.position,
                                Quaternion.identity,
                                bloodPosPlayer);
                            enemyDamageSymbol.sprite = damageSymbol[0];
                        }
                    }

                    else
                    {
                        // Enemy block: only the popup, sound and damageSymbol[3]; EnemyTurn skips
                        // the subtraction because enemyHit is false.
                        audioSource.PlayOneShot(block);
                        GameObject go = Instantiate(fightTextPrefab, enemyDamageSpawn.transform.position,
                            Quaternion.identity,
                            GameObject.Find("OfflinePvM_GUI/Obj/iconPlayer/EnemyDamage").transform);
                        go.GetComponent<FightText>().pullForce = 25000.0f;
                        go.GetComponent<FightText>().alphaDrainSpeed = 0.06f;
                        go.GetComponent<FightText>().text.text = "Block";
                        go.GetComponent<FightText>().text.fontSize = normalDamageSize;
                        enemyDamageSymbol.sprite = damageSymbol[3];
                    }

                    break;
            }
        }

        /// <summary>
        /// Updates the streaks after an attack. A hit adds one to the hit, crit and speed counters,
        /// while a block resets only the hit counter, so the crit count carries across blocks. A
        /// crit or speed flag then resets its own counter, so after a crit hit the crit counter
        /// ends at 0, not 1.
        /// </summary>
        private void fightAdder(string type)
        {
            switch (type)
            {
                case "player":
                    if (playerHit)
                    {
                        playerHitCounter++;
                        playerCritHitCounter++;
                        playerSpeedHitCounter++;
                    }
                    else
                    {
                        playerHitCounter = 0;
                    }

                    if (playerCritHit)
                    {
                        playerCritHitCounter = 0;
                    }

                    if (playerSpeedHit)
                    {
                        playerSpeedHitCounter = 0;
                    }

                    break;

                case "enemy":
                    if (enemyHit)
                    {
                        enemyHitCounter++;
                        enemyCritHitCounter++;
                        enemySpeedHitCounter++;
                    }
                    else
                    {
                        enemyHitCounter = 0;
                    }

                    if (enemyCritHit)
                    {
                        enemyCritHitCounter = 0;
                    }

                    if (enemySpeedHit)
                    {
                        enemySpeedHitCounter = 0;
                    }

                    break;
            }
        }

        /// <summary>
        /// Called at match end; the counters are static, so without this a new fight would inherit
        /// the previous fight's streaks.
        /// </summary>
        private void setCountersToZero()
        {
            playerHitCounter = 0;
            playerCritHitCounter = 0;
            playerSpeedHitCounter = 0;

            enemyHitCounter = 0;
            enemyCritHitCounter = 0;
            enemySpeedHitCounter = 0;
        }

        /// <summary>
        /// Runs every frame during a fight. Life is shown as max first and current second, for
        /// example "120/87", and damage as normal/crit, for example "40/60" for pDamage 40 and
        /// pCritBonus 20.
        /// </summary>
        private void updateText()
        {
            PVE_enemy_text[0].text = enemy.enemyName + "";

            PVE_enemy_text[1].text = EnemyMaxHealth.ToString("0") + "/" + enemy.enemyLife.ToString("0");

            PVE_enemy_text[2].text = enemy.enemyDamage.ToString("0") + "/" +
                                     (enemy.enemyDamage + enemy.enemyCritBonus).ToString("0");

            PVE_enemy_text[3].text = enemy.enemyAttackSpeed.ToString("0.00") + "s";

            PVE_enemy_text[4].text = enemy.enemyArmor.ToString("0");

            PVE_enemy_text[5].text = enemy.enemyHitChance.ToString("0.0") + "%";

            PVE_enemy_text[6].text = enemy.enemyCritHitChance.ToString("0.0") + "%";

            PVE_enemy_text[7].text = enemy.enemyLevel + "";

            PVE_player_text[0].text = PlayerMaxHealth.ToString("0") + "/" + player.pLife.ToString("0");

            PVE_player_text[1].text = player.pDamage.ToString("0") + "/" +
                                      (player.pDamage + player.pCritBonus).ToString("0");

            PVE_player_text[2].text = player.pAttackSpeed.ToString("0.00") + "s";

            PVE_player_text[3].text = player.pArmor.ToString("0");

            PVE_player_text[4].text = player.playerHitChance.ToString("0.0") + "%";

            PVE_player_text[5].text = player.playerCritHitChance.ToString("0.0") + "%";

            PVE_player_text[6].text = player.pName + "";

            PVE_player_text[7].text = player.pLevel + "";

            portraitBase.sprite = enemy.enemyIcon;
        }

        /// <summary>
        /// updateText and GUI read player and enemy, which are set up for the current fight only
        /// once OverAllState has been raised.
        /// </summary>
        private void Update()
        {
            if (OverAllState)
            {
                updateText();
                GUI();
            }
        }

        /// <summary>
        /// For "common", rnd.Next(0, 3) returns 0, 1 or 2 because the upper bound is exclusive. Any
        /// other string returns 0.
        /// </summary>
        private int getAreaID(string type)
        {
            int areaID = -1;
            switch (type)
            {
                case "common":
                    areaID = rnd.Next(0, 3);
                    Debug.Log("AreaID: " + areaID);
                    return areaID;
            }

            return 0;
        }

        /// <summary>
        /// Entry point for a common fight in a random area. Entry needs at least one action point,
        /// a common timer of exactly 0 and the area's minimum level. A premium action point is
        /// spent when one is available, otherwise a normal one. Afterwards lastEnemy records the
        /// new enemy so the next draw avoids it.
        /// </summary>
        public void startCommonPvE()
        {
            int areaID = getAreaID("common");
            darkCover.enabled = false;
            enemyDamageSymbol.sprite = emptySprite;
            playerDamageSymbol.sprite = emptySprite;
            AdLogic.checkFreeAPCanvas();
            switch (areaID)
            {
                case 0:
                    Debug.Log("PvETimer.comTimer: " + Timers.comTimer);
                    // The timer must be exactly 0. NavigatePanel sets it to -1 after a fight, so
                    // no new fight starts until the timer is back at 0.
                    if (GameLogic.spendables["ap"] >= 1 && Timers.comTimer == 0 &&
                        GameLogic.playerBase["Level"] >= southMinLevel)
                    {
                        bool GenerateOk = false;
                        if (GameLogic.spendables["premAp"] >= 1)
                        {
                            // The amount is sent as the string "-1".
                            DataClass.sendData("PremiumActionPoint", -1 + "");
                            GenerateOk = true;
                        }
                        else if (GameLogic.spendables["premAp"] < 1)
                        {
                            DataClass.sendData("ActionPoint", -1 + "");
                            GenerateOk = true;
                        }
                        else
                        {
                            GenerateOk = false;
                        }

                        if (GenerateOk)
                        {
                            GenerateEnemy(areaID);
                            // enemy holds the accepted draw by now: each rejected draw was
                            // overwritten by the recursive GenerateEnemy call before it returned.
                            lastEnemy = enemy.enemyName;
                        }
                    }

                    break;
                case 1:
                    if (GameLogic.spendables["ap"] >= 1 && Timers.comTimer == 0 &&
                        GameLogic.playerBase["Level"] >= gladeMinLevel)
                    {
                        bool GenerateOk = false;
                        if (GameLogic.spendables["premAp"] >= 1)
                        {
                            DataClass.sendData("PremiumActionPoint", -1 + "");
                            GenerateOk = true;
                        }
                        else if (GameLogic.spendables["premAp"] < 1)
                        {
                            DataClass.sendData("ActionPoint", -1 + "");
                            GenerateOk = true;
                        }
                        else
                        {
                            GenerateOk = false;
                        }

                        if (GenerateOk)
                        {
                            GenerateEnemy(areaID);
                            lastEnemy = enemy.enemyName;
                        }
                    }

                    break;

                case 2:
                    if (GameLogic.spendables["ap"] >= 1 && Timers.comTimer == 0 &&
                        GameLogic.playerBase["Level"] >= magicalMinLevel)
                    {
                        bool GenerateOk = false;
                        if (GameLogic.spendables["premAp"] >= 1)
                        {
                            DataClass.sendData("PremiumActionPoint", -1 + "");
                            GenerateOk = true;
                        }
                        else if (GameLogic.spendables["premAp"] < 1)
                        {
                            DataClass.sendData("ActionPoint", -1 + "");
                            GenerateOk = true;
                        }
                        else
                        {
                            GenerateOk = false;
                        }

                        if (GenerateOk)
                        {
                            GenerateEnemy(areaID);
                            lastEnemy = enemy.enemyName;
                        }
                    }

                    break;

                case 3:
                    if (GameLogic.spendables["ap"] >= 1 && Timers.comTimer == 0 &&
                        GameLogic.playerBase["Level"] >= bolgranMinLevel)
                    {
                        bool GenerateOk = false;
                        if (GameLogic.spendables["premAp"] >= 1)
                        {
                            DataClass.sendData("PremiumActionPoint", -1 + "");
                            GenerateOk = true;
                        }
                        else if (GameLogic.spendables["premAp"] < 1)
                        {
                            DataClass.sendData("ActionPoint", -1 + "");
                            GenerateOk = true;
                        }
                        else
                        {
                            GenerateOk = false;
                        }

                        if (GenerateOk)
                        {
                            GenerateEnemy(areaID);
                            lastEnemy = enemy.enemyName;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Dungeon fights cost ancientCost or cryptCost dungeon coins and need the dungeon timer at
        /// 0. The crypt checks cryptMinLevel, the others ancientMinLevel. getAreaID returns 0 for
        /// "dungeon", so only case 0 runs.
        /// </summary>
        public void startDungeonPvE()
        {
            int areaID = getAreaID("dungeon");
            darkCover.enabled = false;
            enemyDamageSymbol.sprite = emptySprite;
            playerDamageSymbol.sprite = emptySprite;
            switch (areaID)
            {
                case 0:
                    if (GameLogic.spendables["dc"] >= ancientCost && Timers.dunTimer == 0 &&
                        GameLogic.playerBase["Level"] >= ancientMinLevel)
                    {
                        // The cost is sent as a negative string, for example "-3" when ancientCost
                        // is 3, before the enemy is generated.
                        DataClass.sendData("DungeonCoin", "-" + ancientCost);
                        GenerateDungeonEnemy(areaID);
                        lastEnemy = enemy.enemyName;
                    }

                    break;
                case 1:
                    if (GameLogic.spendables["dc"] >= cryptCost && Timers.dunTimer == 0 &&
                        GameLogic.playerBase["Level"] >= cryptMinLevel)
                    {
                        DataClass.sendData("DungeonCoin", "-" + cryptCost);
                        GenerateDungeonEnemy(areaID);
                        lastEnemy = enemy.enemyName;
                    }

                    break;

                case 2:
                    if (GameLogic.spendables["dc"] >= cryptCost && Timers.dunTimer == 0 &&
                        GameLogic.playerBase["Level"] >= ancientMinLevel)
                    {
                        DataClass.sendData("DungeonCoin", "-" + cryptCost);
                        GenerateDungeonEnemy(areaID);
                        lastEnemy = enemy.enemyName;
                    }

                    break;

                case 3:
                    if (GameLogic.spendables["dc"] >= cryptCost && Timers.dunTimer == 0 &&
                        GameLogic.playerBase["Level"] >= ancientMinLevel)
                    {
                        DataClass.sendData("DungeonCoin", "-" + cryptCost);
                        GenerateDungeonEnemy(areaID);
                        lastEnemy = enemy.enemyName;
                    }

                    break;
            }
        }


        /// <summary>
        /// "common" resets the common timer and "dungeon" the dungeon timer; any other string does
        /// nothing.
        /// </summary>
        private void sendTimerRefresh(string location)
        {
            switch (location)
            {
                case "common":
                    TimerThread.resetComTimer();
                    break;
                case "dungeon":
                    TimerThread.resetDunTimer();
                    break;
            }
        }

        /// <summary>
        /// Draws enemies at random until it finds one no more than one level above the player that
        /// is not the previous enemy, as far as the area has one (see pickAgain). It recurses on
        /// every reject, and an empty enemy list throws on the index.
        /// </summary>
        public void GenerateDungeonEnemy(int areaID)
        {
            // Only the call whose own draw is accepted sets nextStep, so the fight setup below
            // runs once even after several recursive redraws.
            bool nextStep = false;
            switch (areaID)
            {
                case 0:
                    // Index 4 is the AncientGraveyard entry that AddAreas registers fifth.
                    AncientGraveyard ag = (AncientGraveyard) areasList[4];
                    int enemyID0 = UnityEngine.Random.Range(0, ag.enemies.Count);
                    enemy = GetNewEnemy(ag.enemies[enemyID0]);
                    // The dungeon background is set on both location images; the crypt case clears
                    // them instead.
                    locationBackground[0].sprite = dunLocSprites[0];
                    locationBackground[1].sprite = dunLocSprites[0];
                    if (pickAgain(ag.enemies, ag.enemies[enemyID0]))
                    {
                        GenerateDungeonEnemy(areaID);
                    }
                    else
                    {
                        nextStep = true;
                    }

                    break;

                case 1:
                    TheGraveyardCript tcg = (TheGraveyardCript) areasList[5];
                    int enemyID1 = UnityEngine.Random.Range(0, tcg.enemies.Count);
                    enemy = GetNewEnemy(tcg.enemies[enemyID1]);
                    locationBackground[0].sprite = emptySprite;
                    locationBackground[1].sprite = emptySprite;
                    if (pickAgain(tcg.enemies, tcg.enemies[enemyID1]))
                    {
                        GenerateDungeonEnemy(areaID);
                    }
                    else
                    {
                        nextStep = true;
                    }

                    break;
                case 2:
                    TheMagicalForest tmf = (TheMagicalForest) areasList[2];
                    int enemyID2 = UnityEngine.Random.Range(0, tmf.enemies.Count);
                    enemy = GetNewEnemy(tmf.enemies[enemyID2]);
                    locationBackground[0].sprite = emptySprite;
                    locationBackground[1].sprite = emptySprite;
                    if (pickAgain(tmf.enemies, tmf.enemies[enemyID2]))
                    {
                        GenerateEnemy(areaID);
                    }
                    else
                    {
                        nextStep = true;
                    }

                    break;
                case 3:
                    Bolgranvillage bv = (Bolgranvillage) areasList[3];
                    int enemyID3 = UnityEngine.Random.Range(0, bv.enemies.Count);
                    enemy = GetNewEnemy(bv.enemies[enemyID3]);
                    locationBackground[0].sprite = emptySprite;
                    locationBackground[1].sprite = emptySprite;
                    if (pickAgain(bv.enemies, bv.enemies[enemyID3]))
                    {
                        GenerateEnemy(areaID);
                    }
                    else
                    {
                        nextStep = true;
                    }

                    break;
                default:
                    break;
            }

            // Order matters: SetPlayerData needs the enemy already set, because getChances reads
            // both sides and rewrites the enemy's chances. The max healths are captured only after
            // both are built, so the bars start full.
            if (nextStep)
            {
                AdManager.fightCounter++;
                sendTimerRefresh("dungeon");
                location = "dungeon";
                SetPlayerData();
                Debug.Log("Player Hit Chance: " + player.playerHitChance.ToString() + "%");
                Debug.Log("Enemy Hit Chance: " + enemy.enemyHitChance.ToString() + "%");
                Debug.Log("Player Critical Hit Chance: " + player.playerCritHitChance.ToString() + "%");
                Debug.Log("Enemy Critical Hit Chance: " + enemy.enemyCritHitChance.ToString() + "%");
                Debug.Log("Player Speed Chance: " + player.playerSpeedChance.ToString() + "%");
                Debug.Log("Enemy Speed Chance: " + enemy.enemySpeedChance.ToString() + "%");


                PlayerMaxHealth = player.pLife;
                EnemyMaxHealth = enemy.enemyLife;

                // Raises the fight canvas to sorting order 52 so it draws above the other
                // canvases; NavigatePanel puts it back to 0.
                GameObject.Find("OfflinePvM_GUI").GetComponent<Canvas>().sortingOrder = 52;

                isMatchOver = false;
                OverAllState = true;

                endImage.enabled = false;
                itemImage.enabled = false;
                backButton.SetActive(false);
                itemSlot.SetActive(false);
                // Both coroutines start in the same frame, but each waits its own attack speed
                // before the first strike.
                StartCoroutine(PlayerTurn());
                StartCoroutine(EnemyTurn());
            }
        }

        /// <summary>
        /// Common-area version of the draw. It picks a template, copies it with GetNewEnemy, sets
        /// the area's backgrounds and locationName, and draws again recursively while pickAgain
        /// rejects the draw. Only the call that accepts its draw sets nextStep, so after a chain of
        /// rejects the fight is started exactly once, by the innermost call.
        /// </summary>
        public void GenerateEnemy(int areaID)
        {
            bool nextStep = false;
            Debug.Log("Generate Enemy ID: " + areaID);
            switch (areaID)
            {
                case 0:
                    SouthForestEdge sfe = (SouthForestEdge) areasList[0];

                    // The integer Random.Range excludes its upper bound, giving 0..Count−1; an
                    // empty enemy list makes the index below throw.
                    int enemyID0 = UnityEngine.Random.Range(0, sfe.enemies.Count);

                    if (sfe == null)
                    {
                        Debug.Log("SOUTH IS NULL!");
                    }

                    if (sfe.enemies[enemyID0].enemyType == null)
                    {
                        Debug.Log("most se raktalxdüres a type");
                    }


                    enemy = GetNewEnemy(sfe.enemies[enemyID0]);
                    locationBackground[0].sprite = commonLocSprites[0];
                    locationBackground[1].sprite = commonLocSprites[0];
                    // locationName is what the item drop receives when this fight is won.
                    locationName = "South Forest";
                    if (pickAgain(sfe.enemies, sfe.enemies[enemyID0]))
                    {
                        GenerateEnemy(areaID);
                    }
                    else
                    {
                        nextStep = true;
                    }

                    break;

                case 1:
                    TheGlade tg = (TheGlade) areasList[1];
                    int enemyID1 = UnityEngine.Random.Range(0, tg.enemies.Count);
                    enemy = GetNewEnemy(tg.enemies[enemyID1]);
                    locationBackground[0].sprite = commonLocSprites[1];
                    locationBackground[1].sprite = commonLocSprites[1];
                    locationName = "The Glade";
                    if (pickAgain(tg.enemies, tg.enemies[enemyID1]))
                    {
                        GenerateEnemy(areaID);
                    }
                    else
                    {
                        nextStep = true;
                    }

                    break;

                case 2:
                    TheMagicalForest tmf = (TheMagicalForest) areasList[2];
                    int enemyID2 = UnityEngine.Random.Range(0, tmf.enemies.Count);
                    enemy = GetNewEnemy(tmf.enemies[enemyID2]);
                    locationBackground[0].sprite = commonLocSprites[2];
                    locationBackground[1].sprite = commonLocSprites[2];
                    locationName = "Magical Forest";
                    if (pickAgain(tmf.enemies, tmf.enemies[enemyID2]))
                    {
                        GenerateEnemy(areaID);
                    }
                    else
                    {
                        nextStep = true;
                    }

                    break;

                case 3:
                    Bolgranvillage bv = (Bolgranvillage) areasList[3];
                    int enemyID3 = UnityEngine.Random.Range(0, bv.enemies.Count);
                    enemy = GetNewEnemy(bv.enemies[enemyID3]);
                    locationBackground[0].sprite = emptySprite;
                    locationBackground[1].sprite = emptySprite;
                    locationName = "Bolgran Village";

                    if (pickAgain(bv.enemies, bv.enemies[enemyID3]))
                    {
                        GenerateEnemy(areaID);
                    }
                    else
                    {
                        nextStep = true;
                    }

                    break;
                default:
                    break;
            }

            if (nextStep)
            {
                // Counts started fights; NavigatePanel shows an ad once this reaches 5 and then
                // resets it.
                AdManager.fightCounter++;
                sendTimerRefresh("common");
                location = "common";
                SetPlayerData();
                Debug.Log("Player Hit Chance: " + player.playerHitChance.ToString() + "%");
                Debug.Log("Enemy Hit Chance: " + enemy.enemyHitChance.ToString() + "%");
                Debug.Log("Player Critical Hit Chance: " + player.playerCritHitChance.ToString() + "%");
                Debug.Log("Enemy Critical Hit Chance: " + enemy.enemyCritHitChance.ToString() + "%");
                Debug.Log("Player Speed Chance: " + player.playerSpeedChance.ToString() + "%");
                Debug.Log("Enemy Speed Chance: " + enemy.enemySpeedChance.ToString() + "%");

                // Taken after SetPlayerData and GetNewEnemy, so GUI and updateText scale from full
                // health.
                PlayerMaxHealth = player.pLife;
                EnemyMaxHealth = enemy.enemyLife;

                GameObject.Find("OfflinePvM_GUI").GetComponent<Canvas>().sortingOrder = 52;

                // isMatchOver is cleared before OverAllState is raised and the coroutines start,
                // so the new fight can end through MatchOver again.
                isMatchOver = false;
                OverAllState = true;

                endImage.enabled = false;
                itemImage.enabled = false;
                backButton.SetActive(false);
                itemSlot.SetActive(false);
                StartCoroutine(PlayerTurn());
                StartCoroutine(EnemyTurn());
            }
        }

        /// <summary>
        /// Disables the Portrait component and blanks the unneeded parts, so the enemy is drawn
        /// only through portraitBase, which updateText sets to enemyIcon.
        /// </summary>
        private void setPortraitParts()
        {
            enemyPortrait.GetComponent<Portrait>().enabled = false;
            for (int i = 0; i < unneededEnemyParts.Length; i++)
            {
                unneededEnemyParts[i].sprite = emptySprite;
            }
        }

        /// <summary>
        /// Whether the drawn template is rejected: more than one level above the player while the
        /// area has one that is not, or the previous enemy while the area has another that fits.
        /// An area with nothing better takes the draw, so the draw never repeats without end.
        /// </summary>
        private bool pickAgain(List<global::Enemy> enemies, global::Enemy drawn)
        {
            // The level is read once; both tests accept enemies up to one level above the player,
            // so level 7 accepts an enemyLevel of 8 or lower.
            int level = GameLogic.playerBase["Level"];
            return level + 1 < drawn.enemyLevel && enemies.Exists(e => level + 1 >= e.enemyLevel) ||
                lastEnemy == drawn.enemyName && enemies.Exists(e => level + 1 >= e.enemyLevel && lastEnemy != e.enemyName);
        }

        /// <summary>
        /// Builds a new Enemy from the template's fields with the player's current level, so damage
        /// in the fight lands on this copy and not on the area's list entry. isBoss is true only
        /// when the type is exactly "BossEnemy", and MatchOver passes it to the item drop.
        /// </summary>
        private global::Enemy GetNewEnemy(global::Enemy e)
        {
            setPortraitParts();
            global::Enemy ene;
            ene = (new global::Enemy(e.enemyName, e.enemyType, GameLogic.playerBase["Level"], e.enemyLife, e.enemyLifeM,
                e.enemyArmor, e.enemyArmorM,
                e.enemyDamage, e.enemyDamageM, e.enemySpeed, e.enemySpeedM, e.enemyHitChance, e.enemyHitChanceM,
                e.enemyBlock, e.enemyBlockM,
                e.enemyCritHitChance, e.enemyCritHitChanceM, e.enemyCritBlockChance,
                e.enemyCritBlockChanceM, e.enemyCritBonus, e.enemyCritBonusM, e.enemyIcon));
            if (ene.enemyType == "BossEnemy")
            {
                ene.isBoss = true;
            }
            else
            {
                ene.isBoss = false;
            }

            Debug.Log("ISBOSS: " + ene.isBoss);
            return ene;
        }

        /// <summary>
        /// Rebuilds the player from GameLogic's character points, then derives the clamped chances
        /// and the first streak rules. It must run after the enemy is set for the fight, and it
        /// blanks the splatter and damage symbols left from the previous fight.
        /// </summary>
        private void SetPlayerData()
        {
            player = new Player(GameLogic.characterName, GameLogic.playerBase["Level"],
                GameLogic.characterpoints["life"], GameLogic.characterpoints["attackSpeed"],
                GameLogic.characterpoints["Armor"],
                GameLogic.characterpoints["damage"], GameLogic.characterpoints["speed"],
                GameLogic.characterpoints["hitchance"], GameLogic.characterpoints["blockchance"],
                GameLogic.characterpoints["critchance"], GameLogic.characterpoints["critblockchance"],
                GameLogic.characterpoints["critbonus"]);
            getChances();
            getChanceCounters();
            playerSplatter.sprite = emptySprite;
            enemySplatter.sprite = emptySprite;
            playerDamageSymbol.sprite = emptySprite;
            enemySplatter.sprite = emptySprite;
        }

        /// <summary>
        /// Bar width = current life / max life × the width of the full-size delta image, with the
        /// height copied. For example 30 / 120 × 400 = 100.
        /// </summary>
        private void GUI()
        {
            playerProgressBar.rectTransform.sizeDelta = new Vector2(
                player.pLife / PlayerMaxHealth * playerDeltaProg.rectTransform.sizeDelta.x,
                playerDeltaProg.rectTransform.sizeDelta.y);
            enemyProgressBar.rectTransform.sizeDelta = new Vector2(
                enemy.enemyLife / EnemyMaxHealth * enemyDeltaProg.rectTransform.sizeDelta.x,
                enemyDeltaProg.rectTransform.sizeDelta.y);
        }

        /// <summary>
        /// Shows the end screen; the turn coroutines call it once per fight through the isMatchOver
        /// guard. Exactly one side is at or below zero here, because each turn checks both lives
        /// before lowering only one of them.
        /// </summary>
        private void MatchOver()
        {
            Debug.Log("CALLED MATCHOVER");
            darkCover.enabled = true;
            endImage.enabled = true;
            backButton.SetActive(true);

            if (player.pLife <= 0 || enemy.enemyLife <= 0)
            {
                if (player.pLife > 0)
                {
                    lastWin = true;
                    endImage.sprite = matchOverSprites[0];
                    itemSlot.SetActive(true);
                    itemImage.enabled = true;
                    // The drop depends on location, enemy level, boss flag and area name. The
                    // result goes into the slot for display, and NavigatePanel clears it.
                    itemImage.GetComponent<Slot>().itemDatas = Game.Inventory.Inventory.inventory.dropItemFromFight(location,
                        enemy.enemyLevel, enemy.isBoss, locationName);
                    Debug.Log("Location: " + locationName);
                    locationName = string.Empty;
                    // XP equal to the enemy's level is sent for every enemy type except
                    // "DungeonEnemy".
                    if (enemy.enemyType != "DungeonEnemy")
                    {
                        DataClass.sendData("Xp", enemy.enemyLevel + "");
                    }
                }
                else
                {
                    endImage.sprite = matchOverSprites[1];
                    lastWin = false;
                }
            }

            // Stops the per-frame GUI updates and clears the static streak counters for the next
            // fight.
            OverAllState = false;
            setCountersToZero();
        }

        /// <summary>
        /// Leaves the end screen. It switches tabs depending on lastWin, puts the canvas back to
        /// order 0, clears the dropped item, shows an ad every fifth fight, sets both timers to -1
        /// and blanks the portrait and location images.
        /// </summary>
        public void NavigatePanel()
        {
            if (lastWin)
            {
                TabChange.tabChange.TabChangeB("tab2");
            }
            else
            {
                TabChange.tabChange.TabChangeB("tab7");
            }

            GameObject.Find("OfflinePvM_GUI").GetComponent<Canvas>().sortingOrder = 0;
            itemImage.GetComponent<Slot>().itemDatas.Clear();
            // fightCounter is raised each time a fight starts, so with a threshold of 5 an ad
            // follows every fifth fight.
            if (AdManager.fightCounter >= 5)
            {
                AdManager.ShowFightAd();
                AdManager.fightCounter = 0;
            }

            {
                Timers.comTimer = -1;
                Timers.dunTimer = -1;
                portraitBase.sprite = emptySprite;
                locationBackground[0].sprite = emptySprite;
                locationBackground[1].sprite = emptySprite;
            }
        }

        /// <summary>
        /// Player attack loop. It waits pAttackSpeed seconds, attacks if both sides are alive, then
        /// starts a new copy of itself instead of looping. EnemyTurn runs its own timer, so the
        /// number of attacks follows the speeds: 1.0 s against 1.5 s gives three player attacks for
        /// every two enemy attacks.
        /// </summary>
        IEnumerator PlayerTurn()
        {
            yield return new WaitForSeconds(player.pAttackSpeed);
            if (enemy.enemyLife > 0 && player.pLife > 0)
            {
                // getAttackDamage sets playerHit and playerFinalHit, which the next lines read;
                // fightAdder must come after them to count this attack's outcome.
                getAttackDamage("player");
                if (playerHit)
                {
                    enemy.enemyLife -= playerFinalHit;
                }

                fightAdder("player");
                StartCoroutine(PlayerTurn());
            }
            else if (!isMatchOver)
            {
                // Whichever coroutine first sees a dead side ends the match; the other then finds
                // isMatchOver set and stops without restarting.
                isMatchOver = true;
                MatchOver();
            }
        }


        /// <summary>
        /// Enemy attack loop, the same as PlayerTurn but timed by enemyAttackSpeed and lowering the
        /// player's life.
        /// </summary>
        IEnumerator EnemyTurn()
        {
            yield return new WaitForSeconds(enemy.enemyAttackSpeed);
            if (enemy.enemyLife > 0 && player.pLife > 0)
            {
                getAttackDamage("enemy");
                if (enemyHit)
                {
                    player.pLife -= enemyFinalHit;
                }

                fightAdder("enemy");
                StartCoroutine(EnemyTurn());
            }
            else if (!isMatchOver)
            {
                // Same single-end guard as in PlayerTurn, shared through the static isMatchOver.
                isMatchOver = true;
                MatchOver();
            }
        }
    }
}
