using System.IO;
using UnityEngine;

// Starts the game as the example program does, in a data folder of the test's own.
public static class Play
{
    public static Host Start(int sceneIndex = 0, string folder = null)
    {
        TutorialManager.isTutor = false;
        var host = new Host(folder ?? NewFolder());
        host.Start(sceneIndex);
        host.Frames(0.5f);
        return host;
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
