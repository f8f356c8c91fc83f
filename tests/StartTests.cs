/*
 * Covers launch and the typed console buttons. A first launch with empty saves writes default
 * settings and reaches the arena with GameControl, Play Games services and the character present.
 * Saves written before scene 0 loads survive the launch. Program.PressButton presses a method on a
 * panel that is shown, prints that panel, and refuses a button that is not shown without error.
 */
using UnityEngine;
using Xunit;

// Start.
public class StartTests
{
    [Fact]
    public void FirstLaunchSeedsDefaultsAndReachesTheArenaWithServicesAlive()
    {
        // Empty saves, so every value checked next is one seeded by scene 0.
        Game.Launch();
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("StoreBiggerWeapons"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("CharacterLevel"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("HealthBars"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("NewHighScore"));
        Game.Run(0.1f);
        Assert.Equal(2, Game.Scene);
        Assert.True(GameControl.Instance);
        Assert.True(GPServices.Instance);
        Assert.True(Game.Find<MainCharacter>());
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void LaterLaunchKeepsExistingSettings()
    {
        Game.Launch(() =>
        {
            PlayerPrefs.SetFloat("NewHighScore", 1);
            PlayerPrefs.SetFloat("MusicVolume", 0.2f);
            PlayerPrefs.SetFloat("Coins", 42);
        });
        Assert.Equal(1f, PlayerPrefs.GetFloat("NewHighScore"));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(42f, PlayerPrefs.GetFloat("Coins"));
    }

    [Fact]
    public void TypedButtonPressesTheShownScriptAndPrintsItsPanel()
    {
        Game.Arena();
        MainCharacter.CURHP = -5;
        Game.Run(0.1f);
        Assert.Equal(3, Game.Scene);
        // Two frames are needed before the store panel is shown and printed with its texts.
        string log = Game.Log(() => { Program.PressButton("MainMenu.LoadStore"); Program.Frame(); Program.Frame(); });
        Assert.True(GameControl.Instance.StoreMenu.activeSelf);
        Assert.Contains("pressed MainMenu.LoadStore", log);
        Assert.Contains("Store: Coins \"0\" | SPfive \"Stat Points +1\"", log);

        // In scene 3 the options panel is not shown, so its ExitButton is refused. No quit is
        // requested and no error is recorded.
        log = Game.Log(() => { Program.PressButton("Options.ExitButton"); Program.Frame(); });
        Assert.Contains("no button Options.ExitButton is shown", log);
        Assert.False(Host.QuitRequested);
        Assert.Empty(Host.Errors);
    }
}
