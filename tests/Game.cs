// Drives the example's scenes through the host loop, as a launch and a player would.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>A launch from scene 0 with empty saves (or with the given ones), seeded.</summary>
    public static void Launch(System.Action saves = null)
    {
        Host.PrefsFile = null;
        Random.InitState(7);
        Scenes.Register();
        Host.Reset();
        saves?.Invoke();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Host.Frame();
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Mathf.CeilToInt(seconds / Host.Step); i++) Host.Frame();
        Assert.Empty(Host.Errors);
    }

    public static int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;

    public static T Find<T>() where T : Component =>
        Host.SceneObjects().Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>Launches and plays on to the arena with its countdown over.</summary>
    public static void Arena(System.Action saves = null)
    {
        Launch(saves);
        Run(0.1f);
        Assert.Equal(2, Scene);
        Run(4.1f);
    }
}
