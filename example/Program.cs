// The start: plays the Unity player's part. `dotnet run --project example` runs in real time with
// the keyboard (arrows or WASD, 1/2/3 to fire, Esc for options); `-- N` runs N game seconds unpaced.
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    const int FramesPerSecond = 50;

    public static void Main(string[] args)
    {
        Host.PrefsFile = "playerprefs.txt";
        Scenes.Register();
        Host.Reset();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        int limit = args.Length > 0 ? int.Parse(args[0]) * FramesPerSecond : int.MaxValue;
        bool keys = args.Length == 0 && !Console.IsInputRedirected;
        var clock = Stopwatch.StartNew();
        int heldFrames = 0;
        for (int frame = 1; frame <= limit && !Host.QuitRequested; frame++)
        {
            if (keys)
            {
                while (clock.Elapsed.TotalSeconds < frame * Host.Step) System.Threading.Thread.Sleep(1);
                if (Console.KeyAvailable) { Press(Console.ReadKey(true).Key); heldFrames = 12; }
                else if (heldFrames > 0 && --heldFrames == 0) Release();
            }
            Host.Frame();
            if (frame % FramesPerSecond == 0) Console.WriteLine(Status(frame / FramesPerSecond));
        }
        Host.Shutdown();
    }

    static void Press(ConsoleKey key)
    {
        Release();
        switch (key)
        {
            case ConsoleKey.LeftArrow: case ConsoleKey.A: Input.SetAxis("Horizontal", -1); break;
            case ConsoleKey.RightArrow: case ConsoleKey.D: Input.SetAxis("Horizontal", 1); break;
            case ConsoleKey.UpArrow: case ConsoleKey.W: Input.SetAxis("Vertical", 1); break;
            case ConsoleKey.DownArrow: case ConsoleKey.S: Input.SetAxis("Vertical", -1); break;
            case ConsoleKey.D1: case ConsoleKey.D2: case ConsoleKey.D3: Input.SetKey(((int)key - (int)ConsoleKey.D0).ToString(), true); break;
            case ConsoleKey.Escape: Input.PressKey(KeyCode.Escape); break;
        }
    }

    static void Release()
    {
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        foreach (string k in new[] { "1", "2", "3" }) Input.SetKey(k, false);
    }

    public static string Status(int second)
    {
        int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        string line = $"{second,4}s scene {scene}";
        LevelControl level = Host.SceneObjects().Select(o => o.GetComponent<LevelControl>()).FirstOrDefault(c => c != null);
        if (level == null) return line + $" | coins {PlayerPrefs.GetFloat("Coins")}";
        int enemies = Host.SceneObjects().Count(o => o.GetComponent<EvilWormMelee>() != null || o.GetComponent<EvilWormSpell>() != null || o.GetComponent<EvilWormRanged>() != null);
        string stage = level.CountDownUI.activeSelf ? "countdown " + level.CountDownText.text : "level " + LevelControl.CURLEVEL;
        return line + $" | {stage} | score {MainCharacter.SCORE} | coins {level.CoinsText.text} | HP {MainCharacter.CURHP:F0}/{MainCharacter.MAXHP:F0} | energy {MainCharacter.CUREP:F0} | enemies {enemies}";
    }
}
