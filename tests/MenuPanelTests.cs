/*
 * Exercises the options and store panels and the services behind them. Each test launches with
 * chosen saves and opens a panel by raising its GameControl flag and running frames. It then calls
 * the panel's button methods directly and checks PlayerPrefs and the UI. Play Games reports are
 * checked through the text that Game.Log captures. Paid purchases fail unless
 * UnityPurchasing.TestPaymentsSucceed is set.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Sound settings, options, store, rewarded ad, purchases, Play Games.
public class MenuPanelTests
{
    /// <summary>
    /// The flag is only read during frames, so 0.04 s is run before the Options component is taken
    /// from the panel.
    /// </summary>
    static Options OpenOptions()
    {
        GameControl.Instance.OptionsBool = true;
        Game.Run(0.04f);
        return GameControl.Instance.OptionsMenu.GetComponent<Options>();
    }

    /// <summary>
    /// Same pattern as OpenOptions, using StoreBool and the store panel.
    /// </summary>
    static Store OpenStore()
    {
        GameControl.Instance.StoreBool = true;
        Game.Run(0.04f);
        return GameControl.Instance.StoreMenu.GetComponent<Store>();
    }

    [Fact]
    public void SoundSourcesFollowTheSavedTogglesAndVolumes()
    {
        // Both toggles are saved as 0, so the launch must leave music stopped and effects muted.
        Game.Launch(() => { PlayerPrefs.SetInt("Music", 0); PlayerPrefs.SetInt("Effects", 0); });
        AudioSource music = Game.Find<MusicControl>().MusicAudio, effects = Game.Find<EffectsControl>().EffectsAudio;
        Assert.False(music.isPlaying);
        Assert.True(effects.mute);
        Options options = OpenOptions();
        // Each toggle flips its saved state. Slider values reach the audio sources only after the
        // next frames, which is why the test runs 0.04 s before the checks.
        options.Music();
        options.Effects();
        options.MusicSliderFunction(0.3f);
        options.EffectsSliderFunction(0.4f);
        Game.Run(0.04f);
        Assert.True(music.isPlaying);
        Assert.False(effects.mute);
        Assert.Equal(0.3f, music.volume);
        Assert.Equal(0.4f, effects.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        // A second Music call turns music off again and also makes its slider non-interactive.
        options.Music();
        Game.Run(0.04f);
        Assert.False(music.isPlaying);
        Assert.False(options.MusicSlider.interactable);
    }

    [Fact]
    public void OptionsShowTheSavesAndTheirButtonsSave()
    {
        // At CharacterLevel 99 with no stat spent, 98 points are shown as available. HealthBars is
        // seeded on by the first launch, and Autolevel starts off.
        Game.Launch(() => { PlayerPrefs.SetFloat("MusicVolume", 0.6f); PlayerPrefs.SetFloat("CharacterLevel", 99); PlayerPrefs.SetFloat("BossMode", 1); });
        Options options = OpenOptions();
        Assert.Equal(0.6f, options.MusicSlider.value);
        Assert.Equal("Boss Mode On", options.BossModeButton1.text);
        Assert.Equal("Enemy Healthbars On", options.HBButton.text);
        Assert.Equal("Autoleveling Off", options.ALButton.text);
        Assert.True(options.BMB1.activeSelf);
        Assert.Equal("Points Available: 98", options.Unspent.text);
        // Each button flips its saved flag: HealthBars goes from 1 to 0, Autolevel from 0 to 1,
        // and BossMode from 1 to 0.
        options.HealthBars();
        options.Autolevel();
        options.BossMode();
        Assert.Equal(0f, PlayerPrefs.GetFloat("HealthBars"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Autolevel"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("BossMode"));
        options.SoundButton();
        Assert.True(options.SoundButtonObject.activeSelf);
        options.BackButton();
        // The save is written directly before reopening, so the check shows that the panel reads
        // HealthBars again on every open and that the sound sub-panel starts hidden.
        PlayerPrefs.SetFloat("HealthBars", 1);
        Game.Run(0.04f);
        options = OpenOptions();
        Assert.Equal("Enemy Healthbars On", options.HBButton.text);
        Assert.False(options.SoundButtonObject.activeSelf);
    }

    [Fact]
    public void StatPointsGoUpOnlyWithUnspentPointsAndDownTo0AndRecomputeInTheArena()
    {
        // StoreCharacterStats at 1 gives exactly one point here. DamageUp uses it, so StaminaUp
        // finds none and Stamina stays 0.
        Game.Arena(() => PlayerPrefs.SetFloat("StoreCharacterStats", 1));
        Options options = OpenOptions();
        Assert.True(options.UnspentPoints.activeSelf);
        options.DamageUp();
        options.StaminaUp();
        Assert.Equal(1f, PlayerPrefs.GetFloat("Damage"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Stamina"));
        Assert.False(options.UnspentPoints.activeSelf);
        // CDamage is recomputed immediately in the arena: the base of 1 plus 0.1 for the one
        // Damage point gives 1.1.
        Assert.Equal(1.1f, MainCharacter.CDamage, 4);
        // Down buttons stop at 0. The second DamageDown and the ArmorDown change nothing, and the
        // single point returns to the pool.
        options.DamageDown();
        options.DamageDown();
        options.ArmorDown();
        Assert.Equal(0f, PlayerPrefs.GetFloat("Damage"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Armor"));
        Assert.Equal(1f, MainCharacter.CDamage);
        Assert.Equal("Points Available: 1", options.Unspent.text);
    }

    [Fact]
    public void StoreTextsFollowCoinsAndLevelsAndPurchasesTakeTheirPrice()
    {
        // With 6000 coins and Bigger Weapons at level 2, shown as 250%, that item is drawn in
        // bright red while the experience item is drawn in dark red.
        Game.Launch(() => { PlayerPrefs.SetFloat("Coins", 6000); PlayerPrefs.SetFloat("StoreBiggerWeapons", 2); });
        Store store = OpenStore();
        Assert.Equal("6000", store.Coins.text);
        Assert.Equal("Bigger Weapons\n250%", store.BiggerW.text);
        Assert.True(store.BiggerWeaponPriceObject.activeSelf);
        Assert.Equal((Color)new Color32(255, 0, 0, 255), store.BiggerW.color);
        Assert.Equal((Color)new Color32(133, 0, 0, 255), store.XPM.color);
        Assert.Equal("Experience 200%", store.XPM.text);

        // Buying costs 5000 coins, so 6000 becomes 1000. The purchase prints the Bigger Weapons
        // achievement id. Level 3 is the cap, so the text switches to Sold Out, the price is
        // hidden and the dark colour is used.
        string log = Game.Log(() => store.BW());
        Assert.Equal(1000f, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(3f, PlayerPrefs.GetFloat("StoreBiggerWeapons"));
        Assert.Contains("YOUR_ACHIEVEMENT_BIGGER_WEAPONS_ID", log);
        Assert.True(store.PurchaseSuccessfull.activeSelf);
        store.PurchaseS();
        Assert.False(store.PurchaseSuccessfull.activeSelf);
        Assert.Equal("Bigger Weapons *Sold Out*", store.BiggerW.text);
        Assert.False(store.BiggerWeaponPriceObject.activeSelf);
        Assert.Equal((Color)new Color32(133, 0, 0, 255), store.BiggerW.color);

        // FiveCSP costs 700, so 1000 becomes 300 and one stat point is bought.
        store.FiveCSP();
        Assert.Equal(300f, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("StoreCharacterStats"));
    }

    [Fact]
    public void ShortCoinsOpenTheCoinPanelAndAnItemAtItsLimitSellsNoMore()
    {
        // Faster Weapons at 2 and Helper Worms at 3 are already capped. FW and HW therefore change
        // neither the coins nor the levels, and they do not raise the coin-purchase flag.
        Game.Launch(() => { PlayerPrefs.SetFloat("Coins", 20000); PlayerPrefs.SetFloat("StoreFasterWeapons", 2); PlayerPrefs.SetFloat("StoreHelperWorm", 3); });
        Store store = OpenStore();
        Assert.Equal("Faster Weapons\n*Sold Out*", store.FasterW.text);
        Assert.Equal("Helper Worms\n*Sold Out*", store.HelperW.text);
        store.FW();
        store.HW();
        Assert.Equal(20000f, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("StoreFasterWeapons"));
        Assert.False(GameControl.Instance.PurchaseCoinsBool);
        // Two experience upgrades together cost 15000, taking the coins from 20000 to 5000. TenCSP
        // then costs 3000, leaving 2000.
        store.E();
        store.E();
        Assert.Equal(5000f, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(3f, PlayerPrefs.GetFloat("StoreExpirenceModifier"));
        store.TenCSP();
        Assert.Equal(2000f, PlayerPrefs.GetFloat("Coins"));
        // With 2000 coins, both SW and TwentyFiveCSP are refused: the coins and stats stay as they
        // were, PurchaseCoinsBool is set, and the coin panel opens on the next frames.
        store.SW();
        store.TwentyFiveCSP();
        Assert.Equal(2000f, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(5f, PlayerPrefs.GetFloat("StoreCharacterStats"));
        Assert.True(GameControl.Instance.PurchaseCoinsBool);
        Game.Run(0.04f);
        Assert.True(GameControl.Instance.PurchaseCoinsMenu.activeSelf);
    }

    [Fact]
    public void WatchedAdAddsItsCoins()
    {
        Game.Launch();
        Store store = OpenStore();
        Assert.True(store.GetCoinsButton.activeSelf);
        // Starting from zero coins, GetCoins must end with exactly 100.
        store.GetCoins();
        Assert.Equal(100f, PlayerPrefs.GetFloat("Coins"));
    }

    [Fact]
    public void CoinAndNoAdsPurchasesGrantOnlyWhenPaid()
    {
        Game.Launch();
        Store store = OpenStore();
        Assert.True(store.NoAdsButton1.activeSelf);
        // With payments failing by default, neither the coins nor the Ads flag change.
        store.Dollar5();
        store.BuyNoAds();
        Assert.Equal(0f, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Ads"));
        UnityPurchasing.TestPaymentsSucceed = true;
        try
        {
            store.Dollar5();
            store.Dollar10();
            store.Dollar25();
            store.Dollar50();
            store.BuyNoAds();
        }
        finally { UnityPurchasing.TestPaymentsSucceed = false; }
        // The four coin packs together add 90000, and BuyNoAds saves Ads as 1. After a frame, both
        // no-ads buttons are hidden.
        Assert.Equal(90000f, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Ads"));
        Game.Run(0.04f);
        Assert.False(store.NoAdsButton1.activeSelf);
        Assert.False(store.NoAdsButton2.activeSelf);
    }

    [Fact]
    public void PlayGamesSignsInOpensItsPagesAndReportsOnlyAfterSignIn()
    {
        Game.Launch(() => PlayerPrefs.SetFloat("Coins", 20000));
        // Before the store is opened, reporting an achievement prints no id, so reports are only
        // expected after sign-in.
        string early = Game.Log(() => GPServices.Instance.AchievementFasterWeapons());
        Assert.DoesNotContain("YOUR_ACHIEVEMENT_FASTER_WEAPONS_ID", early);
        Store store = OpenStore();
        Assert.True(Social.localUser.authenticated);
        string log = Game.Log(() =>
        {
            store.FW();
            OpenOptions().ShowGLB();
            GameControl.Instance.OptionsMenu.GetComponent<Options>().ShowGA();
        });
        // Once signed in, the Faster Weapons purchase prints its id, and ShowGLB and ShowGA print
        // their page-opened lines.
        Assert.Contains("YOUR_ACHIEVEMENT_FASTER_WEAPONS_ID", log);
        Assert.Contains("leaderboard page opened", log);
        Assert.Contains("achievements page opened", log);
    }
}
