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

    protected Fresh()
    {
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

    /// <summary>A script on an inactive object: its own code runs without waking it.</summary>
    protected static T Script<T>() where T : Component, new()
    {
        var go = new GameObject();
        go.SetActive(false);
        return go.AddComponent<T>();
    }
}
