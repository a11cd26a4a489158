/*
 * Holds one enemy's combat stats and sprite. Most constructor arguments are copied as given, but
 * attack speed is derived from level and speed, and half the damage is added to the crit bonus.
 */
using System;
using UnityEngine;

namespace PvM.GenerateEnemy
{
    public class Enemy
    {
        public string eName;
        public string eType;
        public int eLevel;
        public float eLife;
        public float eArmor;
        public float eDamage;
        public float eSpeed;
        public float eAttackSpeed;
        public float eHitChance;
        public float eBlockChance;
        public float eCritHitChance;
        public float eCritBlockChance;
        public float eCritBonus;
        public float eMinDropLevel;
        public float eMaxDropLevel;
        public float eXpGain;
        public float minimumLevel;
        public Sprite enemyImage;

        /// <summary>
        /// The constructor does not set these four fields, so they start at 0 and false.
        /// </summary>
        public float enemyHitChance;
        public float enemyCritHitChance;
        public float enemySpeedChance;
        public bool isBoss;

        public Enemy(String name, String type, int level, float life, float armor, float damage, float speed,
        float hitchance, float blockchance, float crithitchance, float critblockchance, float critbonus, float mindroplevel,
        float maxdroplevel, float xpgain, int minimumlevel, Sprite image)
        {
            eName = name;
            eType = type;
            eLevel = level;
            eLife = life;
            eArmor = armor;
            eDamage = damage;
            eSpeed = speed;

            // Level 1 uses 12 / speed, which is the same value the general 6 * level / speed gives
            // at level 2.
            if (eLevel == 1)
            {
                eAttackSpeed = 12 / eSpeed * GameLogic.attackSpeedMultiplier;
                if (eAttackSpeed > 5f)
                {
                    eAttackSpeed = 5f;
                }
                if(eAttackSpeed < 0.6f)
                {
                    eAttackSpeed = 0.6f;
                }
                
            }
            else
            {
                // With a multiplier of 1, level 3 and speed 10 give 18 / 10 = 1.8. The result is
                // then held within 0.6 to 5. A speed of 0 with a positive multiplier gives
                // infinity, which becomes 5.
                eAttackSpeed = 6 * eLevel / eSpeed * GameLogic.attackSpeedMultiplier;
                if (eAttackSpeed > 5f)
                {
                    eAttackSpeed = 5f;
                }
                if (eAttackSpeed < 0.6f)
                {
                    eAttackSpeed = 0.6f;
                }
            }
                      
            eHitChance = hitchance;
            eBlockChance = blockchance;
            eCritHitChance = crithitchance;
            eCritBlockChance = critblockchance;
            // A crit bonus of 10 and damage of 40 give 10 + 20 = 30.
            eCritBonus = critbonus + (damage * 0.5f);
            eMinDropLevel = mindroplevel;
            eMaxDropLevel = maxdroplevel;
            eXpGain = xpgain;
            minimumLevel = minimumlevel;
            enemyImage = image;
        }
    }
}
