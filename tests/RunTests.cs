/*
 * Follows a run in the arena: the countdown, the first spawns, level advance from kills, weapon
 * unlocks saved at set levels, and a boss every fourth level-up whose death offers the ad button.
 * It also checks that destroyed helpers are replaced and that the HUD tracks coins and energy.
 * Static LevelControl fields are set directly to jump ahead, and a frame is then run for the game
 * to react.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A run.
public class RunTests
{
    /// <summary>
    /// An object counts as an enemy if it carries any one of the three enemy scripts.
    /// </summary>
    static int Enemies() => Host.SceneObjects().Count(o => o.GetComponent<EvilWormMelee>() || o.GetComponent<EvilWormSpell>() || o.GetComponent<EvilWormRanged>());

    [Fact]
    public void CountdownThenSpawnsAwayFromThePlayerAndKillsAdvanceTheLevel()
    {
        Game.Arena();
        var level = Game.Find<LevelControl>();
        // The text is sampled once per second, giving "3 2 1 GO!". 1.2 s later the UI is hidden,
        // and the first two enemies stand more than 10 units from the player.
        string seen = level.CountDownText.text + " ";
        for (int i = 0; i < 3; i++) { Game.Run(1); seen += level.CountDownText.text + " "; }
        Assert.Equal("3 2 1 GO! ", seen);
        Assert.Equal(0, Enemies());
        Game.Run(1.2f);
        Assert.False(level.CountDownUI.activeSelf);
        Assert.Equal(2, Enemies());
        Assert.Equal(0, LevelControl.Summon);
        foreach (GameObject o in Host.SceneObjects().Where(o => o.layer == Scenes.EnemyLayer))
            Assert.True(Vector3.Distance(o.transform.position, Game.Player.transform.position) > 10);

        LevelControl.CURLEVEL = 5;
        // With 7 kills at level 5, the level advances once and the extra 2 kills carry over.
        // Reaching level 6 saves ElectricBall but not Bomb.
        LevelControl.TempKillCount = 7;
        Game.Run(0.02f);
        Assert.Equal(6, LevelControl.CURLEVEL);
        Assert.Equal(2, LevelControl.TempKillCount);
        Assert.Equal(1f, PlayerPrefs.GetFloat("ElectricBall"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Bomb"));
        Assert.Equal("Score: 0", level.ScoreText.text);
    }

    [Fact]
    public void WeaponUnlocksAreSavedFromTheirLevels()
    {
        Game.Arena();
        // 4.1 s clears the countdown. Level 10 then saves Bomb, and level 40 saves FireBall and
        // the second levels of the other two weapons.
        Game.Run(4.1f);
        LevelControl.CURLEVEL = 10;
        LevelControl.TempKillCount = 10;
        Game.Run(0.02f);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Bomb"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("FireBall"));
        LevelControl.CURLEVEL = 40;
        LevelControl.TempKillCount = 40;
        Game.Run(0.02f);
        Assert.Equal(1f, PlayerPrefs.GetFloat("FireBall"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("ElectricBall"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("Bomb"));
    }

    [Fact]
    public void BossAfterFourLevelUpsAndItsDeathOpensTheNextBracketAndTheAdOffer()
    {
        Game.Arena();
        var level = Game.Find<LevelControl>();
        Game.Run(4.1f);
        for (int i = 0; i < 4; i++)
        {
            Assert.False(LevelControl.BossAlive);
            // Setting the kills equal to the level advances exactly one level per pass. After four
            // passes, level 5 has a living boss.
            LevelControl.TempKillCount = LevelControl.CURLEVEL;
            Game.Run(0.02f);
        }
        Assert.True(LevelControl.BossAlive);
        Assert.Equal(5, LevelControl.CURLEVEL);
        Game.Run(0.02f);
        GameObject boss = Host.SceneObjects().Single(o => o.tag == "emeleeBoss");
        Assert.False(level.GetCoinsButton.activeSelf);

        // The boss may carry any of the three enemy scripts, so Kill is tried on each. Its death
        // moves to level 6 and sets Summon to 3.
        boss.GetComponent<EvilWormMelee>()?.Kill();
        boss.GetComponent<EvilWormSpell>()?.Kill();
        boss.GetComponent<EvilWormRanged>()?.Kill();
        Game.Run(0.02f);
        Assert.False(LevelControl.BossAlive);
        Assert.Equal(6, LevelControl.CURLEVEL);
        Assert.Equal(3, LevelControl.Summon);
        Game.Run(0.02f);
        Assert.True(level.GetCoinsButton.activeSelf);
        // The ad button appears a frame after the boss dies, and GetCoins hides it again.
        level.GetCoins();
        Game.Run(0.02f);
        Assert.False(level.GetCoinsButton.activeSelf);
    }

    [Fact]
    public void HelpersArePlacedAndReplacedAndTheDisplayFollowsTheState()
    {
        // StoreHelperWorm at 3 places three helpers, tagged M, S and R. A destroyed helper is
        // replaced by a new object within 0.04 s.
        Game.Arena(() => { PlayerPrefs.SetFloat("StoreHelperWorm", 3); PlayerPrefs.SetFloat("Coins", 123456); PlayerPrefs.SetFloat("ElectricBall", 2); });
        var level = Game.Find<LevelControl>();
        GameObject helper = GameObject.FindWithTag("HelperM");
        Assert.True(helper);
        Assert.True(GameObject.FindWithTag("HelperS"));
        Assert.True(GameObject.FindWithTag("HelperR"));
        Object.Destroy(helper);
        Game.Run(0.04f);
        Assert.True(GameObject.FindWithTag("HelperM"));
        Assert.NotSame(helper, GameObject.FindWithTag("HelperM"));

        // 123456 coins are shown as 123K.
        Assert.Equal("123K", level.CoinsText.text);
        Assert.Equal((Color)level.AttackUpgradeButtonColor, level.UIButton2Border.color);
        Assert.False(level.UIButton2AlphaMask.activeSelf);
        // At 15 energy, the electric ball at level 2 shows button 2's alpha mask.
        MainCharacter.CUREP = 15;
        Game.Run(0.02f);
        Assert.True(level.UIButton2AlphaMask.activeSelf);
    }
}
