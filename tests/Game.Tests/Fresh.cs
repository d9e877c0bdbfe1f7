using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine's and the game's state is static: every test starts from nothing.</summary>
public abstract class Fresh
{
    static readonly List<(FieldInfo, object)> initial = typeof(Player).Assembly.GetTypes()
        .Where(t => !t.Name.Contains('<'))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains('<'))
        .Select(f => (f, f.GetValue(null))).ToList();

    protected readonly System.IO.StringWriter output = new System.IO.StringWriter();

    protected Fresh()
    {
        Console.SetOut(output);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Social.Reset();
        UnityEngine.Random.InitState(7);
        foreach (var (field, value) in initial) field.SetValue(null, value);
        foreach (var field in typeof(Character).GetFields())
        {
            var h = (Hero)field.GetValue(null);
            field.SetValue(null, new Hero(h.name, h.key, h.maxLv, h.price, h.listSkin));
        }
        Player.hero = Character.spider;
    }

    /// <summary>Starts the game as the example does and waits out the warm-up.</summary>
    protected static void Launch()
    {
        Scenes.Register();
        Host.LoadScene(0);
        Host.Wait(1.5f);
    }

    protected static void Click(string name) { Assert.True(Host.Click(name), "no button " + name); Host.Step(); }

    /// <summary>The active text at parent/name.</summary>
    protected static string Text(string path) =>
        UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.transform.parent.name + "/" + t.name == path).text;

    protected static bool Active(string name) => GameObject.Find(name) != null;

    protected static Player player => Player.instance;
    protected static Gamecontroller gc => Gamecontroller.instance;

    /// <summary>From the menu's play button to the hero running on the left wall.</summary>
    protected static void StartRun(bool spawns = false)
    {
        PlayerPrefs.SetInt("tutorial", 1);
        Launch();
        Click("Play");
        Click("CloseDaily");
        Click("StartBtn2");
        Host.Wait(2);
        if (!spawns) gc.EndGame();
    }

    /// <summary>An instance of a prefab, or of one of its parts, where the hero is now.</summary>
    protected static GameObject AtHero(GameObject prefab)
    {
        var copy = (GameObject)UnityEngine.Object.Instantiate(prefab, player.transform.position, Quaternion.identity);
        copy.name = prefab.name;
        return copy;
    }

    protected static void Jump() { Host.Tap(); Host.Step(); }

    protected static void WaitFor(System.Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += Host.frameTime) Host.Step();
        Assert.True(condition());
    }

    protected static void DieWith(float distance, float score, int coin)
    {
        player.health = 1;
        gc.distance = distance;
        Host.Step();
        AtHero(gc.enemy[4]);
        Host.Step();
        gc.distance = distance;
        gc.score = score;
        gc.coin = coin;
        WaitFor(() => Active("PanelRevive"), 5);
        Click("EndGame");
    }

    /// <summary>A script on an inactive object: its own code runs without waking it.</summary>
    protected static T Script<T>() where T : Component, new()
    {
        var go = new GameObject();
        go.SetActive(false);
        return go.AddComponent<T>();
    }
}
