using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine's and the game's state is static: every test starts from nothing.</summary>
public abstract class Fresh
{
    protected Fresh()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Social.Reset();
        UnityEngine.Random.InitState(7);
        var types = typeof(Player).Assembly.GetTypes().Where(t => !t.Name.Contains('<')).ToList();
        foreach (var t in types)
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && !f.Name.Contains('<'))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        typeof(Character).TypeInitializer.Invoke(null, null);
        foreach (var t in types) if (t != typeof(Character)) t.TypeInitializer?.Invoke(null, null);
    }

    /// <summary>A script on an inactive object: its own code runs without waking it.</summary>
    protected static T Script<T>() where T : Component, new()
    {
        var go = new GameObject();
        go.SetActive(false);
        return go.AddComponent<T>();
    }
}
