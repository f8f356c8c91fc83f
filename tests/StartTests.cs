using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchSeedsDefaultsAndReachesTheArenaWithServicesAlive()
    {
        Game.Launch();
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("StoreBiggerWeapons"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("CharacterLevel"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("HealthBars"));
        Game.Run(0.1f);
        Assert.Equal(2, Game.Scene);
        Assert.True(GameControl.Instance);
        Assert.True(GPServices.Instance);
        Assert.True(Game.Find<MainCharacter>());
        Assert.True(Social.localUser.authenticated);
    }
}
