/*
 * Plain data holders for the two sides of a PvP fight. Player stores each constructor argument
 * unchanged. Enemy derives its attack speed from level and speed, and folds half its damage into
 * its critical bonus. The playerHitChance, playerCritHitChance, playerSpeedChance and matching
 * enemy fields are not set by either constructor and stay 0 until assigned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PvP.PvpLogic
{
	public class Player
	{
		public string pName = "";
		public int pLevel = 0;
		public float pLife = 0;
		
		public float pArmor = 0;
		public float pDamage = 0;
		public float pSpeed = 0;
		public float pAttackSpeed = 0;
		
		public float pHitChance = 0;
		public float pBlockChance = 0;
		public float pCritHitChance = 0;
		public float pCritBlockChance = 0;
		
		public float pCritBonus = 0;
		
		/// <summary>
		/// Not set by the constructor; remains 0 until other code assigns it.
		/// </summary>
		public float playerHitChance = 0;
		public float playerCritHitChance = 0;
		
		public float playerSpeedChance = 0;
		
		
		public Player (string name, int level,float life,float attackSpeed,float armor,float damage, float speed, float hitchance, float blockChance, float crithitchance, float critblockchance, float critbonus)
		{
			pName = name;
			pLevel = level;
			pLife = life;
			
			pArmor = armor;
			pDamage = damage;
			pSpeed = speed;
			pAttackSpeed = attackSpeed;
			pHitChance = hitchance;
			pBlockChance = blockChance;
			pCritHitChance = crithitchance;
			pCritBlockChance = critblockchance;
			pCritBonus = critbonus;
			
		}	
	}
	
	
	public class Enemy
	{
		
		public string eUsername = "";
		public string eCharacterName = "";
		
		public int eLevel = 0;
		public float eLife = 0;
		
		public float eArmor = 0;
		public float eDamage = 0;
		public float eSpeed = 0;
		public float eAttackSpeed = 0;
		
		public float eHitChance = 0;
		public float eBlockChance = 0;
		public float eCritHitChance = 0;
		public float eCritBlockChance = 0;
		
		public float eCritBonus = 0;
		
		public float enemyHitChance = 0;
		public float enemyCritHitChance = 0;
		
		public float enemySpeedChance = 0;
		
		
		public Dictionary<string, string> ePortDict;
		
		public Enemy (string name, string username, int level,float life, float armor,float damage,
		              float speed, float hitchance, float blockchance, float crithitchance, float critblockchance, float critbonus, Dictionary<string, string> dict)
		{
			eUsername = username;
			eCharacterName = name;
			
			eLevel = level;
			
			eLife = life;

			eArmor = armor;
			eDamage = damage;
			eSpeed = speed;
			
			// Level 1 uses 12; any other level uses 6 times the level. The result is divided by
			// speed and scaled by GameLogic.attackSpeedMultiplier. Example: level 3 and speed 9
			// give 18 / 9 = 2 times the multiplier, and level 1 gives the same as level 2. The
			// division is in float, so a speed of 0 does not throw.
			if(eLevel == 1){
				eAttackSpeed = 12 / eSpeed *GameLogic.attackSpeedMultiplier;
			}
			else {
				eAttackSpeed = 6*eLevel / eSpeed *GameLogic.attackSpeedMultiplier;
			}
			
			
			eHitChance = hitchance;
			eBlockChance = blockchance;
			eCritHitChance = crithitchance;
			eCritBlockChance = critblockchance;
			// Half the damage is added to the given bonus. Example: critbonus 10 and damage 40
			// give 30.
			eCritBonus = critbonus+(damage*0.5f);
			
			ePortDict = dict;	
		}
		
		
		
	}
}
