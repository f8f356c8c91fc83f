/*
 * Covers the worm's own behaviour in the arena. This includes movement from both the keyboard axis
 * and the touch stick, the clamp at the arena edge and floor, and melee knockback. It also covers
 * weapon spawning, cost and cooldown, damage from enemy projectiles, levelling, autolevel, and the
 * score handling on death. Saves set at launch choose the weapon levels and stats under test.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Moving, weapons, taking damage, character.
public class PlayerTests
{
    [Fact]
    public void KeysAndTouchStickTurnAndMoveTheWorm()
    {
        Game.Arena();
        Transform worm = Game.Player.transform;
        // One second at full forward is expected to move about 8 units along z.
        Input.SetAxis("Vertical", 1);
        Game.Run(1);
        Input.SetAxis("Vertical", 0);
        Assert.InRange(worm.position.z, 7.5f, 8.5f);
        // Half a second on the touch stick turns about 25 degrees. Half a second forward at that
        // heading then gains about 4·sin 25° ≈ 1.7 on x, inside the 1.5 to 2 range.
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Game.Run(0.5f);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        Assert.InRange(worm.eulerAngles.y, 24, 26);
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Game.Run(0.5f);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Assert.InRange(worm.position.x, 1.5f, 2f);
    }

    [Fact]
    public void ArenaEdgeAndFloorHoldTheWormAndAMeleeHitKnocksItBack()
    {
        Game.Arena();
        Transform worm = Game.Player.transform;
        Assert.Equal(new Vector3(0, 0.7f, 0), worm.position);
        // Past the edge at x 60, the worm is pulled back to 55 and lifted to the floor height of
        // 0.7. It stays there on later frames.
        worm.position = new Vector3(60, 0.2f, 0);
        Game.Run(0.04f);
        Assert.Equal(new Vector3(55, 0.7f, 0), worm.position);
        Game.Run(0.06f);
        Assert.Equal(new Vector3(55, 0.7f, 0), worm.position);

        worm.position = new Vector3(0, 1, 0);
        Game.Run(0.04f);
        // A melee enemy placed 1.5 ahead is expected to strike within 0.3 s. The hit knocks the
        // worm back past z −1 and costs more than 9 HP.
        Game.Spawn(Game.Find<LevelControl>().EnemyMeleeTransform, 0, 1.5f);
        Game.Run(0.3f);
        Assert.True(worm.position.z < -1);
        Assert.True(MainCharacter.CURHP < MainCharacter.MAXHP - 9);
        Game.Run(0.4f);
        Assert.Equal(0.7f, worm.position.y);
    }

    [Fact]
    public void KeysFireEachWeaponFromTheSpawnPointAtItsCostAndCooldown()
    {
        // Bigger Weapons at 2 gives the fireball a scale of 2. The ball must appear at the B2
        // spawn point.
        Game.Arena(() => { PlayerPrefs.SetFloat("ElectricBall", 1); PlayerPrefs.SetFloat("Bomb", 1); PlayerPrefs.SetFloat("StoreBiggerWeapons", 2); });
        var move = Game.Find<Move>();
        Input.SetKey("1", true);
        Game.Run(0.02f);
        GameObject ball = Host.SceneObjects().Single(o => o.tag == "ffball");
        Assert.Equal(move.SpawnPointFireballB2.position, ball.transform.position);
        Assert.Equal(2f, ball.transform.localScale.x);
        // While key 1 is held, one ball exists at 0.32 s and a second by 0.42 s, so the cooldown
        // falls between those times.
        Game.Run(0.3f);
        Assert.Equal(1, Game.Count("ffball"));
        Game.Run(0.1f);
        Assert.Equal(2, Game.Count("ffball"));
        Input.SetKey("1", false);

        move.AttackEnergyBall();
        Game.Run(0.02f);
        move.AttackEnergyBallStop();
        Assert.Equal(1, Game.Count("feball"));
        // The energy ball leaves energy between 90 and 91. The bomb then takes about 50 more,
        // leaving 40 to 41.
        Assert.InRange(MainCharacter.CUREP, 90, 91);
        Input.SetKey("3", true);
        Game.Run(0.02f);
        Input.SetKey("3", false);
        Assert.Equal(1, Game.Count("Bomb"));
        Assert.InRange(MainCharacter.CUREP, 40, 41);
    }

    [Fact]
    public void UpgradesChangeShotsAndCostsAndLowEnergyFiresNothing()
    {
        // FireBall at level 1 fires three balls at once. With all three keys pressed in one frame,
        // energy drops to 5 or 6.
        Game.Arena(() => { PlayerPrefs.SetFloat("FireBall", 1); PlayerPrefs.SetFloat("ElectricBall", 2); PlayerPrefs.SetFloat("Bomb", 2); });
        Input.SetKey("1", true);
        Input.SetKey("2", true);
        Input.SetKey("3", true);
        Game.Run(0.02f);
        Assert.Equal(3, Game.Count("ffball"));
        Assert.Equal(1, Game.Count("feball"));
        Assert.Equal(1, Game.Count("Bomb"));
        Assert.InRange(MainCharacter.CUREP, 5, 6);
        // For the next half second the low energy fires no further energy ball or bomb, and
        // regeneration does not lift energy out of the 5 to 6 range.
        Game.Run(0.5f);
        Assert.Equal(1, Game.Count("feball"));
        Assert.Equal(1, Game.Count("Bomb"));
        Assert.InRange(MainCharacter.CUREP, 5, 6);
        Input.SetKey("1", false);
        Input.SetKey("2", false);
        Input.SetKey("3", false);
    }

    [Fact]
    public void EnemyProjectilesLowerHpByLevelAndArmour()
    {
        Game.Arena(() => PlayerPrefs.SetFloat("Armor", 100));
        // A frame is run after raising the level so that the level takes effect before the shots
        // arrive.
        LevelControl.CURLEVEL = 10;
        Game.Run(0.02f);
        var level = Game.Find<LevelControl>();
        Transform bullet = level.EnemyRangedTransform.GetComponent<EvilWormRanged>().bullitPrefab;
        float before = MainCharacter.CURHP;
        Transform shot = Game.Spawn(bullet, 0, 0, "ebullet");
        Game.Run(0.04f);
        // The shot tests false because Unity's null check reports a destroyed object, so the
        // bullet is removed on hitting the worm.
        Assert.False(shot);
        // At level 10 with 100 armour, a ranged bullet costs 3.9 to 6.1 HP and a boss spell costs
        // 39.9 to 59.1.
        Assert.InRange(before - MainCharacter.CURHP, 3.9f, 6.1f);
        before = MainCharacter.CURHP;
        Game.Spawn(level.EnemySpellTransform.GetComponent<EvilWormSpell>().bullitPrefab, 0, 0, "efballBoss");
        Game.Run(0.04f);
        Assert.InRange(before - MainCharacter.CURHP, 39.9f, 59.1f);
    }

    [Fact]
    public void XpLevelsTheCharacterUpAndOffersItsPoint()
    {
        Game.Arena();
        var character = Game.Find<MainCharacter>();
        Assert.Equal(5, GameControl.Instance.LowLevelXPModifier);
        Assert.False(character.LevelUpButton.activeSelf);
        // Setting 110 XP at level 1 levels the character up. XP resets to 0, MAXXP becomes 120,
        // and LowLevelXPModifier falls by 0.25, from 5 to 4.75.
        MainCharacter.CURXP = 110;
        Game.Run(0.04f);
        Assert.Equal(2, MainCharacter.CLEVEL);
        Assert.Equal(2f, PlayerPrefs.GetFloat("CharacterLevel"));
        Assert.Equal(0, MainCharacter.CURXP);
        Assert.Equal(120, MainCharacter.MAXXP, 3);
        Assert.Equal(4.75f, GameControl.Instance.LowLevelXPModifier);
        Assert.True(character.LevelUpButton.activeSelf);
        MainCharacter.CURHP = 50;
        MainCharacter.CUREP = 50;
        Game.Run(1);
        // Regeneration restores about 1 HP and 1 energy per second at these values. At roughly 51
        // HP, a health bar of 0.5 points to a maximum near 100.
        Assert.InRange(MainCharacter.CURHP, 50.9f, 51.1f);
        Assert.InRange(MainCharacter.CUREP, 50.9f, 51.1f);
        Assert.Equal(0.5f, character.Healthbar.fillAmount, 1);
        Assert.Equal("Level: 1", character.LevelText.text);
    }

    [Fact]
    public void AutolevelSpendsOnTheLowestStatsAndLevel99HidesTheXpBar()
    {
        // Autolevel spends all 98 points at level 99 on the lowest stats. With Damage already at
        // 1, Stamina ends at 13 and CriticalRate at 12, with none left unspent.
        Game.Arena(() => { PlayerPrefs.SetFloat("Autolevel", 1); PlayerPrefs.SetFloat("CharacterLevel", 99); PlayerPrefs.SetFloat("Damage", 1); });
        Assert.Equal(0f, GameControl.Instance.UnspentPoints());
        Assert.Equal(13f, PlayerPrefs.GetFloat("Stamina"));
        Assert.Equal(12f, PlayerPrefs.GetFloat("CriticalRate"));
        Assert.Equal(1, GameControl.Instance.LowLevelXPModifier);
        Assert.Equal(230, MainCharacter.MAXHP, 2);
        Assert.False(Game.Find<MainCharacter>().XPBarWhole.activeSelf);
    }

    [Fact]
    public void DeathReportsAndKeepsTheHighScoreSavesTheRunAndEnds()
    {
        // A saved high score of 50 is not beaten by 40. The leaderboard still receives 40,
        // HighScore stays 50, NewHighScore stays 0, and the run's score and level go to TempScore
        // and TempLevel.
        Game.Arena(() => PlayerPrefs.SetFloat("HighScore", 50));
        Game.Run(0.1f);
        MainCharacter.SCORE = 40;
        LevelControl.CURLEVEL = 3;
        MainCharacter.CURHP = -5;
        string log = Game.Log(() => Game.Run(0.04f));
        Assert.Contains("score 40 to YOUR_LEADERBOARD_SCORE_NORMAL_ID", log);
        Assert.Equal(3, Game.Scene);
        Assert.Equal(50f, PlayerPrefs.GetFloat("HighScore"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("NewHighScore"));
        Assert.Equal(40f, PlayerPrefs.GetFloat("TempScore"));
        Assert.Equal(3f, PlayerPrefs.GetFloat("TempLevel"));

        // The second run scores 70, which beats 50, so both HighScore and NewHighScore are
        // updated.
        GameControl.Instance.StartNewGameBool = true;
        Game.Run(0.1f);
        MainCharacter.SCORE = 70;
        MainCharacter.CURHP = -5;
        Game.Run(0.04f);
        Assert.Equal(70f, PlayerPrefs.GetFloat("HighScore"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("NewHighScore"));
    }
}
