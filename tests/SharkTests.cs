/*
 * Exercises Shark's states through real frames: roaming, chasing a player in the water, attacking
 * a two-floor raft, and being hurt by spikes and by the spear. Each test calls Start for a fresh
 * game and caches the save manager, shark, first floor and player. TwoFloors builds the raft an
 * attack needs and sets shark.timer to 0 so the shark chooses on the next frame. Bite runs frames
 * until the first floor reports the attack. Static flags a test changes are put back at its end.
 */
using System.Linq;
using PROJECT.Scripts;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The shark: roaming, the player in the water, the raft attack, thorns and the spear.
public class SharkTests
{
    Host game;
    SaveLoadManager m;
    Shark shark;
    Transform floor, player;

    void Start()
    {
        game = Play.Start();
        m = game.scene.saveManager;
        shark = game.scene.shark;
        floor = m.floorsT[0];
        player = game.scene.stats.transform;
    }

    // A piece of the given prefab on the floor, as Interactions places it.
    Transform Place(int index, Transform on, Vector3 local, float rotY)
    {
        var t = Object.Instantiate(m.prefabs[index]).transform;
        // SetParent with false keeps the values set next as local ones. Unlike the save tests'
        // Place, the piece is not registered with AddNewBuildable.
        t.SetParent(on, false);
        t.localPosition = local;
        t.localEulerAngles = new Vector3(0, rotY, 0);
        return t;
    }

    // A two-floor raft with the player on the second floor and the shark 20 m out on the first floor's south side,
    // deciding now.
    Transform TwoFloors()
    {
        var second = Object.Instantiate(m.prefabs[0]).transform;
        second.position = floor.TransformPoint(new Vector3(2, 0, 0));
        second.rotation = floor.rotation;
        // Registering the second floor makes a raft of two floors, which the shark needs before it
        // attacks.
        m.AddNewBuildable(0, second);
        player.position = second.position + Vector3.up;
        // 1.13 below the floor is the depth the attack point uses, and 20 m keeps the shark beyond
        // the 10 m where it will not attack.
        shark.transform.position = floor.TransformPoint(new Vector3(0, -1.13f, -20));
        shark.transform.rotation = floor.rotation;
        shark.timer = 0;
        game.Frames(0.1f);
        return second;
    }

    void Bite()
    {
        // Capped at 300 steps; if no attack starts, the loop ends quietly and the later asserts
        // fail instead.
        for (int i = 0; i < 300 && !floor.GetComponent<Floor>().attacked; i++) game.Frames(Program.Step);
    }

    /// <summary>
    /// A running total of Ouch sounds played, so tests compare differences.
    /// </summary>
    int Ouches => FMODUnity.RuntimeManager.oneShots.Count(p => p == "event:/Ouch");

    static void Near(Vector3 expected, Vector3 actual, float within) => Assert.True(Vector3.Distance(expected, actual) < within, expected + " != " + actual);

    /// <summary>
    /// Horizontal distance only, ignoring height.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));

    [Fact]
    public void RoamsBySpeedKeepsToTheSurfaceAndDivesUnderAnotherShark()
    {
        Start();
        shark.timer = 0;
        game.Frames(Program.Step);
        Assert.True(shark.swimToRaft); // 30 m or more from the player

        // 10 m from the player at depth 1, within the roaming range.
        shark.transform.position = new Vector3(10, -1, 0);
        shark.timer = shark.angle = 0;
        game.Frames(Program.Step);
        Assert.False(shark.swimToRaft || shark.raftAttack); // a one-floor raft is never attacked
        // Exactly one of the three swim directions is chosen.
        Assert.Equal(1, new[] { shark.swimForward, shark.swimLeft, shark.swimRight }.Count(b => b));
        Assert.Contains(shark.timer, new[] { 3f, 5f });
        Vector3 p = shark.transform.position;
        float yaw = shark.transform.eulerAngles.y;
        game.Frames(1);
        // In 1 s it covers about 4 m on the surface plane and rises 1/3 m toward the surface.
        Assert.Equal(4, Flat(p, shark.transform.position), 1);
        Assert.Equal(p.y + 1 / 3f, shark.transform.position.y, 2);
        // Only forward swimming keeps the heading within 1°; a turn changes it.
        Assert.Equal(shark.swimForward, Mathf.Abs(Mathf.DeltaAngle(yaw, shark.transform.eulerAngles.y)) < 1);

        // A disabled copy 5 m ahead makes the shark dive at 1 m/s, 0.3 m in 0.3 s.
        var other = Object.Instantiate(shark.gameObject);
        other.GetComponent<Shark>().enabled = false;
        other.transform.position = shark.transform.position + shark.transform.forward * 5;
        float y = shark.transform.position.y;
        game.Frames(0.3f);
        Assert.Equal(y - 0.3f, shark.transform.position.y, 2);
    }

    [Fact]
    public void BitesThePlayerInTheWaterUntilBackOnTheRaft()
    {
        Start();
        var st = game.scene.stats;
        st.currentFood = 0.6f;
        st.currentWater = 0.4f;
        // The player is off the raft, in the water 10 m from the shark.
        player.position = new Vector3(10, 2, 10);
        shark.transform.position = new Vector3(20, -0.13f, 10);
        shark.timer = 0;
        game.Frames(0.1f);
        // Chasing shows the shark indicator and hands the body to physics.
        Assert.True(shark.swimToPlayer && Shark.sharkIndi.activeSelf && !shark.rb.isKinematic);

        game.Frames(2);
        float d = Vector3.Distance(player.position, shark.transform.position);
        // It stops between 2 and 3 m from the player with speed 0 and the indicator on Step2.
        Assert.True(d > 2 && d <= 3, "distance " + d);
        Assert.Equal(0, shark.speed);
        Assert.Equal("Step2", Shark.sharkIndi.GetComponent<Animator>().state);
        float health = st.currentHealth;
        int ouches = Ouches;
        game.Frames(3);
        // Three bites in 3 s, taking 0.2 health each, 0.6 in all.
        Assert.Equal(3, Ouches - ouches);
        Assert.Equal(health - 0.6f, st.currentHealth, 3);

        // Back on the raft at the origin, the chase ends within 2.1 s and physics is turned off
        // again.
        player.position = new Vector3(0, 2, 0);
        game.Frames(2.1f);
        Assert.False(shark.swimToPlayer || Shark.sharkIndi.activeSelf);
        Assert.True(shark.rb.isKinematic);
    }

    [Fact]
    public void NoAttackOnOneFloorWithTheMenuOpenInTheTutorialInCreativeOrNearTheRaft()
    {
        Start();
        // One floor gives an attack chance target of 0; two floors raise it to attackChance.
        Assert.Equal(0, shark.attackChanceTarget);
        TwoFloors();
        Assert.True(shark.raftAttack);
        Assert.Equal(shark.attackChance, shark.attackChanceTarget);

        shark.raftAttack = false;
        game.Frames(0.1f);
        // Rules: 0 the menu open, 1 the tutorial, 2 creative mode, 3 the shark only 10 m off. None
        // allows an attack; only rules 0 and 1 also zero the target.
        foreach (int rule in new[] { 0, 1, 2, 3 })
        {
            shark.menu.SetActive(rule == 0);
            TutorialManager.isTutor = rule == 1;
            SaveLoadManager.isCreative = rule == 2;
            shark.transform.position = floor.TransformPoint(new Vector3(0, -1.13f, rule == 3 ? -10 : -20));
            shark.timer = 0;
            game.Frames(Program.Step);
            Assert.False(shark.raftAttack, "rule " + rule);
            Assert.Equal(rule < 2 ? 0 : shark.attackChance, shark.attackChanceTarget);
        }
        // Static flags outlive the test, so they are put back here.
        TutorialManager.isTutor = SaveLoadManager.isCreative = false;
    }

    [Fact]
    public void BitesTheNearestPointUntilTheFloorBreaksDestroyingWhatItTouches()
    {
        Start();
        var wall = Place(1, floor, new Vector3(0, 0.15f, -1), 90);
        var net = Place(15, floor, new Vector3(1, 0.05f, -1), 90); // a net at the bitten edge, holding debris
        var web = net.GetComponentInChildren<ResourceNet>();
        web.propScript = game.scene.debris[0];
        web.propScript.atNet = true;
        TwoFloors();
        // The attack point lies on the first floor's edge nearest the shark, 1.6 m south at the
        // shark's depth.
        Assert.Same(floor, shark.attackPoint.root);
        Near(floor.TransformPoint(new Vector3(0, -1.13f, -1.6f)), shark.attackPoint.position, 0.001f);

        Bite();
        Near(shark.attackPoint.position, shark.transform.position, 0.3f);
        Assert.True(shark.rb.isKinematic && shark.animator.GetBool("RaftAttack"));
        Assert.Equal("Step2", Shark.sharkIndi.GetComponent<Animator>().state);
        // Unity's null test shows the wall and net at the bitten edge were destroyed, and the net
        // let go of its debris.
        Assert.True(wall == null && net == null);
        Assert.False(web.propScript.atNet);

        var f = floor.GetComponent<Floor>();
        game.Frames(5);
        // After 5 s of biting the floor's health is about 50.
        Assert.InRange(f.health, 49, 51);
        while (floor != null) game.Frames(Program.Step);
        game.Frames(2 * Program.Step);
        Assert.True(shark.attackPoint == null);
        Assert.Single(m.floorsT);
        Assert.False(shark.raftAttack || shark.animator.GetBool("RaftAttack") || Shark.sharkIndi.activeSelf);
        var cs = player.GetComponent<CheckSupports>();
        // Losing a floor sets the player's support check going.
        Assert.True(cs.checkNow || cs.numOfChecks > 0);
    }

    [Fact]
    public void ThornsHurtTheBitingShark()
    {
        Start();
        var spikes = Place(12, floor, new Vector3(0, 0, -1), 90);
        TwoFloors();
        Bite();
        // Biting next to spikes sets the shark's spikes flag.
        Assert.True(shark.spikes);

        shark.gameObject.SendMessage("Spikes"); // the bite clip's event
        // The hurt shark is expected to back off 2 m along its heading within 0.5 s.
        Vector3 back = shark.transform.position - shark.transform.forward * 2;
        game.Frames(0.5f);
        Assert.True(spikes == null && shark.hit && !shark.spikes);
        Assert.False(shark.raftAttack || floor.GetComponent<Floor>().attacked);
        Near(back, shark.transform.position, 0.2f);
    }

    [Fact]
    public void TheSpearCountsDownHitsThenDrivesTheSharkOff()
    {
        Start();
        var slot = m.playerSlots[12];
        // Slot 12 holds one item 19 at condition 100; toggling Cell12 puts it in hand.
        Play.Set(slot, 19, 1);
        slot.propCond[0] = 100;
        var cell = GameObject.Find("Cell12").GetComponent<MyId>();
        cell.my_toggle.isOn = true;
        cell.SetID_in_that_cell();
        TwoFloors();
        player.position = floor.position + Vector3.up;
        var arms = GameObject.Find("arms");
        CrossPlatformInputManager.SetButtonDown("Attack");
        game.Frames(Program.Step);
        // The Attack button only sets the arms' animator flag; the clip event below does the hit.
        Assert.True(arms.GetComponent<Animator>().GetBool("Attack"));
        CrossPlatformInputManager.SetButtonUp("Attack");

        Camera.main.transform.LookAt(shark.transform);
        arms.SendMessage("Attack"); // the arms' attack clip's event, the shark still far out
        // A miss at range leaves the condition at 100.
        Assert.Equal(100, slot.propCond[0]);

        Bite();
        // With one hit left, the first hit counts down to 0 without hurting, and each hit costs 4
        // condition.
        shark.hitsToHurt = 1;
        Camera.main.transform.LookAt(shark.transform);
        arms.SendMessage("Attack");
        Assert.Equal((0, 96, false), (shark.hitsToHurt, slot.propCond[0], shark.hit));
        arms.SendMessage("Attack");
        // The second hit hurts the shark and uses another 4 condition, down to 92.
        Assert.True(shark.hit && shark.animator.GetBool("SpearHit"));
        Assert.Equal(92, slot.propCond[0]);
        Vector3 back = shark.transform.position - shark.transform.forward * 2;
        game.Frames(0.5f);
        Assert.False(shark.raftAttack || floor.GetComponent<Floor>().attacked);
        Near(back, shark.transform.position, 0.2f);

        shark.gameObject.SendMessage("SpearHit"); // the end of the shark's hit clip
        Assert.False(shark.hit || shark.animator.GetBool("SpearHit"));
    }
}
