/*
 * Plays the level scene through the GameTest helpers and checks what a level spawns, how sharks
 * swim and bite, and what shots, powers, pause and the store do. It also checks AsLevelManager's
 * id sequence on its own. Most tests call StartLevel, then drive frames with Hunt, Engine.Wait or
 * Tap, and read the results through Player, Text, Shown and Scale, and through static state in
 * Constants, LMC and PreferenceManager. Most tests that play frames end by asserting that
 * Engine.Exceptions is empty, so an error thrown inside a frame fails the test even when every
 * other assert holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// The tests take a shark's index in this array as its enemy id: the boss test passes it to
    /// getEnemyHealth, and an index of 0 to 2 means one of the first three kinds.
    /// </summary>
    static readonly Type[] Kinds = { typeof(GraySharkScript), typeof(GreenSharkScript), typeof(OrangeSharkScript), typeof(BlackSharkScript) };

    /// <summary>
    /// Horizontal distance from the origin, with height ignored: a shark at (30, -6, 40) is 50
    /// away.
    /// </summary>
    static float Away(Component c) { Vector3 p = c.transform.position; return Vector3.Distance(new Vector3(p.x, 0, p.z), Vector3.zero); }

    [Fact] // HUD, sharks of the allowed kinds at the spawn points with the level's health, a kill shot last, then the boss.
    public void BossLevelSpawnsItsSharksThenTheBoss()
    {
        StartLevel(5);
        // The 9 sharks left matches getTotalEnemies, which the id test below pins at 4 + level.
        Assert.Equal(new[] { "Level:5", "20", "300", "9" }, new[] { Text("HudLevel"), Text("HudCoins"), Text("HudCash"), Text("SharksLeft") });
        AsLevelManager level = new AsLevelManager(5);
        List<BaseSharkScript> met = Hunt(null, s =>
        {
            bool boss = s is BossSharkScript;
            // A regular shark shows up while the remaining-units counter is above zero, and the
            // boss only once it reaches zero.
            Assert.Equal(boss, LMC.g_enemyUnitsRemaining == 0);
            // Regular sharks spawn about 90 units out horizontally and the boss about 120, each
            // allowed a 0.1 margin beyond that and one unit short of it.
            Assert.InRange(Away(s), boss ? 119 : 89, boss ? 120.1f : 90.1f);
            // Taking 0.5 less than the level's health leaves the shark alive, and one more point
            // kills it, which pins its health to AsLevelManager's value within half a point.
            s.setDamage((boss ? level.getBossHealth() : level.getEnemyHealth(Array.IndexOf(Kinds, s.GetType()))) - 0.5f);
            Assert.True(s.sharkAlive());
            s.setDamage(1);
            Assert.False(s.sharkAlive());
            return true;
        });
        Assert.Equal(10, met.Count);
        // At level 5 only three kinds are allowed: min(1 + (5 - 1) / 2, 4) = 3, so ids 0 to 2.
        Assert.All(met.GetRange(0, 9), s => Assert.InRange(Array.IndexOf(Kinds, s.GetType()), 0, 2));
        // met[8] is the ninth and last regular shark, the one that must come as a kill shot before
        // the boss.
        Assert.Equal(SharkMovementScript.MovementType.KillShot, met[8].movement.Movement);
        Assert.IsType<BossSharkScript>(met[9]);
        Assert.Equal(1, PreferenceManager.GetBossKills());
        Assert.True(Shown("Next"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // The tutorial's gray sharks at its points, then a kill shot; the tutorial is stored as shown.
    public void TutorialRunsOnTheFirstPlay()
    {
        // No StartLevel here, so the tutorial flag is still unset from the fresh saved state and
        // the level runs the tutorial.
        Load(Scenes.Level);
        Assert.Equal("4", Text("SharksLeft"));
        Vector3[] points = Array.ConvertAll(Get<EnemySpawnManager>().tutorialPoints, p => p.transform.position);
        List<BaseSharkScript> met = Hunt(null, s =>
        {
            Assert.IsType<GraySharkScript>(s);
            Assert.Contains(points, p => Vector3.Distance(p, s.transform.position) < 1);
            if (Constants.isTutorialKillShot) s.setDamage(10000); // not before its leap
            Assert.True(s.sharkAlive());
            return true;
        });
        Assert.Equal(4, met.Count);
        Assert.Equal(SharkMovementScript.MovementType.KillShot, met[3].movement.Movement);
        Assert.True(PreferenceManager.getGameTutorialShowin());
        Assert.True(Shown("Next"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // Sharks swim in by their kind (a wave, a circle), bite when close and swim back; the kill shot leaps, slows time and kills.
    public void SharksSwimBiteAndTheKillShotKills()
    {
        StartLevel(5);
        // Passed to Hunt as meet, so only Straight sharks are shot down; wave and circle sharks
        // are spared and can reach the boat.
        Func<BaseSharkScript, bool> straight = s => s.movement.Movement == SharkMovementScript.MovementType.Straight;
        // Finds a spared shark of the given movement that is within 26 units of the boat
        // horizontally, or null.
        Func<SharkMovementScript.MovementType, BaseSharkScript> near = type => Array.ConvertAll(GameObject.FindGameObjectsWithTag("enemy"),
            g => g.GetComponent<BaseSharkScript>()).FirstOrDefault(s => s.movement.Movement == type && Away(s) < 26);
        Hunt(() => Player.getHealth() < 100, straight);
        BaseSharkScript biter = near(SharkMovementScript.MovementType.Wave);
        // A wave shark's bite takes 10: 100 to 90.
        Assert.Equal(90, Player.getHealth());
        // A negative dot product of its forward with the direction to the origin means the biter
        // faces away from the boat, swimming back out.
        Assert.True(Vector3.Dot(biter.transform.forward, -biter.transform.position) < 0);
        float away = Away(biter);
        Hunt(() => near(SharkMovementScript.MovementType.Circle) != null, straight);
        Assert.True(Away(biter) > away + 5);
        BaseSharkScript circling = near(SharkMovementScript.MovementType.Circle);
        Vector3 at = circling.transform.position;
        // After two more seconds the circling shark is still 24 to 25.5 units out but has moved
        // over 10 units, so it is circling rather than standing still.
        Engine.Wait(2);
        Assert.InRange(Away(circling), 24, 25.5f);
        Assert.True(Vector3.Distance(at, circling.transform.position) > 10);
        bool slowed = false;
        // The slowdown is over by the time the player dies, so slowed records whether any frame
        // had timeScale exactly 0.1.
        Hunt(() => { slowed |= Time.timeScale == 0.1f; return Player.isPlayerDead(); }, straight);
        Assert.True(slowed);
        // Falling below -4000 shows the kill shot's hit goes far past the player's 100 health.
        Assert.True(Player.getHealth() < -4000);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // The boss bites, dives under the boat, shakes it and hurts the player there.
    public void BossBitesThenDivesUnderTheBoatAndShakesIt()
    {
        StartLevel(5);
        // The boss is spared while every other shark is shot down, so every hit the player takes
        // comes from the boss.
        Func<BaseSharkScript, bool> notBoss = s => !(s is BossSharkScript);
        Hunt(() => Player.getHealth() < 100, notBoss);
        // The boss's bite takes 20 (100 to 80), and the hit under the boat takes 5 more (80 to
        // 75).
        Assert.Equal(80, Player.getHealth());
        Hunt(() => Player.getHealth() < 80, notBoss);
        Assert.Equal(75, Player.getHealth());
        // A live iTween on the player is the boat shake still running.
        Assert.NotNull(Player.GetComponent<iTween>());
        // Only the boss is still alive, so the enemy found is the boss, now more than 5 units
        // below the water line.
        Assert.True(GameObject.FindWithTag("enemy").transform.position.y < -5);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // Aimed shots lower the shark's health bar; a kill counts down, pays, counts and sinks the shark.
    public void AimedShotsHurtAndKillAShark()
    {
        // Loading the menu first signs the local user in; ReportProgress keeps achievement
        // progress only for a signed-in user, which the achievement check below needs.
        Load("Menus");
        StartLevel(1);
        Engine.Wait(3.1f);
        BaseSharkScript shark = GameObject.FindWithTag("enemy").GetComponent<BaseSharkScript>();
        Engine.Wait(1.5f);
        Transform cam = Camera.main.transform;
        // Places the shark 30 units straight ahead of the camera so the held aim hits it.
        shark.transform.position = cam.position + cam.forward * 30;
        shark.lookAtPlayer();
        Assert.False(shark.healthScript.enabled);
        Engine.MouseDown = true;
        Engine.Wait(0.3f);
        Assert.True(shark.healthScript.enabled);
        // After 0.3 s of firing, the health bar is at half its width.
        Assert.Equal(0.5f, shark.healthScript.transform.localScale.x);
        Assert.True(shark.sharkAlive());
        Engine.Wait(0.5f);
        Engine.MouseDown = false;
        Assert.False(shark.sharkAlive());
        // Level 1 has 4 + 1 = 5 sharks, so one kill leaves 4.
        Assert.Equal("4", Text("SharksLeft"));
        Assert.InRange(Constants.killBonus, 17, 19);
        Assert.Equal(1, PreferenceManager.getKillShots());
        Social.ShowAchievementsUI();
        // Progress is printed as the stored double, so 100 shows as "100%".
        Assert.Contains("ACHIEVEMENT_ID_KILL_SHOT_1: 100%", Output.ToString());
        Assert.Equal(SharkAnimScript.AnimState.DEATH, shark.anim.getCurrentAnim());
        Engine.Wait(2);
        // Two seconds after death the shark's object is deactivated.
        Assert.False(shark.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // All sharks down is a win and advances the level; health at 0 is a failure.
    public void AllSharksDownWinsAndDeathFails()
    {
        StartLevel(1);
        Hunt();
        Assert.Equal(2, PreferenceManager.getLevelNumber());
        Assert.True(Shown("WinText") && Shown("Next") && !Shown("Retry") && !Shown("HudItems"));
        Load(Scenes.Level);
        Hunt(null, s => false);
        Assert.True(Player.getHealth() <= 0);
        Assert.Equal(2, PreferenceManager.getLevelNumber());
        Assert.True(Shown("FailText") && Shown("Retry") && !Shown("Next") && !Shown("HudItems"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // Shield, air strike and mines spend power, shield and air strike not twice at once; refills cost a coin.
    public void PowersSpendPowerAndRefillsSpendCoins()
    {
        StartLevel(1);
        Player.setDamage(40, false);
        // 40 damage leaves 60 health, so the bar's y scale is 0.6.
        Assert.Equal(0.6f, Scale("HealthBar").y);
        Tap("HealthRefill");
        Assert.Equal(new Vector3(1, 1, 1), Scale("HealthBar"));
        // A refill takes one coin: 20 to 19.
        Assert.Equal("19", Text("HudCoins"));
        Tap("Shield");
        Tap("Shield");
        // The second Shield tap spends nothing while the shield is up: 1 - 0.33 = 0.67.
        Assert.Equal(0.67f, Scale("PowerBar").y);
        Engine.Wait(3);
        GraySharkScript shark = GameObject.FindWithTag("enemy").GetComponent<GraySharkScript>();
        Tap("AirStrike");
        Tap("AirStrike");
        // Again only one tap counts: 0.67 - 0.33 = 0.34.
        Assert.Equal(0.34f, Scale("PowerBar").y, 4);
        Engine.Wait(1);
        Assert.False(shark.sharkAlive());
        Tap("Mines");
        Tap("Mines");
        // Mines have no such guard, so both taps spend: 0.34 - 0.33 = 0.01.
        Assert.Equal(0.01f, Scale("PowerBar").y, 4);
        Tap("PowerRefill");
        Assert.Equal(1f, Scale("PowerBar").y);
        // Two refills, two coins: 20 to 18.
        Assert.Equal(18, PreferenceManager.getPlayerCoins());
        Assert.Empty(Engine.Exceptions);
    }

    [Theory] // A power takes 33 of the bar, 66 past level 6 and 99 past level 12.
    [InlineData(7, 0.34f)]
    [InlineData(13, 0.01f)]
    public void PowerCostGrowsWithItsLevel(int level, float left)
    {
        // At level 7 the bar keeps 1 - 0.66 = 0.34, and at level 13 it keeps 1 - 0.99 = 0.01.
        PreferenceManager.upgradeInvisiabilityLevel(level - 1);
        StartLevel(1);
        Tap("Shield");
        Assert.Equal(left, Scale("PowerBar").y, 4);
    }

    [Fact] // Pause and resume, the pause panel's No and Yes, and the in-game store whose Play starts play again.
    public void PauseBackAndInGameStore()
    {
        StartLevel(1);
        Tap("Pause");
        Assert.Equal(0, Time.timeScale);
        Tap("Resume");
        Assert.Equal(1, Time.timeScale);
        // Back during play opens the pause panel and stops time, as the Pause button does.
        Tap("Back");
        Assert.True(Shown("PausePanel") && !Shown("HudItems") && Time.timeScale == 0);
        Tap("PauseNo");
        Assert.True(!Shown("PausePanel") && Shown("HudItems") && Time.timeScale == 1);
        Tap("HudStore");
        Assert.True(Shown("StorePlay") && !Shown("Aim"));
        Tap("StorePlay");
        // Four seconds after Play in the store, the aim is back and a shark has spawned.
        Engine.Wait(4);
        Assert.True(Shown("Aim") && !Shown("StorePlay"));
        Assert.NotNull(GameObject.FindWithTag("enemy"));
        Tap("Back");
        Tap("PauseYes");
        Assert.Equal("Menus", Application.loadedLevelName);
        // Leaving through PauseYes restores timeScale to 1 in the menu.
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact] // Ids of the allowed kinds up to the level's total, then -1; the last is flagged; every 5th level has a boss.
    public void LevelManagerIdsKindsLastSharkAndBossLevels()
    {
        for (int level = 1; level <= 10; level++)
        {
            // Allowed kinds grow by one every two levels up to four: levels 1 and 2 give 1, levels
            // 3 and 4 give 2, and level 7 onward gives 4.
            int kinds = Math.Min(1 + (level - 1) / 2, 4), top = 0;
            for (int run = 0; run < 10; run++)
            {
                AsLevelManager m = new AsLevelManager(level);
                Assert.Equal(4 + level, m.getTotalEnemies());
                for (int i = 0; i < m.getTotalEnemies(); i++)
                {
                    Assert.False(m.isLastShark());
                    int id = m.generateEnemyId();
                    Assert.InRange(id, 0, kinds - 1);
                    top = Math.Max(top, id);
                }
                Assert.True(m.isLastShark());
                Assert.Equal(-1, m.generateEnemyId());
                Assert.Equal(level == 5 || level == 10, m.IsBossLevel());
            }
            // Over ten runs, the highest allowed id must come up at least once, so the top kind is
            // really produced and not just allowed.
            Assert.Equal(kinds - 1, top);
        }
    }

    [Fact] // No damage while the shield is up, OnShieldDisaled when it drops; OnGameOver once at health 0.
    public void ShieldBlocksDamageAndGameOverIsRaisedOnce()
    {
        StartLevel(1);
        int dropped = 0, over = 0;
        Action drop = () => dropped++, end = () => over++;
        PlayerScript.OnShieldDisaled += drop;
        PlayerScript.OnGameOver += end;
        Tap("Shield");
        Player.setDamage(50, false);
        // With the shield up, 50 damage leaves health at 100.
        Assert.Equal(100, Player.getHealth());
        Engine.Wait(3.4f);
        Assert.Equal(0, dropped);
        // The shield drops between 3.4 and 3.6 s of waiting after the tap's two frames.
        Engine.Wait(0.2f);
        Assert.Equal(1, dropped);
        Player.setDamage(50, false);
        Assert.Equal(50, Player.getHealth());
        Player.setDamage(50, false);
        // Health reaches 0 on the second hit; the third leaves it at 0 and raises no second
        // OnGameOver.
        Player.setDamage(50, false);
        // The events are static, so the handlers are removed before the asserts run and cannot
        // outlive the test.
        PlayerScript.OnShieldDisaled -= drop;
        PlayerScript.OnGameOver -= end;
        Assert.Equal(1, over);
        Assert.Equal(0, Player.getHealth());
        Assert.True(Constants.isGameOver && Shown("Retry"));
    }
}
