using System.IO;
using UnityEngine;

// Starts the game as the example program does, in a data folder of the test's own.
public static class Play
{
    public static Host Start(int sceneIndex = 0, string folder = null)
    {
        TutorialManager.isTutor = false;
        WeatherMaster.ioTime = 0; // the game's statics start afresh, as in a new run of the program
        var host = new Host(folder ?? NewFolder());
        host.Start(sceneIndex);
        host.Frames(0.5f);
        return host;
    }

    // A still sea: the weather stops and the waves flatten, so the raft lies level where the test aims at it.
    public static void StillSea(Host game)
    {
        game.scene.weather.enabled = false;
        WeatherMaster.WaveHeightMultiplyer = 0;
        game.Frames(Program.Step);
    }

    public static string NewFolder()
    {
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
