// The start: plays the Unity player's part. `dotnet run --project example` runs in real time with
// the keyboard (arrows or WASD, 1/2/3 to fire, Esc for options, Enter to press a button by name);
// `-- N` runs N game seconds unpaced. Ctrl-C ends it as closing the player does: the saves are written.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const int FramesPerSecond = 50;
    static bool pressed, textsDue;
    static List<GameObject> shown = new List<GameObject>();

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
        bool stop = false, typing = false;
        // Ctrl-C ends the loop, which then saves; while a line is typed no frame runs, so it saves at once.
        Console.CancelKeyPress += (sender, e) => { if (typing) Host.Shutdown(); else { e.Cancel = true; stop = true; } };
        for (int frame = 1; frame <= limit && !Host.QuitRequested && !stop; frame++)
        {
            if (keys)
            {
                while (clock.Elapsed.TotalSeconds < frame * Host.Step) System.Threading.Thread.Sleep(1);
                ConsoleKey key = Console.KeyAvailable ? Console.ReadKey(true).Key : 0;
                if (key == ConsoleKey.Enter)
                {
                    Release();
                    clock.Stop();
                    Console.Write("press> ");
                    typing = true;
                    string line = Console.ReadLine();
                    typing = false;
                    if (!string.IsNullOrWhiteSpace(line)) PressButton(line);
                    clock.Start();
                }
                else if (key != 0) { Press(key); heldFrames = 12; }
                else if (heldFrames > 0 && --heldFrames == 0) Release();
            }
            Frame();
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

    /// <summary>Presses a button typed as `Script.Method`, or a slider as `Script.Method value`, as a
    /// click does: calls that public method of the script on an active object of the scene.</summary>
    public static void PressButton(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string[] name = (words.FirstOrDefault() ?? "").Split('.');
        float[] values = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
        Type type = typeof(GameControl).Assembly.GetTypes().FirstOrDefault(t => t.Name == name[0]);
        MethodInfo method = name.Length != 2 || type == null || !type.IsSubclassOf(typeof(MonoBehaviour)) ? null
            : type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).FirstOrDefault(m =>
                m.Name == name[1] && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(values.Select(v => typeof(float))));
        object script = method == null ? null : typeof(Program).GetMethod(nameof(Find)).MakeGenericMethod(type).Invoke(null, null);
        if (script == null || values.Any(float.IsNaN)) { Console.WriteLine($"no button {string.Join(" ", words)} is shown: nothing pressed"); return; }
        Console.WriteLine($"pressed {string.Join(" ", words)}");
        pressed = true;
        try { method.Invoke(script, values.Cast<object>().ToArray()); }
        catch (TargetInvocationException e) { Host.Errors.Add(e.InnerException); Console.Error.WriteLine(e.InnerException); }
    }

    /// <summary>Runs one frame. When a panel opens or a button is pressed, prints one line of texts per
    /// shown panel a frame later, once the panel's scripts have drawn them.</summary>
    public static void Frame()
    {
        Host.Frame();
        List<GameObject> now = Panels();
        if (textsDue) foreach (GameObject panel in now) Console.WriteLine(Texts(panel));
        textsDue = pressed || now.Except(shown).Any();
        pressed = false;
        shown = now;
    }

    static List<GameObject> Panels()
    {
        GameControl game = GameControl.Instance;
        if (game == null) return new List<GameObject>();
        return new[] { game.OptionsMenu, game.StoreMenu, game.PurchaseCoinsMenu }.Where(p => p.activeSelf).ToList();
    }

    /// <summary>The panel's name, then each active Text field's name and text.</summary>
    static string Texts(GameObject panel)
    {
        MonoBehaviour script = panel.GetComponent<MonoBehaviour>();
        IEnumerable<string> texts = script.GetType().GetFields().Where(f => f.FieldType == typeof(Text))
            .Select(f => (f.Name, text: (Text)f.GetValue(script))).Where(t => t.text.gameObject.activeInHierarchy)
            .Select(t => $"{t.Name} \"{t.text.text?.Replace("\n", " ")}\"");
        return $"  {panel.name}: " + string.Join(" | ", texts);
    }

    /// <summary>The first such script on an active object of the scene.</summary>
    public static T Find<T>() where T : Component =>
        Host.SceneObjects().Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    public static string Status(int second)
    {
        int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        string line = $"{second,4}s scene {scene}";
        LevelControl level = Find<LevelControl>();
        string shownParts = string.Concat(Panels().Select(p => $" | {p.name} shown"));
        if (level == null) return line + $" | coins {PlayerPrefs.GetFloat("Coins")}" + shownParts;
        MainCharacter character = Find<MainCharacter>();
        if (character != null && character.LevelUpButton.activeSelf) shownParts += " | LevelUpButton shown";
        if (level.GetCoinsButton.activeSelf) shownParts += " | GetCoinsButton shown";
        int enemies = Host.SceneObjects().Count(o => o.GetComponent<EvilWormMelee>() != null || o.GetComponent<EvilWormSpell>() != null || o.GetComponent<EvilWormRanged>() != null);
        string stage = level.CountDownUI.activeSelf ? "countdown " + level.CountDownText.text : "level " + LevelControl.CURLEVEL;
        return line + $" | {stage} | score {MainCharacter.SCORE} | coins {level.CoinsText.text} | HP {MainCharacter.CURHP:F0}/{MainCharacter.MAXHP:F0} | energy {MainCharacter.CUREP:F0} | enemies {enemies}" + shownParts;
    }
}
