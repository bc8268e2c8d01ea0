using System.Linq;
using PROJECT.Scripts;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// Building through the player's Interactions: build mode, phantoms, placing, rotating, chopping, supports.
public class BuildingTests
{
    Host game;
    SaveLoadManager m;
    Interactions it;
    Transform floor;

    // A new survival game with the given item (12 hammer, 13 axe) in hand (hotbar slot 12) and materials in slots 1-4.
    void Start(int inHand)
    {
        game = Play.Start();
        m = game.scene.saveManager;
        it = GameObject.FindWithTag("Player").GetComponent<Interactions>();
        floor = m.floorsT[0];
        Play.Set(m.playerSlots[12], inHand, 1);
        m.playerSlots[12].propCond[0] = 100;
        Play.Set(m.playerSlots[1], 1, 3);
        Play.Set(m.playerSlots[2], 1, 20);
        Play.Set(m.playerSlots[3], 10, 10);
        Play.Set(m.playerSlots[4], 4, 10);
        var cell = GameObject.Find("Cell12").GetComponent<MyId>(); // the player's tap on the slot's cell
        cell.my_toggle.isOn = true;
        cell.SetID_in_that_cell();
    }

    // Build mode for a piece, as the build menu's choice sends it, the camera turned to a point of the floor.
    void Aim(int index, Vector3 local, Transform on = null)
    {
        if (index >= 0) it.gameObject.SendMessage("BuildOn", index);
        Camera.main.transform.LookAt((on ?? floor).TransformPoint(local));
        game.Frames(0.2f);
    }

    void Press(string button, Vector3 local, Transform on = null)
    {
        Camera.main.transform.LookAt((on ?? floor).TransformPoint(local));
        game.Run("press " + button);
        game.Frames(0.1f);
    }

    // Within 5 cm: the raft bobs and rolls on the waves (WaveObjectMover).
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected + " != " + actual);

    static CheckFreeSpace Phantom(string name) => GameObject.Find("Phantoms/" + name).GetComponent<CheckFreeSpace>();

    [Fact]
    public void BuildModePlacesTheFloorPhantomGreenWithResourcesAndRedWithout()
    {
        Start(12);
        Aim(0, new Vector3(2, 0.25f, 0));

        var planks = Phantom("planksPhantom");
        Vector3 spot = floor.TransformPoint(new Vector3(2, 0.15f, 0));
        Assert.True(planks.enabled);
        Near(new Vector3(spot.x, 1, spot.z), planks.transform.position);
        Assert.Equal((23, 10), (planks.q1total, planks.q2total));
        Assert.True(it.canBuild);
        Assert.Equal((object)new Color(0, 1, 0, 0.39215f), planks.phantomScript.renderers[0].material.values["_Color"]);
        var button = GameObject.Find("Build0").GetComponent<BuildButton>();
        Assert.Equal(("23", Color.green), (button.text1.text, button.text1.color));
        Assert.True(button.bttnAct.activeSelf);

        Play.Set(m.playerSlots[2], 0, 0);
        game.Frames(0.2f);
        Assert.False(it.canBuild);
        Assert.True(it.buttonCantBuild.activeSelf);
        Assert.Equal((object)new Color(1, 0, 0, 0.39215f), planks.phantomScript.renderers[0].material.values["_Color"]);
        Assert.Equal(("3", Color.red), (button.text1.text, button.text1.color));
        Assert.True(button.bttnDea.activeSelf);
    }

    [Fact]
    public void BuildingAFloorUsesTheHammerTakesTheLowestStacksAndRecordsIt()
    {
        Start(12);
        float exp = game.scene.stats.currentExp;
        Aim(0, new Vector3(2, 0.25f, 0));
        Press("Build", new Vector3(2, 0.25f, 0));

        Assert.Equal(2, m.floorsT.Count);
        var built = m.floorsT[1];
        Vector3 spot = floor.TransformPoint(new Vector3(2, 0, 0));
        Assert.Equal("Floor(Clone)", built.name);
        Assert.Null(built.parent);
        Near(new Vector3(spot.x, 1, spot.z), built.position);
        Assert.Equal(25f, built.eulerAngles.y, 3);
        Assert.Equal(new[] { 0, 1 }, m.floorsIds);
        Assert.Equal(1, built.GetComponent<Floor>().id);
        Assert.Equal(94, m.playerSlots[12].propCond[0]);
        Assert.Equal((0, 19, 8), (m.playerSlots[1].quantity[0], m.playerSlots[2].quantity[0], m.playerSlots[3].quantity[0]));
        Assert.Equal(exp + 100, game.scene.stats.currentExp);
        Assert.False(TutorialManager.floor);
        Assert.True(floor.GetComponent<WaveObjectMover>().enabled);
        TutorialManager.floor = true;
    }
}
