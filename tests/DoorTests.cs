/*
 * Checks the Door component alone, with no scene: Action swings a closed leaf to 105 degrees and a
 * second Action back to 0, each given 300 frames of 1/30 s, ten seconds, to finish.
 */
using UnityEngine;
using Xunit;

public class DoorTests
{
    [Fact]
    public void ActionOpensTheClosedDoorTo105AndBackTo0()
    {
        Engine.Reset();
        var go = new GameObject("Door");
        var door = go.AddComponent<Door>();
        door.door = new GameObject("Leaf").transform;
        door.door.SetParent(go.transform);
        door.closed = true;

        door.Action();
        for (int i = 0; i < 300; i++) Engine.Frame(1 / 30f);
        Assert.Equal(105f, door.door.localEulerAngles.y, 3);
        Assert.False(door.closed);

        door.Action();
        for (int i = 0; i < 300; i++) Engine.Frame(1 / 30f);
        Assert.Equal(0f, door.door.localEulerAngles.y, 3);
        Assert.True(door.closed);
    }
}
