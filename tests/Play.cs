using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the player as a new run would: a clean engine, the game's statics as at start, the
// Android settings given, and the commands typed as in the player.
static class Play
{
    public static readonly List<string> Log = new List<string>();

    public static void Start(string ad = null, string hb = null, string channel = null, string prefs = null)
    {
        Environment.SetEnvironmentVariable("AD_SWITCH", ad);
        Environment.SetEnvironmentVariable("HB_SWITCH", hb);
        Environment.SetEnvironmentVariable("CHANNEL", channel);
        Engine.Output = Log.Add;
        Log.Clear();
        Engine.Reset();
        foreach (var f in typeof(Prefs).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        PlayerPrefs.Open(prefs);
        Program.Start();
    }

    public static void Do(params string[] lines)
    {
        foreach (var line in lines) Program.Execute(line);
    }

    public static int Count(string line) => Log.Count(l => l == line);

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static bool Active(string name) => GameObject.Find(name) != null;

    public static void Set(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    // From the menu of a started run: opens the level page, picks level n and plays it.
    public static void Level(int n)
    {
        Do("wait 3");
        if (n > 1) PlayerPrefs.SetInt("complete" + n, 1);
        Do("click Levels", "click Level" + n, "click Play", "wait 0.5");
    }
}
