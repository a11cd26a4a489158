/*
 * Plain data holder for a combatant's name, level and combat values, filled by the constructor.
 */
using PvM.GenerateEnemy;
using UnityEngine;
using UnityEngine.UI;
namespace PvM.GenerateEnemy
{
    public class Player
    { 
        public string pName;
        public int pLevel;
        public float pLife;
        public float pArmor;
        public float pDamage;
        public float pSpeed;
        public float pAttackSpeed;

        public float pHitChance;
        public float pBlockChance;
        public float pCritHitChance;
        public float pCritBlockChance;
        public float pCritBonus;

        public float playerHitChance;
        public float playerCritHitChance;
        public float playerSpeedChance;


         
        /// <summary>
        /// Parameter order differs from field order: attackSpeed comes right after life, before
        /// armor. playerHitChance, playerCritHitChance and playerSpeedChance are not set here and
        /// keep 0.
        /// </summary>
        public  Player(string name, int level, float life,float attackSpeed, float armor, float damage, float speed, float hitchance, float blockChance, float crithitchance, float critblockchance, float critbonus)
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
}
