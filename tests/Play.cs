using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Starts the game as the example program does, in a data folder of the test's own.
public static class Play
{
    // The game's static fields as the program starts: each test starts them afresh, as a new run of the program does.
    static readonly List<(FieldInfo, object)> statics = typeof(SaveLoadManager).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToList();

    public static Host Start(int sceneIndex = 0, string folder = null)
    {
        // Put back every static the game had when Play was first used. Constants and readonly
        // fields cannot change, so they are skipped. A reference-typed field gets back the same
        // object, not a new one.
        foreach (var (field, value) in statics) field.SetValue(null, value);
        var host = new Host(folder ?? NewFolder());
        host.Start(sceneIndex);
        // Half a second of frames lets the scene finish its start before the test acts.
        host.Frames(0.5f);
        return host;
    }

    // A still sea: the weather stops and the waves flatten, so the raft lies level where the test aims at it.
    public static void StillSea(Host game)
    {
        game.scene.weather.enabled = false;
        // With no wave height the debris and raft stay level.
        WeatherMaster.WaveHeightMultiplyer = 0;
        game.Frames(Program.Step);
    }

    public static string NewFolder()
    {
        // A random folder per call, so no two tests share saved data.
        string d = Path.Combine(Path.GetTempPath(), "raft-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(d);
        return d;
    }

    public static void Set(Pickable slot, int id, int quantity)
    {
        slot.propID[0] = id;
        slot.quantity[0] = quantity;
    }
}
