/*
 * Runs an automatic, timed PvP fight between the local player and an opponent whose data sits in
 * PVPEnemyDatabase. beginPVP copies the opponent's identity. startPVPFight and GetPVPOpponent then
 * build Enemy and Player objects, derive clamped hit and crit chances, and start two coroutines
 * that attack on their own intervals. Each attack goes getAttackDamage → getHitPermissions →
 * getChanceCounters, where hits and crits come from streak counters compared against thresholds
 * rather than from rolling the percentage; fightAdder then updates the streaks. Update redraws
 * stats and health bars while OverAllState is set, and MatchOver reports the result to the server
 * and resets the static counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


	
namespace PvP.PvpLogic
{
	/// <summary>
	/// Fight state declared static below is shared by every PVPLogic instance and outlives a single
	/// fight; only the counters are reset, in MatchOver.
	/// </summary>
	public class PVPLogic : MonoBehaviour{

		public Image  darkCover;
		public Image  matchOverPopup;
		
		[Header("Enemy Portrait")]
		public GameObject enemyPortrait;
		
		public Image  [] locationBackground;

		[Header("Audio")]
		public AudioSource audioSource;
		public AudioClip basic;
		public AudioClip block;	
		public AudioClip bow;
		
		/// <summary>
		/// Font sizes for floating text: normalDamageSize for plain hits and blocks,
		/// specialDamageSize for critical hits.
		/// </summary>
		public int normalDamageSize;
		public int specialDamageSize;
		
		public GameObject fightTextPrefab;
		public GameObject fightBloodPrefab;
		public Transform  bloodPosPlayer;
		public Transform  bloodPosEnemy;
		
		public Transform playerDamageSpawn;
		public Transform enemyDamageSpawn;
		public Image playerSplatter;
		public Image enemySplatter;
		public Image playerDamageSymbol;
		public Image enemyDamageSymbol;
		/// <summary>
		/// Assigned to symbols, splatters and location backgrounds to clear them at fight start and
		/// after a plain hit.
		/// </summary>
		public Sprite emptySprite;
		public Sprite splatterSprite;
		/// <summary>
		/// Index 0 is shown when the player still has life at match end, index 1 otherwise.
		/// </summary>
		public Sprite [] matchOverSprites = new Sprite[2];
		
		/// <summary>
		/// Per-attack outcome flags, written by getHitPermissions and read by getAttackDamage, the
		/// turn coroutines and fightAdder.
		/// </summary>
		static bool playerHit = false;
		static bool enemyHit = false;
		static bool playerCritHit = false;
		static bool enemyCritHit = false;
		static bool playerSpeedHit = false;
		static bool enemySpeedHit = false;
		
		/// <summary>
		/// Damage of the latest attack from each side, set in getAttackDamage and subtracted from
		/// the opponent's life by the turn coroutine only when the hit flag is set.
		/// </summary>
		static float playerFinalHit;
		static float enemyFinalHit;
		
		/// <summary>
		/// OverAllState gates the per-frame UI refresh; isMatchOver makes MatchOver run once even
		/// though both turn coroutines check for the end.
		/// </summary>
		static bool OverAllState = false;
		static bool isMatchOver;
		
		//Counters for Hit Chances
		static int playerHitCounter;
		/// <summary>
		/// The hit counter counts consecutive landed attacks and returns to 0 after a block; the
		/// crit counter counts landed attacks since the last crit.
		/// </summary>
		static int playerCritHitCounter;
		static int playerSpeedHitCounter;
		static int enemyHitCounter;
		static int enemyCritHitCounter;
		static int enemySpeedHitCounter;
		
		//Rules for Hit Chances
		static int playerHitCounterRule;
		/// <summary>
		/// Thresholds recomputed by getChanceCounters before every attack; a hit is allowed while
		/// the hit counter is below its rule, and a crit is granted once the crit counter reaches
		/// its rule.
		/// </summary>
		static int playerCritHitCounterRule;
		static int playerSpeedHitCounterRule;
		static int enemyHitCounterRule;
		static int enemyCritHitCounterRule;
		static int enemySpeedHitCounterRule;
		
		[Header("Text Fields")]
		public Text [] PVE_enemy_text = new Text[8];
		public Text [] PVE_player_text = new Text[8];

		/// <summary>
		/// getAttackDamage shows index 0 for a critical hit and index 3 for a block.
		/// </summary>
		public Sprite [] damageSymbol = new Sprite[4];
		
		[Header("GUI")]
		public Image playerProgressBar;
		public Image enemyProgressBar;
		/// <summary>
		/// Reference rectangles whose width is the full-health width for the progress bars.
		/// </summary>
		public Image playerDeltaProg;
		public Image enemyDeltaProg;
		
		/// <summary>
		/// Starting life captured in GetPVPOpponent; the bars and stat texts show current life
		/// against it.
		/// </summary>
		public float PlayerMaxHealth;
		public float EnemyMaxHealth;

		public GameObject showTheWinner;
		public Image itemImage;
		public Image endImage;
		public GameObject itemSlot;
		public GameObject backButton;

		/// <summary>
		/// Rebuilt by SetEnemyData and SetPlayerData at the start of each fight.
		/// </summary>
		Enemy enemy;
		Player player;

        //Calculate Chances
		void getChances()
		{
			// Hit chance starts at 75 and moves one point per point of hit stat over the
			// opponent's block stat, clamped to 50–100; e.g. pHitChance 12 against eBlockChance 4
			// gives 8 + 75 = 83, and a gap of -40 gives 35, raised to 50.
			player.playerHitChance = (player.pHitChance- enemy.eBlockChance) * 1.0f + 75.0f;
			
			if (player.playerHitChance < 50.0f)
			player.playerHitChance = 50.0f;
			else
			if (player.playerHitChance > 100.0f)
			player.playerHitChance = 100.0f;

			// Same formula for the enemy, set against the player's block stat.
			enemy.enemyHitChance = (enemy.eHitChance - player.pBlockChance) * 1.0f + 75.0f;
			
			if (enemy.enemyHitChance < 50.0f)
			enemy.enemyHitChance = 50.0f;
			else
			if (enemy.enemyHitChance > 100.0f)
			enemy.enemyHitChance = 100.0f;

            // Crit chance is 1.5 times the crit stat over the opponent's crit block, clamped to
            // 0–50; e.g. 20 against 8 gives 12 × 1.5 = 18, and any negative gap gives 0. Both
            // objects are read, so enemy must exist before this runs.
            player.playerCritHitChance = (player.pCritHitChance - enemy.eCritBlockChance) * 1.5f;
			
			if (player.playerCritHitChance < 0.0f)
			player.playerCritHitChance = 0.0f;
			else
			if (player.playerCritHitChance > 50.0f)
			player.playerCritHitChance = 50.0f;
			
            enemy.enemyCritHitChance = (enemy.eCritHitChance - player.pCritBlockChance) * 1.5f;
			
			if (enemy.enemyCritHitChance < 0.0f)
			enemy.enemyCritHitChance = 0.0f;
			else
			if (enemy.enemyCritHitChance > 50.0f)
			enemy.enemyCritHitChance = 50.0f;
		}
		
		//Counters Based on the Hit Percentage
		void getChanceCounters()
		{
			//Player Hit Chance Counter Rules
			if (player.playerHitChance>=50.0f && player.playerHitChance<55.0f)
			playerHitCounterRule = 1 - Random.Range(0, 1);
			
			// Each 5-point band of the clamped hit chance maps to a streak length, and the bands
			// cover 50–100 with no gaps. Unity's integer Random.Range excludes its upper bound, so
			// Random.Range(0, 1) is always 0 and those bands give a fixed rule; e.g. 82% gives 7:
			// seven landed attacks, then a forced block.
			if (player.playerHitChance>=55.0f && player.playerHitChance<60.0f)
			playerHitCounterRule = 2;
			
			if (player.playerHitChance>=60.0f && player.playerHitChance<65.0f)
			playerHitCounterRule = 3 - Random.Range(0, 1);

		    if (player.playerHitChance>=65.0f && player.playerHitChance<70.0f)
		    playerHitCounterRule = 4 - Random.Range(0, 1);
			
			if (player.playerHitChance>=70.0f && player.playerHitChance<75.0f)
			playerHitCounterRule = 5;
			
		    if (player.playerHitChance>=75.0f && player.playerHitChance<80.0f)
		    playerHitCounterRule = 6 - Random.Range(0, 1);
			
			if (player.playerHitChance>=80.0f && player.playerHitChance<85.0f)
			playerHitCounterRule = 7;
			
		    if (player.playerHitChance>=85.0f && player.playerHitChance<90.0f)
		    playerHitCounterRule = 8 - Random.Range(0, 1);
			
			if (player.playerHitChance>=90.0f && player.playerHitChance<95.0f)
			playerHitCounterRule = 9;
			
		    // Random.Range(-1, 1) yields -1 or 0, so this band gives 10 or 11, drawn anew on each
		    // call.
		    if (player.playerHitChance>=95.0f && player.playerHitChance<100.0f)
		    playerHitCounterRule = 10 - Random.Range(-1, 1);
			
			// Exactly 100% uses 999, so a block only comes after 999 landed attacks in a row.
			if (player.playerHitChance==100.0f)
			playerHitCounterRule = 999;

			//Player Critical Hit Chance Counter
			if (player.playerCritHitChance<=0.0f)
			playerCritHitCounterRule = 10000;
			
			// Crit bands run the other way: a higher crit chance gives a smaller rule, so fewer
			// landed attacks are needed before a crit; 0% uses 10000.
			if (player.playerCritHitChance>0.0f && player.playerCritHitChance<5.0f)
			playerCritHitCounterRule = 10 - Random.Range(0, 1);
			
			if (player.playerCritHitChance>=5.0f && player.playerCritHitChance<10.0f)
			playerCritHitCounterRule = 9 - Random.Range(0, 1);
			
			if (player.playerCritHitChance>=10.0f && player.playerCritHitChance<15.0f)
			playerCritHitCounterRule = 8 - Random.Range(0, 1);
			
			if (player.playerCritHitChance>=15.0f && player.playerCritHitChance<20.0f)
			playerCritHitCounterRule = 7 - Random.Range(0, 1);
			
			if (player.playerCritHitChance>=20.0f && player.playerCritHitChance<25.0f)
			playerCritHitCounterRule = 6 - Random.Range(0, 1);
			
			if (player.playerCritHitChance>=25.0f && player.playerCritHitChance<30.0f)
			playerCritHitCounterRule = 5 - Random.Range(0, 1);
			
			if (player.playerCritHitChance>=30.0f && player.playerCritHitChance<35.0f)
			playerCritHitCounterRule = 4 - Random.Range(0, 1);
			
			if (player.playerCritHitChance>=35.0f && player.playerCritHitChance<40.0f)
			playerCritHitCounterRule = 3 - Random.Range(0, 1);
			
			if (player.playerCritHitChance>=40.0f && player.playerCritHitChance<45.0f)
			playerCritHitCounterRule = 2 - Random.Range(0, 1);
			
			// The top band includes 50, the clamp ceiling, so the whole 0–50 range gets a rule.
			if (player.playerCritHitChance>=45.0f && player.playerCritHitChance<=50.0f)
			playerCritHitCounterRule = 1 - Random.Range(0, 1);

			//Enemy Hit Chance Counter Rules
			if (enemy.enemyHitChance>=50.0f && enemy.enemyHitChance<55.0f)
			enemyHitCounterRule = 1 - Random.Range(0, 1);
			
			// Enemy rules use the same bands as the player's, read from the enemy's chances.
			if (enemy.enemyHitChance >= 55.0f && enemy.enemyHitChance<60.0f)
			enemyHitCounterRule = 2;
			
			if (enemy.enemyHitChance>=60.0f && enemy.enemyHitChance<65.0f)
			enemyHitCounterRule = 3 - Random.Range(0, 1);

		    if (enemy.enemyHitChance>=65.0f && enemy.enemyHitChance<70.0f)
		    enemyHitCounterRule = 4 - Random.Range(0, 1);
			
			if (enemy.enemyHitChance>=70.0f && enemy.enemyHitChance<75.0f)
			enemyHitCounterRule = 5;
			
		    if (enemy.enemyHitChance>=75.0f && enemy.enemyHitChance<80.0f)
		    enemyHitCounterRule = 6 - Random.Range(0, 1);
			
			if (enemy.enemyHitChance>=80.0f && enemy.enemyHitChance<85.0f)
			enemyHitCounterRule = 7;
			
		    if (enemy.enemyHitChance>=85.0f && enemy.enemyHitChance<90.0f)
		    enemyHitCounterRule = 8 - Random.Range(0, 1);
			
			if (enemy.enemyHitChance>=90.0f && enemy.enemyHitChance<95.0f)
			enemyHitCounterRule = 9;
			
		    if (enemy.enemyHitChance>=95.0f && enemy.enemyHitChance<100.0f)
		    enemyHitCounterRule = 10 - Random.Range(-1, 1);
			
			if (enemy.enemyHitChance==100.0f)
			enemyHitCounterRule = 999;

			//Enemy Critical Hit Chance Counter Rules
			if (enemy.enemyCritHitChance<=0.0f)
			enemyCritHitCounterRule = 10000;
			
			if (enemy.enemyCritHitChance>0.0f && enemy.enemyCritHitChance<5.0f)
			enemyCritHitCounterRule = 10 - Random.Range(0, 1);
			
			if (enemy.enemyCritHitChance >= 5.0f && enemy.enemyCritHitChance<10.0f)
			enemyCritHitCounterRule = 9 - Random.Range(0, 1);
			
			if (enemy.enemyCritHitChance>=10.0f && enemy.enemyCritHitChance<15.0f)
			enemyCritHitCounterRule = 8 - Random.Range(0, 1);
			
			if (enemy.enemyCritHitChance>=15.0f && enemy.enemyCritHitChance<20.0f)
			enemyCritHitCounterRule = 7 - Random.Range(0, 1);
			
			if (enemy.enemyCritHitChance>=20.0f && enemy.enemyCritHitChance<25.0f)
			enemyCritHitCounterRule = 6 - Random.Range(0, 1);
			
			if (enemy.enemyCritHitChance>=25.0f && enemy.enemyCritHitChance<30.0f)
			enemyCritHitCounterRule = 5 - Random.Range(0, 1);
			
			if (enemy.enemyCritHitChance>=30.0f && enemy.enemyCritHitChance<35.0f)
			enemyCritHitCounterRule = 4 - Random.Range(0, 1);
			
			if (enemy.enemyCritHitChance>=35.0f && enemy.enemyCritHitChance<40.0f)
			enemyCritHitCounterRule = 3 - Random.Range(0, 1);
			
			if (enemy.enemyCritHitChance>=40.0f && enemy.enemyCritHitChance<45.0f)
			enemyCritHitCounterRule = 2 - Random.Range(0, 1);
			
			if (enemy.enemyCritHitChance>=45.0f && enemy.enemyCritHitChance<=50.0f)
			enemyCritHitCounterRule = 1 - Random.Range(0, 1);
		}

		//Determines whether an attack hits or not
		void getHitPermissions(string type)
		{			
			// Rules are refreshed from the current chances before each decision.
			getChanceCounters();
			// Any type other than "player" or "enemy" leaves the flags from the previous attack
			// unchanged.
			switch (type)
			{
				case "player":
				// Trace with rule 7: counters 0–6 give a hit; at 7 the attack is a block, and
				// fightAdder resets the counter to 0 so the streak restarts.
				if (playerHitCounter < playerHitCounterRule)
				playerHit = true;
				else
				if (playerHitCounter >= playerHitCounterRule)
				playerHit = false;
					
				// The crit flag is decided apart from the hit flag; with rule 6, counter 6 grants
				// a crit, even on an attack that is blocked, though only the landed branch of
				// getAttackDamage shows it.
				if (playerCritHitCounter < playerCritHitCounterRule)
				playerCritHit = false;
				else
				if (playerCritHitCounter >= playerCritHitCounterRule)
				playerCritHit = true;
					
				break;
					
				case "enemy":
				if (enemyHitCounter < enemyHitCounterRule)
				enemyHit = true;
				else
				if (enemyHitCounter >= enemyHitCounterRule)
				enemyHit = false;
					
				if (enemyCritHitCounter < enemyCritHitCounterRule)
				enemyCritHit = false;
				else
				if (enemyCritHitCounter >= enemyCritHitCounterRule)
				enemyCritHit = true;
					
				break;
			}

		}
		
		//Calculates the final attack damage after permit is given
		void getAttackDamage(string type)
		{
			//Getting Hit Chances
			getHitPermissions(type);
			
			switch(type)
			{
				case "player":

				//Normal Hit
				if (playerHit)
				{
					// Plain damage is attack minus armor plus a uniform spread of ±10% of attack,
					// floored at 10% of attack; e.g. damage 50 against armor 20 gives 25–35, and
					// against armor 70 gives -25 to -15, raised to 5.
					playerFinalHit = player.pDamage - enemy.eArmor + Random.Range(-player.pDamage*0.1f, player.pDamage*0.1f);
					if (playerFinalHit < player.pDamage * 0.100f)
					playerFinalHit = player.pDamage * 0.100f;

					//Displays the damage text and displays the blood
					audioSource.PlayOneShot(basic);
					GameObject damage;
					// The parent is found by hierarchy path on every attack; if it is missing,
					// .transform on the null result throws.
					damage = Instantiate(fightTextPrefab, playerDamageSpawn.transform.position, Quaternion.identity, GameObject.Find("OfflinePvM_GUI/Obj/iconEnemy/PlayerDamage").transform);
					// pullForce and alphaDrainSpeed are set for plain hits and blocks; crit text
					// keeps the prefab's values.
					damage.GetComponent<FightText>().pullForce = 45000;
					damage.GetComponent<FightText>().alphaDrainSpeed = 0.06f;
					damage.GetComponent<FightText>().text.text = "-" + playerFinalHit.ToString("0");
					damage.GetComponent<FightText>().text.fontSize = normalDamageSize;

					// Blood is parented to the enemy's anchor, so it moves with it.
					Instantiate(fightBloodPrefab, bloodPosEnemy.position, Quaternion.identity, bloodPosEnemy);

					// Clears any crit or block symbol left from the previous attack.
					playerDamageSymbol.sprite = emptySprite;

					//Crit Hit
					if (playerCritHit)
					{
						// Crit replaces the plain damage: critBonus is added and armor counts 1.5
						// times, e.g. 50 + 30 − 20 × 1.5 = 50, ±5, with the same 10% floor. The
						// plain text is destroyed and replaced, while the plain branch's sound and
						// blood stay, so a crit spawns two blood effects.
						playerFinalHit = player.pDamage + player.pCritBonus - enemy.eArmor * 1.5f + Random.Range(-player.pDamage * 0.1f, player.pDamage * 0.1f);
						if (playerFinalHit < player.pDamage * 0.100f)
						playerFinalHit = player.pDamage * 0.100f;
						Destroy(damage);

						GameObject damageCrit;
						damageCrit = Instantiate(fightTextPrefab, playerDamageSpawn.transform.position, Quaternion.identity, GameObject.Find("OfflinePvM_GUI/Obj/iconEnemy/PlayerDamage").transform);
						damageCrit.GetComponent<FightText>().text.text = "-" + playerFinalHit.ToString("0");
						damageCrit.GetComponent<FightText>().text.fontSize = specialDamageSize;

						Instantiate(fightBloodPrefab, bloodPosEnemy.position, Quaternion.identity, bloodPosEnemy);
						
						playerDamageSymbol.sprite = damageSymbol[0];
					}
				}

				//Block Hit
				else
				{
					// A failed hit deals no damage, since the coroutine skips the subtraction, and
					// shows "Block" instead of a number.
					audioSource.PlayOneShot(block);
					GameObject damage;
					damage = Instantiate(fightTextPrefab, playerDamageSpawn.transform.position, Quaternion.identity, GameObject.Find("OfflinePvM_GUI/Obj/iconEnemy/PlayerDamage").transform);
					damage.GetComponent<FightText>().pullForce = 45000;
					damage.GetComponent<FightText>().alphaDrainSpeed = 0.06f;
					damage.GetComponent<FightText>().text.text = "Block";
					damage.GetComponent<FightText>().text.fontSize = normalDamageSize;

					playerDamageSymbol.sprite = damageSymbol[3];
				}
				break;

				case "enemy":

				//Normal Hit
				if (enemyHit)
				{
					// Enemy attacks mirror the player's, with the enemy's damage against the
					// player's armor and a pull force of 25000 on the text.
					enemyFinalHit = enemy.eDamage - player.pArmor + Random.Range(-enemy.eDamage*0.1f, enemy.eDamage*0.1f);
					if (enemyFinalHit < enemy.eDamage * 0.100f)
					enemyFinalHit = enemy.eDamage * 0.100f;
					
					//Displays the damage text and displays the blood
					audioSource.PlayOneShot(basic);
					GameObject damage;
					damage = Instantiate(fightTextPrefab, enemyDamageSpawn.transform.position, Quaternion.identity, GameObject.Find("OfflinePvM_GUI/Obj/iconPlayer/EnemyDamage").transform);
					damage.GetComponent<FightText>().pullForce = 25000;
					damage.GetComponent<FightText>().alphaDrainSpeed = 0.06f;
					damage.GetComponent<FightText>().text.text = "-" + enemyFinalHit.ToString("0");
					damage.GetComponent<FightText>().text.fontSize = normalDamageSize;
					
					Instantiate(fightBloodPrefab, bloodPosPlayer.position, Quaternion.identity, bloodPosPlayer);
					
					enemyDamageSymbol.sprite = emptySprite;

					//Crit Hit
					if (enemyCritHit)
					{
						// e.g. eDamage 40, eCritBonus 20, pArmor 10 gives 40 + 20 − 15 = 45, ±4.
						enemyFinalHit = enemy.eDamage + enemy.eCritBonus - player.pArmor*1.5f + Random.Range(-enemy.eDamage*0.1f, enemy.eDamage*0.1f);
						if (enemyFinalHit < enemy.eDamage * 0.100f)
						enemyFinalHit = enemy.eDamage * 0.100f;
						Destroy(damage);
						
						GameObject damageCrit;
						damageCrit = Instantiate(fightTextPrefab, enemyDamageSpawn.transform.position, Quaternion.identity, GameObject.Find("OfflinePvM_GUI/Obj/iconPlayer/EnemyDamage").transform);
						damageCrit.GetComponent<FightText>().text.text = "-" + enemyFinalHit.ToString("0");
						damageCrit.GetComponent<FightText>().text.fontSize = specialDamageSize;
						
						Instantiate(fightBloodPrefab, bloodPosPlayer.position, Quaternion.identity, bloodPosPlayer);
						
						enemyDamageSymbol.sprite = damageSymbol[0];
					}
				}

				//Block
				else
				{
					audioSource.PlayOneShot(block);
					GameObject damage;
					damage = Instantiate(fightTextPrefab, enemyDamageSpawn.transform.position, Quaternion.identity, GameObject.Find("OfflinePvM_GUI/Obj/iconPlayer/EnemyDamage").transform);
					damage.GetComponent<FightText>().pullForce = 25000;
					damage.GetComponent<FightText>().alphaDrainSpeed = 0.06f;
					damage.GetComponent<FightText>().text.text = "Block";
					damage.GetComponent<FightText>().text.fontSize = normalDamageSize;

					enemyDamageSymbol.sprite = damageSymbol[3];
				}
				break;
			}
			
		}
		
		//Adds to the counters if hit is a success
		void fightAdder(string type)
		{
			switch (type)
			{
				case "player":
					
				// A landed attack extends all three streaks; a block resets only the hit streak,
				// so crit progress carries over a block.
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
					
				// Checked after the increment, so a crit always leaves the crit counter at 0,
				// whether or not the attack landed.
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
		
		//Zeros out counters when a fight is over
		void setCountersToZero()
		{
			// Counters are static, so without this the next fight would start mid-streak. Rules
			// and flags are recomputed before use, so they need no reset.
			playerHitCounter = 0;
			playerCritHitCounter = 0;
			playerSpeedHitCounter = 0;
				
			enemyHitCounter = 0;
			enemyCritHitCounter = 0;
			enemySpeedHitCounter = 0;
		}
		
		//Updates the stat texts
		void updateText()
		{
			// Enemy slots 0–7: name, max/current life, plain/crit damage, attack interval in
			// seconds, armor, hit %, crit %, level.
			PVE_enemy_text[0].text = enemy.eCharacterName;
			PVE_enemy_text[1].text = EnemyMaxHealth.ToString("0") + "/" + enemy.eLife.ToString("0");
			PVE_enemy_text[2].text = enemy.eDamage.ToString("0") + "/" + (enemy.eDamage+enemy.eCritBonus).ToString("0");
			PVE_enemy_text[3].text = enemy.eAttackSpeed.ToString("0.00") + "s";
			PVE_enemy_text[4].text  = enemy.eArmor.ToString("0");
			PVE_enemy_text[5].text  = enemy.enemyHitChance.ToString("0.0") + "%";
			PVE_enemy_text[6].text  = enemy.enemyCritHitChance.ToString("0.0") + "%";
			PVE_enemy_text[7].text = enemy.eLevel.ToString();

			// Player slots use another order: life first, name at 6, level at 7.
			PVE_player_text[0].text = PlayerMaxHealth.ToString("0") + "/" + player.pLife.ToString("0");
			PVE_player_text[1].text = player.pDamage.ToString("0") + "/" + (player.pDamage+player.pCritBonus).ToString("0");
			PVE_player_text[2].text = player.pAttackSpeed.ToString("0.00") + "s";
			PVE_player_text[3].text = player.pArmor.ToString("0");
			PVE_player_text[4].text = player.playerHitChance.ToString("0.0") + "%";
			PVE_player_text[5].text = player.playerCritHitChance.ToString("0.0") + "%";
			PVE_player_text[6].text = player.pName;
			PVE_player_text[7].text = player.pLevel.ToString();
		}
		
		void Update ()
		{
			// Stops refreshing once MatchOver clears OverAllState, so the final values stay shown.
			if (OverAllState)
			{
				updateText();
				GUI();
			}
		}


		/// <summary>
		/// Starts a fight only when Timers.pvpTimer is at or below zero. dict must hold UserName,
		/// CharacterName and a Level that int.Parse accepts; otherwise the indexer or the parse
		/// throws before the fight starts.
		/// </summary>
		public void beginPVP(Dictionary<string, string> dict)
		{
			if (Timers.pvpTimer <= 0)
			{

				PVPEnemyDatabase.enemyUsername = dict["UserName"];
				PVPEnemyDatabase.enemyCharacterName = dict["CharacterName"];
				PVPEnemyDatabase.pvpEnemyLevel = int.Parse(dict["Level"]);

				// Called before startPVPFight, which reads the enemy's stats and portrait from
				// PVPEnemyDatabase.
				PVPEnemyDataRequest.getPVPEnemyStats();

				startPVPFight ();
				MultiThreadingManager.TimerThread.resetPvPTimer ();

				enemyDamageSymbol.sprite = emptySprite;
				playerDamageSymbol.sprite = emptySprite;

				// Clears both location backgrounds after the fight has been set up.
				locationBackground [0].sprite = emptySprite;
				locationBackground [1].sprite = emptySprite;

			}
		}
		
		//Callable function to start the PvP fight
		public void startPVPFight()
		{
			// Flags are set before GetPVPOpponent starts the coroutines, so Update begins
			// refreshing and a new match end can fire.
			OverAllState = true;
			isMatchOver = false;
			darkCover.enabled = false;
			GetPVPOpponent ();
		}
		
		void sendTimerRefresh (string location)
		{
			// Sends the character name and location to the time-limit page with the set option,
			// under the logged-in user name.
			List<string> user_timer = new List<string> { GameLogic.characterName, location };
			Server.Server.sendRequest (Server.Page.Timelimit, Server.Option.set, user_timer, GameLogic.userName);
		}
		
		//Sets up both fighters and starts the turn coroutines
		public void GetPVPOpponent()
		{
			AdManager.fightCounter++;
			//Setting Data here	
			SetEnemyData(PVPEnemyDatabase.enemyCharacterName,
			             PVPEnemyDatabase.enemyUsername, 
			             PVPEnemyDatabase.pvpEnemyLevel, 
			             PVPEnemyDatabase.pvpEnemyCharPoints["life"],
			             PVPEnemyDatabase.pvpEnemyCharPoints["Armor"],
			             PVPEnemyDatabase.pvpEnemyCharPoints["damage"],
			             PVPEnemyDatabase.pvpEnemyCharPoints["speed"],
			             PVPEnemyDatabase.pvpEnemyCharPoints["hitchance"],
			             PVPEnemyDatabase.pvpEnemyCharPoints["blockchance"],
			             PVPEnemyDatabase.pvpEnemyCharPoints["critchance"],
			             PVPEnemyDatabase.pvpEnemyCharPoints["critblockchance"],
			             PVPEnemyDatabase.pvpEnemyCharPoints["critbonus"],
			             PVPEnemyDatabase.enemyPortDict);

			// Must come after SetEnemyData, since SetPlayerData derives both sides' chances from
			// enemy's stats.
			SetPlayerData();

			Debug.Log("Player Hit Chance: " + player.playerHitChance.ToString () + "%");
			Debug.Log("Enemy Hit Chance: " + enemy.enemyHitChance.ToString () + "%");
			
			Debug.Log("Player Critical Hit Chance: " + player.playerCritHitChance.ToString () + "%");
			Debug.Log("Enemy Critical Hit Chance: " + enemy.enemyCritHitChance.ToString () + "%");
			
			Debug.Log("Player Speed Chance: " + player.playerSpeedChance.ToString () + "%");
			Debug.Log("Enemy Speed Chance: " + enemy.enemySpeedChance.ToString () + "%");
			
			// Starting life becomes the full mark for the bars; it is taken before either
			// coroutine can deal damage.
			PlayerMaxHealth = player.pLife;
			EnemyMaxHealth = enemy.eLife;

			GameObject.Find("OfflinePvM_GUI").GetComponent<Canvas>().sortingOrder = 52;
			enemyPortrait.GetComponent<Portrait>().enabled = true;
			enemyPortrait.GetComponent<Portrait>().dict = enemy.ePortDict;

			endImage.enabled = false;
			itemImage.enabled = false;
			backButton.SetActive(false);
			itemSlot.SetActive(false);

			// Two independent loops: e.g. intervals of 1.5 s and 2.0 s give player attacks at 1.5,
			// 3.0, 4.5 s and enemy attacks at 2.0, 4.0 s.
			StartCoroutine(PlayerTurn());
			StartCoroutine(EnemyTurn());
		}
		
		//Set the data of enemy
		void SetEnemyData(string name, string username, int level, float life, float armor, float damage, float speed, float hitchance, float block, float crithitchance, float critblockchance, float critbonus, Dictionary<string,string> dict)
		{

			enemy = new Enemy(name, username, level, life, armor, damage, speed, hitchance, block, crithitchance, critblockchance, critbonus, dict);

		}
		
		//Set the data of player
		void SetPlayerData()
		{
			// Player stats come from GameLogic's static dictionaries, which need every key used
			// here.
			player = new Player(GameLogic.characterName, GameLogic.playerBase["Level"], GameLogic.characterpoints["life"], GameLogic.characterpoints["attackSpeed"], GameLogic.characterpoints["Armor"], GameLogic.characterpoints["damage"], GameLogic.characterpoints["speed"], GameLogic.characterpoints["hitchance"], GameLogic.characterpoints["blockchance"], GameLogic.characterpoints["critchance"], GameLogic.characterpoints["critblockchance"],GameLogic.characterpoints["critbonus"]);
			// Rules are set here before the first turn; getHitPermissions recomputes them on each
			// attack anyway.
			getChances();
			getChanceCounters();

			playerSplatter.sprite = emptySprite;
			enemySplatter.sprite = emptySprite;

			playerDamageSymbol.sprite = emptySprite;
			enemyDamageSymbol.sprite = emptySprite;
		}
		
		/// <summary>
		/// Bar width is current life / starting life × reference width, with the height copied;
		/// e.g. 30 of 120 life on a 200-wide reference gives 50.
		/// </summary>
		void GUI()
		{
			playerProgressBar.rectTransform.sizeDelta = new Vector2(player.pLife/PlayerMaxHealth*playerDeltaProg.rectTransform.sizeDelta.x,playerDeltaProg.rectTransform.sizeDelta.y);
			enemyProgressBar.rectTransform.sizeDelta = new Vector2(enemy.eLife/EnemyMaxHealth*enemyDeltaProg.rectTransform.sizeDelta.x,enemyDeltaProg.rectTransform.sizeDelta.y);
		}
		
		//Triggered when Match is over
		void MatchOver()
		{
			Debug.Log("CALLED MATCHOVER");
			darkCover.enabled = true;
			endImage.enabled = true;
			backButton.SetActive(true);
			// The result is sent only when a side is at or below zero. The winner is whoever has
			// more life, so on a tie the enemy is named winner.
			if (player.pLife <= 0 || enemy.eLife <= 0)
			{
				string winner = player.pLife > enemy.eLife ? player.pName : enemy.eCharacterName;
				string loser = player.pLife > enemy.eLife ? enemy.eCharacterName : player.pName;
				sendWinnerToServer(winner, loser);

				// The sprite choice uses the player's own life, not the winner comparison.
				if (player.pLife > 0)
				{
					endImage.sprite = matchOverSprites[0];
				}
				else
				{
					endImage.sprite = matchOverSprites[1];
				}
			}
			// Clearing OverAllState stops Update's refresh; counters are zeroed so the next fight
			// starts fresh.
			OverAllState = false;
			setCountersToZero ();
		}

		private void sendWinnerToServer (string winnerName, string loserName)
		{
			List<string> parameters = new List<string> {winnerName, loserName};
			// Sends winner then loser in that order and waits for the response; Status 1 counts as
			// success, and anything else logs the Error field.
			Server.JsonResponse response = Server.Server.sendRequest(Server.Page.Pvp, Server.Option.add, parameters, GameLogic.userName);
			
			if (response.Status == 1)
			{
				Debug.Log("PVP: Siker!");
			}
			else
			{
				Debug.Log("PVP ERROR: " + response.Error);
			}
		}
		
		//Player's Turn Coroutine
		IEnumerator PlayerTurn()
		{
			// Each turn waits the attacker's interval first, so the first attack comes one
			// interval after the fight starts.
			yield return new WaitForSeconds(player.pAttackSpeed);

			// Life is checked after the wait, so the end is noticed up to one interval after the
			// killing blow, by whichever coroutine wakes first.
			if (enemy.eLife>0  && player.pLife >0)
			{
				getAttackDamage("player");
				if (playerHit)
				{
					// Life is not clamped and can drop below zero.
					enemy.eLife -= playerFinalHit;
				}
				fightAdder("player");
				// Each turn starts a fresh coroutine for the next one instead of looping.
				StartCoroutine(PlayerTurn());
			}
			
			else if (!isMatchOver)
			{
				// The first coroutine to see a dead side sets the flag; the other ends quietly
				// when it wakes.
				isMatchOver = true;
				MatchOver();
			}
		}
		
		//Enemy's Turn Coroutine
		IEnumerator EnemyTurn()
		{
			// Mirrors PlayerTurn with the enemy's interval and the player as target.
			yield return new WaitForSeconds(enemy.eAttackSpeed);
			
			if (enemy.eLife>0  && player.pLife >0)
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
				isMatchOver = true;
				MatchOver();
			}
		}
	}
}
