using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs, played through the example's scenes as the start plays them.
/// </summary>
public class GameTests
{
    static string log;

    /// <summary>Starts afresh and plays the commands, keeping what the game printed.</summary>
    static void play(params string[] commands)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string c in commands) Program.command(c);
        }
        finally
        {
            Console.SetOut(console);
            log += output.ToString();
        }
    }

    static void start(string prefs = null)
    {
        log = "";
        UnityEngine.Random.InitState(1);
        play();
        Program.start(prefs);
    }

    static T find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    [Fact]
    public void crystalsAddUpInSavedPrefs()
    {
        start();
        play("wait 2");
        DataManager.instance.addCry(40);
        DataManager.instance.addCry(-15);
        Assert.Equal(25, ObscuredPrefs.GetInt("fuckingCry"));
    }
}
