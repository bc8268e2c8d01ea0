/*
 * Drives SaveLoadManager through whole game starts. Each test starts a scene with Play.Start,
 * places pieces the way the game records them, then saves through Save, OnApplicationPause, Quit,
 * RemoveBuildable or NewGame. It then checks the keys in ES2's file, or starts again on the same
 * folder and compares what comes back. State lives both in static fields, which Play.Start
 * restores, and in the data folder, so each test runs start, change, save, and then starts again
 * to read.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Saving and loading: SaveLoadManager's save and load rules through the Easy Save 2 stand-in's file.
public class SaveLoadTests
{
    // A piece placed as Interactions places it: a copy of its prefab on its parent, then recorded.
    static Transform Place(SaveLoadManager m, int index, Transform parent, Vector3 local, float turn = 0)
    {
        var t = Object.Instantiate(m.prefabs[index]).transform;
        // The parent is set before the local pose, so the position and turn are relative to the
        // parent piece, and AddNewBuildable sees the piece already in its final place.
        t.parent = parent;
        t.localPosition = local;
        t.localEulerAngles = new Vector3(0, turn, 0);
        m.AddNewBuildable(index, t);
        return t;
    }

    /// <summary>
    /// Compares name, world position and forward direction within 1e-3, so a reload passes while
    /// each piece ends where it was; a roll about the forward axis is not compared.
    /// </summary>
    static void Same(Transform before, Transform after)
    {
        Assert.Equal(before.name, after.name);
        Assert.True(Vector3.Distance(before.position, after.position) < 1e-3f, before.position + " != " + after.position);
        Assert.True(Vector3.Distance(before.forward, after.forward) < 1e-3f, before.forward + " != " + after.forward);
    }

    // A copy of the data folder, so that the next start reads Easy Save's file back as a new run of the game does.
    static string Copy(string folder)
    {
        string copy = Play.NewFolder();
        // Only the top-level files are copied; subfolders are left behind.
        foreach (string f in Directory.GetFiles(folder)) File.Copy(f, Path.Combine(copy, Path.GetFileName(f)));
        return copy;
    }

    [Fact]
    public void AGamePlayedAndQuitComesBackAsItWasOnTheNextStart()
    {
        string folder = Play.NewFolder();
        var game = Play.Start(0, folder);
        Play.StillSea(game); // the raft lies level where it is saved and where it comes back
        var m = game.scene.saveManager;
        var w = game.scene.weather;
        Play.Set(m.playerSlots[3], 1, 7);
        w.cycle = 13.5f;
        w.rain = false;
        w.rainStart = 5;
        m.character.position = new Vector3(2.5f, 2, 0);
        var f0 = m.floorsT[0];
        // f1 is set in world space, 2 units along f0's x and turned 25°, so its pose must come
        // back from the save rather than follow from f0.
        var f1 = Object.Instantiate(m.prefabs[0]).transform;
        f1.position = f0.TransformPoint(new Vector3(2, 0, 0));
        f1.eulerAngles = new Vector3(0, 25, 0);
        m.AddNewBuildable(0, f1);
        f1.GetComponent<Floor>().health = 60;
        var ceil = Place(m, 4, f0, new Vector3(0, 2.6f, 0));
        var stairs = Place(m, 3, ceil, new Vector3(0, 0.15f, 0), 180);
        // before lists the pieces in the order after is concatenated below (floors, walls,
        // ceilings, stairs, chests), because Same compares them pairwise by index.
        var before = new[] { f0, f1, Place(m, 1, f1, new Vector3(1, 0.15f, 0), 90), Place(m, 1, ceil, new Vector3(-1, 0.15f, 0), 90),
            ceil, stairs, Place(m, 7, f1, new Vector3(0, 0.15f, 0), 45) };

        // Quit has to save everything, since the next start reads only the copied files.
        m.Quit();
        Assert.True(Engine.quitRequested);

        // Copy gives the second start its own folder holding what the first run wrote.
        var next = Play.Start(0, Copy(folder));
        Play.StillSea(next);
        var s = next.scene;
        m = s.saveManager;
        var after = m.floorsT.Concat(m.wallsT).Concat(m.ceilsT).Concat(m.stairsT).Concat(m.chestsT).ToArray();
        Assert.Equal(before.Length, after.Length);
        for (int i = 0; i < before.Length; i++) Same(before[i], after[i]);
        Assert.Equal(new[] { 0, 1 }, m.floorsIds);
        Assert.Equal(60, m.floorsT[1].GetComponent<Floor>().health);
        // Floors hold ids 0 and 1, and the ceiling and stairs take 2 and 3 from the same counter,
        // so the next id is 4.
        Assert.Equal(4, m.floorLastId);
        // Parents must come back too: one wall on the second floor and one on the ceiling, the
        // stairs on the ceiling, and the chest on the second floor.
        Assert.Equal((m.floorsT[1], m.ceilsT[0]), (m.wallsT[0].parent, m.wallsT[1].parent));
        Assert.Equal((m.floorsT[0], m.ceilsT[0], m.floorsT[1]), (m.ceilsT[0].parent, m.stairsT[0].parent, m.chestsT[0].parent));
        Assert.Equal((m.ceilsT[0].GetComponent<Floor>(), 2), (m.ceilsF[0], m.ceilsF[0].id));
        Assert.Equal((m.stairsT[0].GetComponent<Floor>(), 3), (m.stairsF[0], m.stairsF[0].id));
        Assert.Equal(1, m.chestsT[0].GetComponentInChildren<Chest>().chestId);
        // Loading must leave no Easy Save loader object behind in the scene.
        Assert.DoesNotContain(Object.FindObjectsOfType<GameObject>(), g => g.name == "Easy Save 2 Loaded Component");
        // The 0.02 tolerance allows for the time of day that runs on during the frames after
        // loading.
        Assert.Equal(13.5f, s.weather.cycle, 0.02f);
        Assert.Equal((false, 5), (s.weather.rain, s.weather.rainStart));
        Assert.Equal((1, 7), (m.playerSlots[3].propID[0], m.playerSlots[3].quantity[0]));
        Assert.Equal(new Vector3(2.5f, 2, 0), m.character.position);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SaveKeepsOneCategoryAndOnlyLeavingTheGameSavesAll()
    {
        var m = Play.Start().scene.saveManager;
        Place(m, 1, m.floorsT[0], new Vector3(1, 0.15f, 0), 90);
        Place(m, 9, m.floorsT[0], new Vector3(0.9f, 0.15f, 0.9f));

        // Save(1) writes only the walls, the category of prefab index 1; the column (index 9) and
        // the floors stay unwritten.
        m.Save(1);
        Assert.Equal(new[] { 0 }, ES2.LoadList<int>("WallsPids"));
        Assert.False(ES2.Exists("ColumnsT") || ES2.Exists("FloorsT"));

        // Pausing with false writes nothing. Pausing with true saves every category, the floor ids
        // and the player's position.
        m.OnApplicationPause(false);
        Assert.False(ES2.Exists("ColumnsT"));
        m.OnApplicationPause(true);
        Assert.Equal(new[] { 0 }, ES2.LoadList<int>("ColumnsPids"));
        Assert.Equal(new[] { 0 }, ES2.LoadList<int>("FloorsIds"));
        Assert.Equal(m.character.position, ES2.Load<Vector3>("PlayerSpawnPoint"));
    }

    [Fact]
    public void NewGameDeletesTheSavedWorldAndCreativeKeepsItsOwn()
    {
        string folder = Play.NewFolder();
        var m = Play.Start(0, folder).scene.saveManager;
        Place(m, 4, m.floorsT[0], new Vector3(0, 2.6f, 0));
        m.OnApplicationPause(true);

        m.NewGame(0);
        // NewGame(0) has to delete each of these keys, covering pieces, counters, slots, health,
        // time of day and spawn point.
        foreach (string key in new[] { "FloorsT", "LastID", "CeilsT", "CeilsF", "CeilsIds", "WallsT", "ChestsT", "SlotsPropID", "Health", "TOD", "PlayerSpawnPoint" })
            Assert.False(ES2.Exists(key), key);

        // Scene 1 saves under keys prefixed creative_ and leaves the normal keys untouched.
        m = Play.Start(1, folder).scene.saveManager;
        Place(m, 1, m.floorsT[0], new Vector3(1, 0.15f, 0), 90);
        m.OnApplicationPause(true);
        Assert.True(ES2.Exists("creative_WallsT"));
        Assert.False(ES2.Exists("WallsT") || ES2.Exists("FloorsT"));

        // Back on scene 0 the world is the starting one, a single floor with no ceiling or walls:
        // NewGame removed the ceiling, and the creative wall lives under other keys.
        m = Play.Start(0, folder).scene.saveManager;
        Assert.Single(m.floorsT);
        Assert.Empty(m.ceilsT);
        Assert.Empty(m.wallsT);
    }

    [Fact]
    public void ANewGameLeavesNoSpikesOfTheLastOne()
    {
        string folder = Play.NewFolder();
        var m = Play.Start(0, folder).scene.saveManager;
        Place(m, 12, m.floorsT[0], new Vector3(1, 0.15f, 0));
        m.NewGame(0);
        // A save right after NewGame must not write back the spikes placed before it.
        m.OnApplicationPause(true);
        Assert.Empty(Play.Start(0, folder).scene.saveManager.spikesT);
    }

    [Fact]
    public void RemovingAPieceSavesItsCategory()
    {
        var m = Play.Start().scene.saveManager;
        var wall = Place(m, 1, m.floorsT[0], new Vector3(1, 0.15f, 0), 90);
        var chest = Place(m, 7, m.floorsT[0], new Vector3(0, 0.15f, 0), 45);
        m.OnApplicationPause(true);
        // The full save above stored the wall and chest, so these empty lists show that each
        // removal rewrites its category at once.
        m.RemoveBuildable(wall.gameObject);
        m.RemoveBuildable(chest.gameObject);
        Assert.Empty(ES2.LoadList<int>("WallsPids"));
        Assert.Empty(ES2.LoadList<int>("ChestsPIDs"));
    }
}
