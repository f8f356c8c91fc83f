// Drives the example's scenes through the host loop, as a launch and a player would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>A fresh launch from scene 0, seeded, with empty saves or the given ones.</summary>
    public static void Launch(Action saves = null)
    {
        // A new process starts with the scripts' statics at their initial values.
        LevelControl.CURLEVEL = 1;
        LevelControl.KillCount = LevelControl.TempKillCount = 0;
        LevelControl.BossAlive = LevelControl.DeadBossBool = false;
        MainCharacter.SCORE = 0;
        MainCharacter.DEAD = false;
        Move.DWPOSITION = Vector3.zero;
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Host.PrefsFile = null;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Host.Reset();
        saves?.Invoke();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Host.Frame();
    }

    /// <summary>Launches and goes on to the arena, half a second into its countdown (the weapons'
    /// cooldowns are static and run down meanwhile).</summary>
    public static void Arena(Action saves = null)
    {
        Launch(saves);
        Run(0.5f);
        Assert.Equal(2, Scene);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < (int)Math.Round(seconds / Host.Step); i++) Host.Frame();
        Assert.Empty(Host.Errors);
    }

    public static int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;

    public static T Find<T>() where T : Component => Program.Find<T>();

    public static int Count(string tag) => Host.SceneObjects().Count(o => o.tag == tag);

    public static GameObject Player => GameObject.FindWithTag("DeathWorm");

    public static Transform Spawn(Transform prefab, float x, float z, string tag = null)
    {
        Transform t = UnityEngine.Object.Instantiate(prefab, new Vector3(x, 1, z), Quaternion.identity);
        if (tag != null) t.gameObject.tag = tag;
        return t;
    }

    /// <summary>What the scripts log while the action runs.</summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }
}
