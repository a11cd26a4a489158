/*
 * Checks game rules by calling the game's own classes directly: the encoder's output, enemy stats
 * that follow the player's level, timer texts, and character values derived from stats and worn
 * bonuses. Most of these rules read static state on GameLogic and on the enemy generator, so each
 * test first writes the values it depends on and leaves shared flags as it found them. Members
 * that are not public are reached by reflection.
 */
using System.Reflection;
using Server;
using Xunit;

/// <summary>The rules the jobs rest on, called on the game's own classes.</summary>
public class RuleTests
{
    [Fact]
    public void CryptographyCodesLettersByCountThenPosition()
    {
        // a twice, b once: a first; each letter's code is 47*97 + its UTF-8 value in octal, then
        // "A" and its positions as letters from A.
        Assert.Equal("11060AAB11061AC", MyCryptography.encode("aab"));
        // On equal counts the later letter goes first.
        Assert.Equal("11061AB11060AA", MyCryptography.encode("ab"));
    }

    [Fact]
    public void EnemyLevelFollowsThePlayerAndSpeedIsClamped()
    {
        // lastWin is static and shared, so it is set to false first; with false, each enemy's
        // level below is checked as one exact value.
        PvM.GenerateEnemy.GenerateEnemyOnOfflinePvM.lastWin = false;
        var weak = NewEnemy(playerLevel: 1, speed: 1);
        // At player level 1 with speed 1 the attack speed is expected at its upper bound of 5.
        Assert.Equal(1, weak.enemyLevel);
        Assert.Equal(5f, weak.enemyAttackSpeed);

        var grown = NewEnemy(playerLevel: 5, speed: 400);
        // Player level 5 gives an enemy level of 4, three above 1, so the expected life and crit
        // bonus are written as a base plus three steps.
        Assert.Equal(4, grown.enemyLevel);
        Assert.Equal(30f + 3 * 10f, grown.enemyLife);
        // A speed of 400 pushes the attack speed down to its lower bound of 0.6.
        Assert.Equal(0.6f, grown.enemyAttackSpeed);
        Assert.Equal(5f + 3 * 1f + 8f * 0.5f, grown.enemyCritBonus);

        var even = NewEnemy(playerLevel: 3, speed: 20);
        // Between the bounds the value is computed: 6 * 2 / 20 = 0.6, times the multiplier,
        // compared to 3 decimal places.
        Assert.Equal(6 * 2 / 20f * GameLogic.attackSpeedMultiplier, even.enemyAttackSpeed, 3);

        // With lastWin true only the range 4 to 7 is checked, sampled over 20 enemies for a player
        // at level 6; the flag is set back to false afterwards so later tests start from the same
        // state.
        PvM.GenerateEnemy.GenerateEnemyOnOfflinePvM.lastWin = true;
        for (int i = 0; i < 20; i++)
            Assert.InRange(NewEnemy(playerLevel: 6, speed: 20).enemyLevel, 4, 7);
        PvM.GenerateEnemy.GenerateEnemyOnOfflinePvM.lastWin = false;
    }

    private static Enemy NewEnemy(int playerLevel, float speed)
    {
        return new Enemy("Wolf", "NormalEnemy", playerLevel, 30, 10, 1, 0, 8, 1, speed, 0, 5, 0, 2, 0, 3, 0, 1, 0, 5, 1, null);
    }

    [Fact]
    public void TimerTextsByTypeAndLevel()
    {
        var timers = new Timers();
        GameLogic.playerBase["Level"] = 4;
        // 3725 seconds is 62 * 60 + 5, so minutes are not carried into hours.
        Assert.Equal("62:05", TimerText(timers, 3725, "com"));
        // Values under a minute are padded to two digits.
        Assert.Equal("00:59", TimerText(timers, 59, "ap"));
        // At zero seconds the text depends on the type: Full, Ready, or Locked for pvp at level 4.
        Assert.Equal("Full", TimerText(timers, 0, "ap"));
        Assert.Equal("Ready", TimerText(timers, 0, "dun"));
        Assert.Equal("Locked", TimerText(timers, 0, "pvp"));
        Assert.Equal("Wait", TimerText(timers, -1, "com"));
        GameLogic.playerBase["Level"] = 5;
        // The same pvp timer reads Ready once the level is raised to 5.
        Assert.Equal("Ready", TimerText(timers, 0, "pvp"));
    }

    private static string TimerText(Timers timers, int seconds, string type)
    {
        var method = typeof(Timers).GetMethod("getTimerAnswer", BindingFlags.NonPublic | BindingFlags.Instance);
        return (string)method.Invoke(timers, new object[] { seconds, type });
    }

    [Fact]
    public void DerivedValuesComeFromStatsAndWornBonuses()
    {
        // All bonus dictionaries are zeroed first, because earlier tests may have left values in
        // these static dictionaries.
        foreach (var key in new[] { "Strange", "Agility", "Dexterity", "Stamina", "Critic" })
            GameLogic.plusStats[key] = 0;
        foreach (var key in new[] { "Armor", "Damage", "Speed", "Life", "Hit chance", "Block", "Critical chance", "Critical block", "critbonus" })
            GameLogic.plusCharPoints[key] = 0;
        foreach (var key in new[] { "Block", "Damage", "Hit chance", "Critical chance", "Critical block" })
            GameLogic.plusGodPoints[key] = 0;
        GameLogic.playerBase["Level"] = 1;
        GameLogic.playerBase["baseStr"] = 10;
        GameLogic.playerBase["baseAgi"] = 8;
        GameLogic.playerBase["baseDex"] = 4;
        GameLogic.playerBase["baseSta"] = 10;
        GameLogic.playerBase["baseCri"] = 2;
        GameLogic.plusStats["Agility"] = 2;
        GameLogic.plusCharPoints["Damage"] = 3;
        GameLogic.plusCharPoints["Armor"] = 7;

        Derive();
        var points = GameLogic.characterpoints;
        // 25 + 16 + 3 = 44, with the 3 coming from worn damage.
        Assert.Equal(10 * 2.5f + 10 * 1.6f + 3, points["damage"], 3);
        // Worn agility counts once: 8 + 2.
        Assert.Equal(10 * 0.5f + 4 * 0.3f, points["speed"], 3);
        // 12 / 6.2 * 2.4 is about 4.645.
        Assert.Equal(12 / 6.2f * 2.4f, points["attackSpeed"], 3);
        // 60 + 150 = 210.
        Assert.Equal(10 * 6 + 10 * 15, points["life"], 3);
        Assert.Equal(10 * 0.8f + 2, points["critchance"], 3);
        Assert.Equal(10 * 3 + 10 * 1.5f + points["damage"] * 0.5f, points["critbonus"], 3);
        // Worn armor passes through unchanged as 7.
        Assert.Equal(7, points["Armor"]);

        GameLogic.playerBase["Level"] = 5;
        GameLogic.playerBase["baseAgi"] = 1000;
        Derive();
        // points is read again after the second Derive, so the test expects the same dictionary to
        // be updated in place; a huge agility only brings attack speed down to 0.6.
        Assert.Equal(0.6f, points["attackSpeed"]);
    }

    private static void Derive()
    {
        foreach (var key in new[] { "damage", "speed", "attackSpeed", "life", "hitchance", "blockchance", "critchance", "critblockchance", "critbonus", "Armor" })
            GameLogic.characterpoints[key] = 0;
        // The instance is new, but the results are read from the static characterpoints.
        typeof(GameLogic).GetMethod("GetValuesFromStats", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new GameLogic(), null);
    }
}
