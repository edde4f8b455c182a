/*
 * The start program: builds the assets, registers the scenes (Loading at index 0, then Game and
 * Sample), loads Loading, and then runs frames on commands read one per line from standard input.
 * Saves go to $SAVE_DIR, or else to ~/.local/share/BallShapeGame/ (the local application data
 * folder). The tests drive the same code through Boot, RunUntilLoaded and Execute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const string Usage =
        "commands: tap X Y | drag X1 Y1 X2 Y2 | wait SECONDS | press NAME [INDEX] | look | offline | online | quit";

    public static void Main(string[] args)
    {
        string sceneName = args.Length > 0 ? args[0] : "Game";
        if (sceneName != "Game" && sceneName != "Sample")
        {
            Console.Error.WriteLine("usage: dotnet run --project start [-- Game|Sample]");
            Environment.ExitCode = 2;
            return;
        }

        EngineHost.PersistentDataPath = SaveFolder();
        Boot(sceneName);
        if (!RunUntilLoaded())
        {
            Console.WriteLine("the " + sceneName + " scene did not load");
        }
        EngineHost.Run(0.5f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Execute(line))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
    }

    /// <summary>$SAVE_DIR if set, else BallShapeGame in the local application data folder
    /// (~/.local/share on Linux). The folder is created.</summary>
    public static string SaveFolder()
    {
        string dir = Environment.GetEnvironmentVariable("SAVE_DIR");
        if (string.IsNullOrEmpty(dir))
        {
            string data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            dir = Path.Combine(data, "BallShapeGame");
        }
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Resets the engine, the SDK and Remote Config (keeping the save folder), builds the assets,
    /// registers Loading (index 0), Game and Sample, and loads Loading, whose
    /// LoadSceneWhenCohortSet then loads sceneName. Runs no frame.</summary>
    public static void Boot(string sceneName)
    {
        EngineHost.Reset();
        Juicy.JalvaTix.Reset();
        Firebase.RemoteConfig.FirebaseRemoteConfig.Reset();
        EngineHost.BuildAssets(GameAssets.Build);
        EngineHost.RegisterScene("Loading", () => LoadingScene.Build(sceneName));
        EngineHost.RegisterScene("Game", GameScene.Build);
        EngineHost.RegisterScene("Sample", SampleScene.Build);
        EngineHost.LoadFirstScene();
    }

    /// <summary>Runs frames until the Loading scene has handed over to the next one. The cohort
    /// is answered from a background thread, so this also waits in real time, up to
    /// maxRealSeconds. Returns whether the next scene is active.</summary>
    public static bool RunUntilLoaded(float maxRealSeconds = 10f)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(maxRealSeconds);
        while (SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (DateTime.UtcNow > end)
            {
                return false;
            }
            EngineHost.Step();
            Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>Echoes and runs one command line. Returns false on quit.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        Console.WriteLine("> " + string.Join(" ", words));

        float[] n = words.Skip(1).Select(ParseNumber).ToArray();
        switch (words[0])
        {
            case "quit":
                return false;
            case "tap" when n.Length == 2 && !n.Any(float.IsNaN):
                Tap(new Vector2(n[0], n[1]));
                break;
            case "drag" when n.Length == 4 && !n.Any(float.IsNaN):
                Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]));
                break;
            case "wait" when n.Length == 1 && n[0] >= 0:
                EngineHost.Run(n[0]);
                break;
            case "press" when words.Length == 2 || (words.Length == 3 && n[1] >= 0 && n[1] == (int)n[1]):
                Console.WriteLine(Press(words[1], words.Length == 3 ? (int)n[1] : 0));
                break;
            case "look" when words.Length == 1:
                Console.Write(Look());
                break;
            case "offline" when words.Length == 1:
                Juicy.DraneVan.AdsStandIn.Online = false;
                Console.WriteLine("ads offline");
                break;
            case "online" when words.Length == 1:
                Juicy.DraneVan.AdsStandIn.Online = true;
                Console.WriteLine("ads online");
                break;
            default:
                Console.WriteLine("? " + Usage);
                break;
        }
        return true;
    }

    private static float ParseNumber(string word)
    {
        float value;
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : float.NaN;
    }

    /// <summary>Touch Began at the point, one frame, Ended, one frame, then half a second.</summary>
    public static void Tap(Vector2 point)
    {
        EngineHost.Touch(TouchPhase.Began, point);
        EngineHost.Step();
        EngineHost.Touch(TouchPhase.Ended, point);
        EngineHost.Step();
        EngineHost.Run(0.5f);
    }

    /// <summary>Touch Began at from, ten Moved frames toward to, Ended at to, then half a
    /// second.</summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        const int moves = 10;
        EngineHost.Touch(TouchPhase.Began, from);
        EngineHost.Step();
        for (int i = 1; i <= moves; i++)
        {
            float k = (float)i / moves;
            EngineHost.Touch(TouchPhase.Moved, new Vector2(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k));
            EngineHost.Step();
        }
        EngineHost.Touch(TouchPhase.Ended, to);
        EngineHost.Step();
        EngineHost.Run(0.5f);
    }

    /// <summary>Invokes the onClick of the index-th active Button on an object named name (in
    /// hierarchy order, as look lists them) and runs half a second. Returns what happened, or
    /// why nothing did.</summary>
    public static string Press(string name, int index = 0)
    {
        List<GameObject> named = AllObjects().Where(g => g.name == name).ToList();
        if (named.Count == 0)
        {
            return "no such object: " + name;
        }
        List<Button> buttons = named.Select(g => g.GetComponent<Button>()).Where(b => b != null).ToList();
        if (buttons.Count == 0)
        {
            return name + " has no Button";
        }
        List<Button> active = buttons.Where(b => b.gameObject.activeInHierarchy && b.enabled).ToList();
        if (active.Count == 0)
        {
            return name + " is not active";
        }
        if (index >= active.Count)
        {
            return "only " + active.Count + " active " + name;
        }
        Button button = active[index];
        if (!button.interactable)
        {
            return name + " is not interactable";
        }
        button.onClick.Invoke();
        EngineHost.Run(0.5f);
        return "pressed " + name + (index > 0 ? " " + index : "");
    }

    /// <summary>The active texts and buttons in hierarchy order, and the count of active balls
    /// (UnitScript objects) per material name.</summary>
    public static string Look()
    {
        StringBuilder texts = new StringBuilder();
        StringBuilder buttons = new StringBuilder();
        foreach (GameObject g in AllObjects().Where(o => o.activeInHierarchy))
        {
            TextMeshProUGUI tmp = g.GetComponent<TextMeshProUGUI>();
            if (tmp != null && tmp.enabled)
            {
                texts.AppendLine("  " + g.name + ": " + Quote(tmp.text));
            }
            Text text = g.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                texts.AppendLine("  " + g.name + ": " + Quote(text.text));
            }
            Button button = g.GetComponent<Button>();
            if (button != null && button.enabled)
            {
                buttons.AppendLine("  " + g.name + (button.interactable ? "" : " (not interactable)"));
            }
        }

        Dictionary<string, int> balls = new Dictionary<string, int>();
        foreach (UnitScript ball in UnityEngine.Object.FindObjectsOfType<UnitScript>())
        {
            if (!ball.gameObject.activeInHierarchy)
            {
                continue;
            }
            Transform t = ball.transform;
            MeshRenderer renderer = t.childCount > 0 ? t.GetChild(0).GetComponent<MeshRenderer>() : ball.GetComponent<MeshRenderer>();
            string material = renderer != null && renderer.sharedMaterial != null ? renderer.sharedMaterial.name : "(none)";
            balls[material] = balls.TryGetValue(material, out int count) ? count + 1 : 1;
        }

        StringBuilder output = new StringBuilder();
        output.Append("texts:\n").Append(texts);
        output.Append("buttons:\n").Append(buttons);
        output.Append("balls: ").Append(balls.Values.Sum());
        foreach (var pair in balls.OrderBy(p => p.Key, StringComparer.Ordinal))
        {
            output.Append(" | ").Append(pair.Key).Append(' ').Append(pair.Value);
        }
        return output.Append('\n').ToString();
    }

    private static string Quote(string s)
    {
        return "\"" + (s ?? "").Replace("\n", "\\n") + "\"";
    }

    /// <summary>The scene objects in hierarchy order: the roots of the active components, each
    /// followed by all its children (inactive ones included) depth first. An inactive root and
    /// its children are not listed.</summary>
    private static List<GameObject> AllObjects()
    {
        List<Transform> roots = new List<Transform>();
        HashSet<Transform> seen = new HashSet<Transform>();
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            Transform root = c.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            if (seen.Add(root))
            {
                roots.Add(root);
            }
        }
        List<GameObject> all = new List<GameObject>();
        foreach (Transform root in roots)
        {
            AddWithChildren(root, all);
        }
        return all;
    }

    private static void AddWithChildren(Transform t, List<GameObject> all)
    {
        all.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
        {
            AddWithChildren(t.GetChild(i), all);
        }
    }
}
