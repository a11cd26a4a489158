/*
 * Holds one enemy's stats, built by scaling base values with level: each stat is its base plus its
 * M growth for every level above 1. The level depends on the last offline PvM result. Attack speed
 * comes from speed, level and GameLogic.attackSpeedMultiplier, clamped to 0.6 to 5.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Enemy {

	public string enemyName;
	public string enemyType;

	public int enemyLevel;

	public float enemyLife;
	public float enemyLifeM;

	public float enemyArmor;
	public float enemyArmorM;

	public float enemyDamage;
	public float enemyDamageM;

	public float enemySpeed;
	public float enemySpeedM;

	public float enemyAttackSpeed;
	public float enemyAttackSpeedM;

	public float enemyHitChance;
	public float enemyHitChanceM;

	public float enemyBlock;
	public float enemyBlockM;
	
	public float enemyCritHitChance;
	public float enemyCritHitChanceM;

	public float enemyCritBlockChance;
	public float enemyCritBlockChanceM;

	public float enemyCritBonus;
	public float enemyCritBonusM;

	public Sprite enemyIcon;

	public float enemySpeedChance;

	/// <summary>
	/// Each Enemy gets its own generator, used only for the level roll.
	/// </summary>
	private System.Random rnd = new System.Random();

	public bool isBoss;


	
	public Enemy (string name, string type, int level, 
		float life, float lifeM, float armor, 
		float armorM,  float damage, 
		float damageM, float speed, 
		float speedM, float hitchance, 
		float hitchanceM, float blockchance, 
		float blockchanceM, float crithitchance, 
		float crithitchanceM, float critblockchance, 
		float critblockchanceM, float critbonus, 
		float critbonusM, Sprite image) {	


		enemyName = name;
		enemyType = type;

		if (PvM.GenerateEnemy.GenerateEnemyOnOfflinePvM.lastWin) {
			// rnd.Next(-1, 3) yields -1, 0, 1 or 2. After a win, the level is therefore between
			// level + 1 and level - 2; otherwise it is one below level.
			enemyLevel = level - rnd.Next (-1, 3);
		} else {
			enemyLevel = level - 1;
		}

		if (enemyLevel < 1) {
			enemyLevel = 1;
		}
		// Example: life 100, lifeM 20 and level 4 give 100 + 20 * 3 = 160.
		enemyLife = life + (lifeM * (enemyLevel-1));
		enemyArmor = armor + (armorM * (enemyLevel-1));
		enemyDamage = damage + (damageM * (enemyLevel-1));

		enemySpeed = speed + (speedM * (enemyLevel - 1));

		if (enemyLevel == 1) {
			// At level 1 the numerator is a fixed 12, where the general formula would give 6.
			enemyAttackSpeed = 12/enemySpeed * GameLogic.attackSpeedMultiplier;
			if (enemyAttackSpeed > 5f) { enemyAttackSpeed = 5f; }
			if (enemyAttackSpeed < 0.6f) { enemyAttackSpeed = 0.6f; }
		} else {
			// 6 * enemyLevel is computed as an integer before dividing by the float speed. Level
			// 3, speed 9 and multiplier 1 give 18 / 9 = 2, which is inside the clamp.
			enemyAttackSpeed = 6 * enemyLevel/enemySpeed * GameLogic.attackSpeedMultiplier; 			
			if (enemyAttackSpeed > 5f) { enemyAttackSpeed = 5f; }
			if (enemyAttackSpeed < 0.6f) { enemyAttackSpeed = 0.6f; }
		}

		enemyHitChance = hitchance + (hitchanceM * (enemyLevel - 1));

		enemyBlock = blockchance 
			+ (blockchanceM * (enemyLevel - 1));
		enemyCritHitChance = crithitchance
			+ (crithitchanceM * (enemyLevel - 1));
		enemyCritBlockChance = critblockchance
			+ (critblockchanceM * (enemyLevel - 1));
		// The crit bonus also adds half of the unscaled base damage on top of its level growth.
		enemyCritBonus = critbonus
			+ (critbonusM * (enemyLevel - 1))
				+ (damage *0.5f);


		enemyIcon = image;
	}
}
