using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using A = GameAssets;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the start program as a player would: boot through the Loading scene, taps, waits and presses.
static class Play
{
    public static StringWriter Log;
    public static readonly Vector2 Centre = new Vector2(540, 960);

    public static string NewFolder()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Boots with a fresh save folder (unless kept) and a remote config file holding the JSON: none when null, unreadable when empty.
    // `saved` changes the save before the Game scene loads it.
    public static void Boot(string remoteConfig = "{}", Action saved = null, bool keepSaves = false, string scene = "Game")
    {
        Log = new StringWriter();
        Console.SetOut(Log);
        string file = remoteConfig == null ? null : Path.Combine(NewFolder(), "remote.json");
        if (remoteConfig?.Length > 0) File.WriteAllText(file, remoteConfig);
        Environment.SetEnvironmentVariable("REMOTE_CONFIG", file);
        if (!keepSaves) EngineHost.PersistentDataPath = NewFolder();
        Program.Boot(scene);
        if (saved != null)
        {
            A.savable.Load();
            saved();
            A.savable.Save();
        }
        Assert.True(Program.RunUntilLoaded());
        EngineHost.Run(0.5f);
    }

    public static Juicy.Cohort Cohort()
    {
        Juicy.Cohort cohort = null;
        Juicy.JalvaTix.AddSetCohortListener(c => cohort = c);
        return cohort;
    }

    public static void Tap() => Program.Tap(Centre);
    public static void Wait(float seconds) => EngineHost.Run(seconds);

    public static void Press(string name, int index = 0) => Assert.StartsWith("pressed", Program.Press(name, index));

    public static List<UnitScript> Balls => Raycaster.instance.listOfInstObjects;

    public static string Material(UnitScript ball) => ball.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.name;

    public static bool Shows(string name)
    {
        var look = Program.Look();
        return look.Contains("  " + name + ":") || look.Contains("  " + name + "\n");
    }

    public static string Text(string name)
    {
        var line = Program.Look().Split('\n').FirstOrDefault(l => l.StartsWith("  " + name + ": "));
        return line?.Substring(name.Length + 4).Trim('"');
    }

    public static bool Open(Holder_UIScene screen) => screen.subCanvases[0].gameObject.activeSelf;

    public static void WaitForShape()
    {
        for (int i = 0; i < 600 && !Raycaster.instance.raycastIsCreated; i++) EngineHost.Step();
    }

    // Wins the part on screen: every ball takes one colour, so the next throw covers the shape.
    public static void WinPart()
    {
        WaitForShape();
        foreach (var ball in Balls) ball.ChangeColor(0);
        Tap();
        Wait(2);
    }

    // The next throw lands on a ball of its own colour, so it spends a ball and recolours nothing.
    public static void ThrowWithoutEffect()
    {
        Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(Centre), out var hit, 15f, 1 << A.BallLayer));
        PlayerClick.instance.colorOfThrowBall = hit.collider.GetComponent<UnitScript>().color;
        Tap();
    }

    public static int Count(string logText) => Log.ToString().Split(logText).Length - 1;

    // Throws the finishing ball and waits for the next part, or for the end screen after the last part.
    public static void ThrowFinishingBall()
    {
        Tap();
        Wait(5);
    }
}
