// The host program: plays the part of the Unity player on the engine stand-in. It builds the scene, runs the
// frame loop, feeds the player's input from an input script, and prints a summary of the game's state.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Drives the whole run: reads its arguments, loads the survival scene, feeds each line of the
/// input script to the host until the game asks to quit, then sends the leave-the-app messages and
/// prints the state.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every frame the host runs advances the engine by exactly this step, so waits, presses and
    /// touches are all counted in whole 1/30 s frames.
    /// </summary>
    public const float Step = 1 / 30f;

    /// <summary>
    /// Arguments are read left to right: "--data" takes the next argument as the save folder, any
    /// other argument replaces the script path, and when several are given the last one wins.
    /// </summary>
    public static int Main(string[] args)
    {
        string script = Path.Combine(AppContext.BaseDirectory, "newgame.txt");
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else script = args[i];
        }
        // The host is made first because its constructor resets the clock, random seed and quit
        // flag and routes the game's scene loads back to Start.
        var host = new Host(data);
        host.Start(0);
        foreach (string line in File.ReadAllLines(script))
        {
            // Checked before each line as well as inside Frames, so a quit stops both the current
            // wait and the rest of the script.
            if (Engine.quitRequested) break;
            host.Run(line);
        }
        // Quit runs before Summary, so the summary shows the state after the pause and quit
        // handlers have run.
        host.Quit();
        Console.WriteLine(host.Summary());
        return 0;
    }
}

public class Host
{
    public Scene scene;

    /// <summary>
    /// A fixed random seed, clocks at zero and a fixed 1280 x 720 screen make each run with the
    /// same script start from the same state.
    /// </summary>
    public Host(string dataFolder)
    {
        Directory.CreateDirectory(dataFolder);
        Application.dataPath = Application.persistentDataPath = dataFolder;
        UnityEngine.Random.InitState(1);
        Time.time = Time.realtimeSinceStartup = 0; // a new run's clock starts at 0
        Screen.SetResolution(1280, 720, true);
        Engine.quitRequested = false;
        // Any scene load the game itself asks for goes through Start, which replaces the scene
        // that Summary reads.
        Engine.sceneLoader = Start;
    }

    // Loads scene i (0 survival, 1 creative) as Unity would at start or on SceneManager.LoadScene.
    public void Start(int i) => scene = SceneBuilder.Build(i);

    public void Frames(float seconds)
    {
        // The 1e-4 margin absorbs float drift in t, so whole steps are not overshot: 0.1 s gives
        // three frames rather than four, one Step gives one frame, and zero gives none.
        for (float t = 0; t < seconds - 1e-4f && !Engine.quitRequested; t += Program.Step) Engine.Frame(Program.Step);
    }

    // One command of an input script (see the README).
    public void Run(string line)
    {
        // Splitting drops empty entries, so repeated spaces do not shift the word positions the
        // cases below index into.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "wait": Frames(Number(w[1])); break;
            // The button is down for one frame and up for the next, so the game sees the press and
            // the release in separate frames.
            case "press": CrossPlatformInputManager.SetButtonDown(w[1]); Frames(Program.Step); CrossPlatformInputManager.SetButtonUp(w[1]); Frames(Program.Step); break;
            case "hold": CrossPlatformInputManager.SetButtonDown(w[1]); Frames(Number(w[2])); CrossPlatformInputManager.SetButtonUp(w[1]); Frames(Program.Step); break;
            // down and release leave the button's state across commands, so a button can stay held
            // while other commands run.
            case "down": CrossPlatformInputManager.SetButtonDown(w[1]); Frames(Program.Step); break;
            case "release": CrossPlatformInputManager.SetButtonUp(w[1]); Frames(Program.Step); break;
            // The axis name is every word between the command and the last word, which is the
            // value: "axis Mouse X 0.5" sets "Mouse X" to 0.5. No frame runs here.
            case "axis": CrossPlatformInputManager.SetAxis(string.Join(" ", w, 1, w.Length - 2), Number(w[w.Length - 1])); break; // "Mouse X" has a space
            case "key":
                // The key name must match a KeyCode member exactly, or Enum.Parse throws.
                var k = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
                Input.SetKey(k, true); Frames(Program.Step); Input.SetKey(k, false); Frames(Program.Step);
                break;
            case "look":
                var target = GameObject.Find(w[1]).transform;
                // With three numbers the camera aims at that point in the target's local space;
                // without them it aims at the target's position. No frame runs.
                if (w.Length > 4) Camera.main.transform.LookAt(target.TransformPoint(new Vector3(Number(w[2]), Number(w[3]), Number(w[4]))));
                else Camera.main.transform.LookAt(target);
                break;
            case "send":
                var go = GameObject.Find(w[1]);
                // A missing object is only logged, and no frame runs.
                if (go == null) { Debug.Log("No object " + w[1]); break; }
                // A fourth word is turned into a bool, int, float or string by Argument before it
                // is sent.
                if (w.Length > 3) go.SendMessage(w[2], Argument(w[3]));
                else go.SendMessage(w[2]);
                Frames(Program.Step);
                break;
            case "set":
                // "slots[3]" splits into "slots", "3" and an empty entry, so field[1] is the
                // index; a plain "speed" gives one entry, and index 0 is used.
                string[] field = w[2].Split('[', ']'); // FIELD, or FIELD[i] for an element of an array
                // Every MonoBehaviour on the object that has a public field of that name gets the
                // value, not only the first one.
                foreach (var script in GameObject.Find(w[1]).GetComponents<MonoBehaviour>())
                    if (script.GetType().GetField(field[0]) is System.Reflection.FieldInfo f)
                    {
                        // The value is converted to the array's element type with the invariant
                        // culture before the element is replaced.
                        if (f.FieldType.IsArray) ((Array)f.GetValue(script)).SetValue(Convert.ChangeType(Argument(w[3]), f.FieldType.GetElementType(), CultureInfo.InvariantCulture), field.Length > 1 ? int.Parse(field[1]) : 0);
                        else f.SetValue(script, Convert.ChangeType(Argument(w[3]), f.FieldType, CultureInfo.InvariantCulture));
                    }
                break;
            case "touch": Touch(GameObject.Find(w[1]), new Vector2(Number(w[2]), Number(w[3])), Number(w[4])); break;
            case "show":
                var t = GameObject.Find(w[1]).transform;
                Debug.Log(w[1] + " at " + t.position + ", turned " + t.eulerAngles + (t.GetComponent<Camera>() is Camera c ? ", fov " + c.fieldOfView : ""));
                break;
            // Only the word "on" turns the toggle on; any other word turns it off.
            case "toggle": GameObject.Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on"; Frames(Program.Step); break;
            // The click is handed null event data, and one frame runs afterwards.
            case "click": GameObject.Find(w[1]).GetComponent<Button>().OnPointerClick(null); Frames(Program.Step); break;
            case "drag": Drag(GameObject.Find(w[1]), GameObject.Find(w[2])); Frames(Program.Step); break;
            default: Debug.Log("Unknown command: " + line); break;
        }
    }

    // A finger on the UI object go, as the EventSystem hands it on: pressed, moved by `move` pixels over `seconds`
    // (a drag once past the EventSystem's drag threshold), lifted.
    public void Touch(GameObject go, Vector2 move, float seconds)
    {
        // The finger starts at the screen centre, which is 640, 360 at the resolution the
        // constructor sets.
        var e = new PointerEventData(EventSystem.current) { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        e.pressPosition = e.position;
        go.SendMessage("OnPointerDown", e);
        // A move shorter than the EventSystem's threshold is a tap, which gets only the down and
        // up messages.
        bool drag = move.magnitude >= EventSystem.current.pixelDragThreshold;
        if (drag) go.SendMessage("OnBeginDrag", e);
        // The touch lasts seconds / Step frames, rounded and at least one: 0.5 s gives 15 frames,
        // each moving the finger by move / 15.
        int n = Mathf.Max(1, Mathf.RoundToInt(seconds / Program.Step));
        for (int i = 0; i < n; i++)
        {
            if (drag)
            {
                // The move is split evenly, so after n frames the finger has moved by the whole of
                // move.
                e.delta = move / n;
                e.position = e.position + e.delta;
                go.SendMessage("OnDrag", e);
            }
            Frames(Program.Step);
        }
        if (drag) go.SendMessage("OnEndDrag", e);
        go.SendMessage("OnPointerUp", e);
        Frames(Program.Step);
    }

    // A finger drags from one object to another: the EventSystem hands the drag handlers of the first object
    // the object under the finger.
    static void Drag(GameObject from, GameObject to)
    {
        // The first object's begin-drag handlers see the finger over that object; its drag and
        // end-drag handlers then see it over the target. No frame runs inside; the caller runs
        // one.
        var e = new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { gameObject = from } };
        foreach (var h in from.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
        e.pointerCurrentRaycast = new RaycastResult { gameObject = to };
        foreach (var h in from.GetComponents<IDragHandler>()) h.OnDrag(e);
        foreach (var h in from.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same in any locale; a malformed number throws.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// The checks run in order, bool then int then float: "true" gives a bool, "3" an int 3, "3.5"
    /// a float, and anything else stays a string.
    /// </summary>
    static object Argument(string s)
    {
        if (s == "true" || s == "false") return s == "true";
        if (int.TryParse(s, out int i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        return s;
    }

    // As Android does when the player leaves the game: the application is paused, then it quits.
    public void Quit()
    {
        // The pause message goes to every object before the quit message, as on the device.
        Engine.SendToAll("OnApplicationPause", true);
        Engine.SendToAll("OnApplicationQuit");
    }

    // The state of the palm boxes and torches as the save manager keeps it
    static string Furniture(SaveLoadManager m)
    {
        // Prints at most two decimals and drops trailing zeros: 1.5 gives "1.5", and 2 gives "2".
        string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
        // Each entry reads the save manager's parallel lists at the position of that piece in its
        // transform list, fields separated by slashes.
        return "\nPalm boxes (dirt seeds wet grown) " + string.Join(" ", m.palmBoxT.Select((t, i) => m.palmBoxDirt[i] + "/" + m.palmBoxSeed[i] + "/" + m.palmBoxWet[i] + "/" + F(m.palmBoxAnimTime[i]))) +
            "\nFloor torches (fat lit timer) " + string.Join(" ", m.floorTorchT.Select((t, i) => m.floorTorchFat[i] + "/" + m.floorTorchActive[i] + "/" + F(m.floorTorchTimer[i]))) +
            "\nWall torches (torches lit right left) " + string.Join(" ", m.wallsT.Select((t, i) => m.hasTorches[i] + "/" + m.torchActive[i] + "/" + F(m.torchRTimer[i]) + "/" + F(m.torchLTimer[i])));
    }

    public string Summary()
    {
        var s = scene;
        var w = s.weather;
        // Each player slot is shown as its first item id times its first quantity, such as "12x1".
        var slots = string.Join(" ", s.saveManager.playerSlots.Select(p => p.propID[0] + "x" + p.quantity[0]));
        // The hour is the weather cycle truncated to a whole number.
        return "Day " + w.days + ", hour " + ((int)w.cycle).ToString() +
            "\nHealth " + s.stats.currentHealth.ToString("0.00", CultureInfo.InvariantCulture) +
            ", food " + s.stats.currentFood.ToString("0.00", CultureInfo.InvariantCulture) +
            ", water " + s.stats.currentWater.ToString("0.00", CultureInfo.InvariantCulture) +
            ", level " + s.stats.lvl + " (exp " + s.stats.currentExp + ")" +
            "\nSlots " + slots +
            "\nMoney " + s.shop.money +
            "\nRaft floors " + s.saveManager.floorsT.Count(t => t) + Furniture(s.saveManager) +
            UnityEngine.Object.FindObjectsOfType<WaterMaker>().Aggregate("", (a, w) => a + "\nWater maker: wood " + w.gotWood + ", water " + w.gotWater +
                ", cup " + w.gotCup + " (" + w.cupCond + "), ready " + w.ready + ", timer " + w.timer) +
            UnityEngine.Object.FindObjectsOfType<FirePlace>().Aggregate("", (a, f) => a + "\nFurnace: wood " + f.gotWood + ", food " + f.foodType +
                ", fat " + f.gotFat + ", timer " + f.timer) +
            UnityEngine.Object.FindObjectsOfType<Chest>().Aggregate("", (a, c) => a + "\nChest " + c.chestId + ": " +
                string.Join(" ", c.slots.Select(p => p.propID[0] + "x" + p.quantity[0]))) +
            "\nLanguage " + SmartLocalization.LanguageManager.Instance.languageCode +
            ", Android calls " + string.Join(" ", AndroidJavaObject.calls.Select(c => c.Substring(c.LastIndexOf('.') + 1))) +
            "\nCloudiness " + w.cloudiness.ToString("0.00", CultureInfo.InvariantCulture) +
            ", wind " + WeatherMaster.WindSpeed.ToString("0.00", CultureInfo.InvariantCulture) +
            ", waves " + WeatherMaster.WaveHeightMultiplyer.ToString("0.00", CultureInfo.InvariantCulture) +
            ", rain " + w.rain + " " + w.rainStart + "-" + w.rainEnd + ", raining " + w.rainy + ", raft height " + s.saveManager.floorsT.Where(t => t).Select(t => t.position.y.ToString("0.000", CultureInfo.InvariantCulture)).FirstOrDefault() +
            ", water at " + s.water.transform.position +
            "\nBuilt: walls " + s.saveManager.wallsT.Count + ", stairs " + s.saveManager.stairsT.Count + ", ceilings " + s.saveManager.ceilsT.Count +
            ", doors " + s.saveManager.doorsT.Count + ", water makers " + s.saveManager.watermakerT.Count + ", beds " + s.saveManager.bedsT.Count +
            ", tables " + s.saveManager.tablesT.Count + ", wall torches " + s.saveManager.hasTorches.Sum(h => h == 3 ? 2 : h > 0 ? 1 : 0);
    }
}
