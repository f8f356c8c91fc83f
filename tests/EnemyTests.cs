/*
 * Spawns enemies and player or enemy projectiles into a fresh arena, advances the game clock with
 * Game.Run and checks positions, tags, health-bar scales and global counters. Each test starts
 * with Game.Arena, which can take a callback that sets PlayerPrefs first. Counters such as
 * KillCount, SCORE and Coins are static or stored, so tests read them before acting and compare
 * deltas. Destroyed objects are detected through Unity's overloaded bool conversion on Transform.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Enemies and projectiles.
public class EnemyTests
{
    /// <summary>
    /// Looked up on every access rather than cached, so each test sees the LevelControl of its own
    /// arena.
    /// </summary>
    static LevelControl Level => Game.Find<LevelControl>();
    /// <summary>
    /// Transform.Find returns null if the enemy has no child with this exact name.
    /// </summary>
    static Transform Bar(Transform enemy) => enemy.Find("EnemyHealthBar");

    [Fact]
    public void EnemiesCloseInAttackAndPayForTheirKills()
    {
        Game.Arena();
        Transform melee = Game.Spawn(Level.EnemyMeleeTransform, 0, 40);
        Transform spell = Game.Spawn(Level.EnemySpellTransform, 45, 0);
        Transform ranged = Game.Spawn(Level.EnemyRangedTransform, 0, -55);
        Game.Run(1);
        // The melee worm starts at z 40, so after one second it has closed 2.5 to 5 units.
        Assert.InRange(melee.position.z, 35, 37.5f);
        Assert.True(spell.position.x < 44);
        Assert.True(ranged.position.z > -55);
        Game.Run(4);
        // The spell worm passed x 44 within one second but is still beyond x 34 after five, so it
        // stops short of the player.
        Assert.True(spell.position.x > 34);
        // Passes if an enemy projectile is in flight or the player has already lost health.
        Assert.True(Game.Count("efball") + Game.Count("ebullet") > 0 || MainCharacter.CURHP < MainCharacter.MAXHP);

        float kills = LevelControl.KillCount, coins = PlayerPrefs.GetFloat("Coins");
        long score = MainCharacter.SCORE;
        melee = Game.Spawn(Level.EnemyMeleeTransform, 0, 30);
        // The tag is checked only after a short run, once the spawned worm has had time to set it.
        Game.Run(0.04f);
        Assert.Equal("emelee", melee.gameObject.tag);
        float xp = MainCharacter.CURXP;
        melee.GetComponent<EvilWormMelee>().Kill();
        Game.Run(0.02f);
        Assert.False(melee);
        // One kill is worth 1 coin, 3 score, 15 XP and 1 on KillCount.
        Assert.Equal(coins + 1, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(score + 3, MainCharacter.SCORE);
        Assert.Equal(xp + 15, MainCharacter.CURXP);
        Assert.Equal(kills + 1, LevelControl.KillCount);
    }

    [Fact]
    public void PlayerWeaponsDamageWithCritsAndHealthBarsFollowTheSetting()
    {
        Game.Arena(() => PlayerPrefs.SetFloat("CriticalRate", 99));
        // Set after the arena is built but before the spawn, so the ranged worm gets level 10
        // stats.
        LevelControl.CURLEVEL = 10;
        Transform ranged = Game.Spawn(Level.EnemyRangedTransform, 0, 30);
        Game.Run(0.04f);
        // 1.25 is the full-health bar length on z.
        Assert.Equal(1.25f, Bar(ranged).localScale.z);
        // Level 10: armour 2, health 220; a fireball of 75 to 93.75, always critical at x2.
        Game.Spawn(Game.Find<Move>().Fireball, ranged.position.x, ranged.position.z, "ffball");
        Game.Run(0.04f);
        // Scale is 1.25 × (1 − damage / 220), so damage of 75 to 93.75 gives about 0.824 down to
        // 0.717.
        Assert.InRange(Bar(ranged).localScale.z, 1.25f * (1 - 93.75f / 220), 1.25f * (1 - 75f / 220));
        PlayerPrefs.SetFloat("HealthBars", 0);
        Game.Run(0.04f);
        Assert.False(Bar(ranged).gameObject.activeSelf);
        PlayerPrefs.SetFloat("HealthBars", 1);
        Game.Run(0.04f);
        Assert.True(Bar(ranged).gameObject.activeSelf);
    }

    [Fact]
    public void BombHalvesABossWhileANormalWormDies()
    {
        Game.Arena();
        Transform bomb = Game.Find<Move>().Bomb;
        Transform normal = Game.Spawn(Level.EnemySpellTransform, 20, 20);
        Game.Run(0.02f);
        // Set only after the first worm has spawned, so the first is normal and the second is a
        // boss.
        LevelControl.BossAlive = true;
        Transform boss = Game.Spawn(Level.EnemySpellTransform, -20, -20);
        Game.Run(0.04f);
        Assert.Equal("emeleeBoss", boss.gameObject.tag);
        Game.Spawn(bomb, 20, 20, "Bomb");
        Game.Spawn(bomb, -20, -20, "Bomb");
        Game.Run(0.04f);
        Assert.False(normal);
        // Half of the full 1.25 bar, checked to two decimal places.
        Assert.Equal(0.625f, Bar(boss).localScale.z, 2);
    }

    [Fact]
    public void BossKillSetsTheFlagAndReportsTheAchievementAndContactKillsOutright()
    {
        Game.Arena();
        Game.Run(0.1f);
        LevelControl.BossAlive = true;
        Transform boss = Game.Spawn(Level.EnemyMeleeTransform, 0, 4);
        string log = Game.Log(() => Game.Run(0.5f));
        Assert.False(boss);
        // Passes if either the dead-boss flag is set or the boss-alive flag has been cleared.
        Assert.True(LevelControl.DeadBossBool || !LevelControl.BossAlive);
        Assert.Contains("YOUR_ACHIEVEMENT_KILL_THE_BOSS_ID", log);
        // A contact kill adds 8 to score but nothing to KillCount.
        Assert.Equal(0, LevelControl.KillCount);
        Assert.Equal(8, MainCharacter.SCORE);
    }

    [Fact]
    public void HelperTouchKillsANormalWormAndABossAfterItsDelay()
    {
        Game.Arena(() => PlayerPrefs.SetFloat("StoreHelperWorm", 1));
        Vector3 at = GameObject.FindWithTag("HelperM").transform.position;
        Transform normal = Game.Spawn(Level.EnemyRangedTransform, at.x, at.z);
        Game.Run(0.06f);
        Assert.False(normal);
        LevelControl.BossAlive = true;
        Transform boss = Game.Spawn(Level.EnemyRangedTransform, at.x, at.z);
        // The boss is still alive 0.5 s after touching the helper and is gone by 1.1 s.
        Game.Run(0.5f);
        Assert.True(boss);
        Game.Run(0.6f);
        Assert.False(boss);
    }

    [Fact]
    public void ProjectilesExpireGrowAndCancelAsTheirTagsSay()
    {
        Game.Arena(() => { PlayerPrefs.SetFloat("ElectricBall", 2); PlayerPrefs.SetFloat("Bomb", 1); });
        var move = Game.Find<Move>();
        // Enemy projectiles come from the bullitPrefab of each enemy prefab's own component.
        Transform fireballPrefab = Level.EnemySpellTransform.GetComponent<EvilWormSpell>().bullitPrefab;
        Transform bulletPrefab = Level.EnemyRangedTransform.GetComponent<EvilWormRanged>().bullitPrefab;
        Transform fireball = Game.Spawn(move.Fireball, 20, 20, "ffball");
        Transform bossFireball = Game.Spawn(fireballPrefab, -20, 20, "efballBoss");
        Transform bullet = Game.Spawn(bulletPrefab, 20, -20, "ebullet");
        Transform bossBullet = Game.Spawn(bulletPrefab, -20, -20, "ebulletBoss");
        Transform energy = Game.Spawn(move.Electric, 30, 0, "feball");
        Transform bomb = Game.Spawn(move.Bomb, -30, 0, "Bomb");
        Game.Run(0.5f);
        // At 0.5 s the energy ball is about 3.5 wide on x and 1.5 on z, and the bomb is about 16
        // on x.
        Assert.InRange(energy.localScale.x, 3.4f, 3.6f);
        Assert.InRange(energy.localScale.z, 1.4f, 1.6f);
        Assert.InRange(bomb.localScale.x, 15.9f, 16.1f);
        Game.Run(0.52f);
        // By 1.02 s the fireball and bomb have expired, while the energy ball lasts until some
        // point before 1.52 s.
        Assert.False(fireball);
        Assert.False(bomb);
        Assert.True(energy);
        Game.Run(0.5f);
        Assert.False(energy);
        Game.Run(0.5f);
        Assert.False(bullet);
        // The normal bullet is gone by 2.02 s. The boss bullet outlasts it and is gone by 3.02 s,
        // and the boss fireball is still present then.
        Assert.True(bossBullet);
        Game.Run(1);
        Assert.False(bossBullet);
        Assert.True(bossFireball);

        // A player fireball cancels a normal enemy fireball; a boss-mode one survives it, and an
        // energy ball survives what it removes.
        Transform mine = Game.Spawn(move.Fireball, 10, 10, "ffball");
        Transform theirs = Game.Spawn(fireballPrefab, 10, 10, "efball");
        Transform mine2 = Game.Spawn(move.Fireball, -10, 10, "ffball");
        Transform theirs2 = Game.Spawn(fireballPrefab, -10, 10, "efballBossMode");
        Transform ball = Game.Spawn(move.Electric, 10, -10, "feball");
        Transform theirs3 = Game.Spawn(bulletPrefab, 10, -10, "ebullet");
        Game.Run(0.04f);
        Assert.False(mine);
        Assert.False(theirs);
        Assert.False(mine2);
        Assert.True(theirs2);
        Assert.True(ball);
        Assert.False(theirs3);
    }
}
