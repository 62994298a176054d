using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh launch of the example for each test, with no stored preferences, nobody logged in and
/// the billing stand-in unpaid; what the stand-ins print is captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter _console = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        if (FB.IsLoggedIn) FB.LogOut();
        File.Delete("facebook-scores.txt");
        Store.paid = false;
        Environment.SetEnvironmentVariable("FB_USER", null);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
    }

    protected static Logic Logic { get { return Logic.GetInstance(); } }

    protected static void Launch()
    {
        Program.Start();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Do(command);
    }

    protected static bool Active(string name)
    {
        return Engine.ActiveObjects.Any(g => g.name == name);
    }

    protected static string Text(string name)
    {
        return Engine.ActiveObjects.First(g => g.name == name && g.GetComponent<Text>() != null).GetComponent<Text>().text;
    }

    protected static string Animation(string name)
    {
        return Engine.ActiveObjects.First(g => g.name == name).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).name;
    }

    /// <summary>Launches with the tutorial already seen and starts a run.</summary>
    protected static void PlayNormalRun(params string[] beforePlay)
    {
        EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
        Launch();
        Do(beforePlay);
        Do("click Play");
    }

    /// <summary>Lays the scene's section of that name so that what stands in its middle (6 units in)
    /// is where the hero is, and runs a frame.</summary>
    protected static Section Lay(string sectionName)
    {
        GameObject prefab = Logic.sectionGenerator.areas.SelectMany(a => a.sectionPrefabs).First(p => p.name == sectionName);
        Section section = Logic.GetSectionGenerator().GetActiveArea().Place(prefab, Logic.hero.transform.position.x - 6);
        Engine.Frame(1f / 60f);
        return section;
    }
}
