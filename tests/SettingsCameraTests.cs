/*
 * Checks settings, input and cameras through full game starts. It covers the language choice and
 * its saved key, ad calls recorded in AndroidJavaObject.calls, and the touch pad's axes and
 * buttons read through CrossPlatformInputManager. It also covers resolution capping, the
 * post-processing blits recorded in Graphics.blits, the screenshot key, the producer camera rig
 * and the menu camera. Tests that change global platform values (system language, dpi, device
 * model) put them back in finally blocks so later tests see the defaults.
 */
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class SettingsCameraTests
{
    /// <summary>
    /// Unlike Play.Start this restores no statics, so the tutorial flag is turned off here. The
    /// resolution is set before host.Start so the camera sees it on startup.
    /// </summary>
    static Host StartOn(int width, int height, string folder = null)
    {
        TutorialManager.isTutor = false;
        var host = new Host(folder ?? Play.NewFolder());
        Screen.SetResolution(width, height, true);
        host.Start(0);
        host.Frames(0.5f);
        return host;
    }

    /// <summary>
    /// Counts the recorded activity calls whose name ends in .GGinit.
    /// </summary>
    static int Ads() => AndroidJavaObject.calls.Count(c => c.EndsWith(".GGinit"));

    [Fact]
    public void LanguageComesFromTheSystemThenFromTheSavedChoice()
    {
        string folder = Play.NewFolder();
        try
        {
            // With no saved choice the first start follows the system: Ukrainian maps to Russian,
            // numbered 2, and that number is saved under Lang.
            Application.systemLanguage = SystemLanguage.Ukrainian;
            var game = Play.Start(0, folder);
            Assert.Equal(("ru", 2, 2), (LanguageManager.Instance.languageCode, game.scene.tutorial.lang, ES2.Load<int>("Lang")));
            // LangEn switches to English (1) and saves it at once.
            game.Run("send SAVE_MANAGER LangEn");
            Assert.Equal(("en", 1, 1), (LanguageManager.Instance.languageCode, game.scene.tutorial.lang, ES2.Load<int>("Lang")));

            // Now the saved English wins over a Russian system language, and the toggle shows
            // English as on.
            Application.systemLanguage = SystemLanguage.Russian;
            game = Play.Start(0, folder);
            Assert.Equal(("en", 1), (LanguageManager.Instance.languageCode, game.scene.tutorial.lang));
            Assert.True(game.scene.saveManager.langToggle.toggle.isOn);
            game.Run("send SAVE_MANAGER LangRu");

            // The Russian choice saved by LangRu wins over a German system language.
            Application.systemLanguage = SystemLanguage.German;
            game = Play.Start(0, folder);
            Assert.Equal(("ru", 2), (LanguageManager.Instance.languageCode, game.scene.tutorial.lang));
            Assert.False(game.scene.saveManager.langToggle.toggle.isOn);

            // A fresh folder has no saved choice, and German, unlike Ukrainian, falls back to
            // English.
            Play.Start();
            Assert.Equal("en", LanguageManager.Instance.languageCode);
        }
        finally { Application.systemLanguage = SystemLanguage.English; }
    }

    [Fact]
    public void MenuAdsCallTheActivityAsGGIntSaysAndEscapeExits()
    {
        // Each level sent as AdsIDPaySuccess sets how many of the menu openings below reach
        // GGinit: level 0 none, 1 three, 2 seven, 3 nine.
        foreach (var (level, expected) in new[] { ("0", 0), ("1", 3), ("2", 7), ("3", 9) })
        {
            var game = Play.Start();
            var gui = game.scene.gui;
            game.Run("send Shop AdsIDPaySuccess " + level);
            // Clearing after setup counts only the calls made by the menu changes.
            AndroidJavaObject.calls.Clear();
            gui.GUI_MainMenu(false);
            gui.GUI_MainMenu(true);
            gui.GUI_NewGameAcceptPanel(true);
            gui.GUI_SettingsPanel(true);
            gui.GUI_InventoryMenu(true);
            // Two rounds of opening and closing the craft and build menus, so counts that grow per
            // opening show up.
            for (int i = 0; i < 2; i++)
            {
                gui.GUI_CraftMenu(true);
                gui.GUI_CraftMenu(false);
                gui.GUI_BuildMenu(true);
                gui.GUI_BuildMenu(false);
            }
            gui.GUI_DeadScreen(true);
            Assert.Equal(expected, Ads());

            AndroidJavaObject.calls.Clear();
            game.Run("key Escape");
            // Escape closes the view and starts the exit, and with ads on (level not 0) it also
            // calls GGinit, in that order.
            var exit = new[] { "CloseView", "initExit", "GGinit" }.Take(level == "0" ? 2 : 3);
            Assert.Equal(exit, AndroidJavaObject.calls.Select(c => c.Split('.').Last()));
        }
    }

    [Fact]
    public void TouchPadDragWalksTheAxesATapPressesAQuickLongDragSwipes()
    {
        Screen.dpi = 320;
        try
        {
            var game = Play.Start();
            // At dpi 320 the event system's drag threshold is expected at 20 pixels.
            Assert.Equal(20, EventSystem.current.pixelDragThreshold);
            var player = game.scene.stats.transform;
            var pad = GameObject.Find("TouchPad");

            // A 90-pixel drag in 0.2 s is fast and long, so it swipes instead of pressing, and it
            // still walks the player about 0.83 along x.
            game.Touch(pad, new Vector2(90, 0), 0.2f);
            Assert.Equal(0.83f, player.position.x, 0.01f);
            Assert.True(CrossPlatformInputManager.GetButtonUp("Swipe"));
            Assert.False(CrossPlatformInputManager.GetButtonUp("Press"));

            // 15 pixels is under the 20-pixel threshold, so the touch counts as a press and leaves
            // the horizontal axis at 0.
            game.Touch(pad, new Vector2(15, 0), 0.1f);
            Assert.True(CrossPlatformInputManager.GetButtonUp("Press"));
            Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));

            // A slow 0.5 s drag upward is neither swipe nor press and walks the player forward to
            // about 2.33 along z.
            game.Touch(pad, new Vector2(0, 90), 0.5f);
            Assert.False(CrossPlatformInputManager.GetButtonUp("Swipe") || CrossPlatformInputManager.GetButtonUp("Press"));
            Assert.Equal(2.33f, player.position.z, 0.01f);
        }
        finally { Screen.dpi = 160; }
    }

    [Fact]
    public void TouchPadAxesKeepTheDeadZoneSensitivityClampAndPressTime()
    {
        var game = Play.Start();
        var pad = GameObject.Find("TouchPad").GetComponent<IOTouchPad>();
        var e = new PointerEventData(EventSystem.current);
        // Only the x axis is scaled: a drag of (6, -2) reads as (3, -2).
        pad.sensitivityX = 0.5f;
        pad.OnPointerDown(e);
        (float, float) Drag(float x, float y)
        {
            e.delta = new Vector2(x, y);
            pad.OnDrag(e);
            game.Frames(Program.Step);
            return (CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"));
        }
        // A 0.05 delta lies inside the dead zone and reads as zero on both axes.
        Assert.Equal((0f, 0f), Drag(0.05f, 0.05f));
        Assert.Equal((3f, -2f), Drag(6, -2));
        // clamp01 limits both axes to 0..1, so 3 becomes 1 and -2 becomes 0.
        pad.clamp01 = true;
        Assert.Equal((1f, 0f), Drag(6, -2));
        // Without new drags the axes fall back to 0, while PressTime keeps counting the hold: 1 s
        // plus the three drag steps, about 1.1.
        game.Frames(1);
        Assert.Equal((0f, 0f), (CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical")));
        Assert.Equal(1.1f, CrossPlatformInputManager.GetAxis("PressTime"), 0.01f);
        // Release resets PressTime, and a hold this long raises no Press.
        pad.OnPointerUp(e);
        game.Frames(Program.Step);
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("PressTime"));
        Assert.False(CrossPlatformInputManager.GetButtonUp("Press"));
    }

    [Fact]
    public void CameraCapsTheResolutionAndPostProcessingFollowsTheScreen()
    {
        try
        {
            SystemInfo.deviceModel = "iPad7,3";
            // The first device model keeps its full 2048×1536.
            StartOn(2048, 1536);
            Assert.Equal((2048, 1536), (Screen.width, Screen.height));
            SystemInfo.deviceModel = "Pixel";
            // Any other model at 1920×1080 is capped to 1280×720 and 30 frames per second.
            var game = StartOn(1920, 1080);
            Assert.Equal((1280, 720, 30), (Screen.width, Screen.height, Application.targetFrameRate));

            var cam = Camera.main;
            var gfx = cam.GetComponent<IOGFXPostProcessing>();
            // With no effects on there is a single blit, from a 1280×720 source straight to the
            // screen (null destination).
            Assert.Equal((1280, 720), (Graphics.blits[0].source.width, Graphics.blits[0].source.height));
            Assert.Null(Graphics.blits[0].dest);

            gfx.bloom = gfx.antialiasing = true;
            // A new resolution takes effect on the next frame, after the effects are turned on.
            Screen.SetResolution(1600, 900, true);
            game.Frames(Program.Step);
            var b = Graphics.blits;
            // The order of shader passes over one frame's blits matters; only the last blit goes
            // to the screen.
            Assert.Equal(new[] { 5, 1, 2, 3, 4, 0 }, b.Select(x => x.pass));
            // The first source is the full 1600×900 screen with antialiasing 4.
            Assert.Equal((1600, 900, 4), (b[0].source.width, b[0].source.height, ((RenderTexture)b[0].source).antiAliasing));
            // The first downsample, 240×135, keeps the 16:9 ratio of 1600×900.
            Assert.Equal((240, 135, 60, 202), (b[0].dest.width, b[0].dest.height, b[1].dest.width, b[1].dest.height));
            Assert.Null(b[5].dest);
            Assert.Equal(new Vector4(0.25f, 1f, 0f, 0f), b[0].mat.values["_bloomParameters"]);
            Assert.Equal(new Vector4(0.1066f, 0.1404f, 0.1656f, 0.1749f), Shader.globals["gauss7"]);
            // The texture from the fifth blit is published globally as _bluredTex for other
            // shaders.
            Assert.Same(b[4].dest, Shader.globals["_bluredTex"]);
            Assert.False(b[0].mat); // each frame's material is released after its blits
            Assert.Null(cam.targetTexture);

            var culled = cam.cullingMatrix;
            cam.ResetCullingMatrix();
            // The camera's culling matrix has its x and y rows halved against the reset one, with
            // z unchanged, which widens the area kept by culling.
            Assert.Equal(cam.cullingMatrix.GetRow(0) * 0.5f, culled.GetRow(0));
            Assert.Equal(cam.cullingMatrix.GetRow(1) * 0.5f, culled.GetRow(1));
            Assert.Equal(cam.cullingMatrix.GetRow(2), culled.GetRow(2));
        }
        finally { SystemInfo.deviceModel = "Stand-in PC"; }
    }

    [Fact]
    public void KWritesAPngOfTheShotSizeUnderScreenshotsMakingTheFolder()
    {
        var game = Play.Start();
        // The screenshots folder must not exist before, so the K key is what creates it.
        Assert.False(Directory.Exists(Path.Combine(Application.dataPath, "screenshots")));
        Camera.main.GetComponent<HiResScreenShots>().resWidth = 300;
        game.Run("key K");
        var file = Directory.GetFiles(Path.Combine(Application.dataPath, "screenshots")).Single();
        // The file name carries the shot size and the file's first 24 bytes are compared with a
        // fixed expected run.
        Assert.Contains("screen_300x3300_", file);
        var png = File.ReadAllBytes(file);
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 1, 44, 0, 0, 12, 228 }, png.Take(24));
    }

    [Fact]
    public void ProducerBuildsItsRigMovesItAndSavesAndAppliesPresets()
    {
        var game = Play.Start();
        var cam = GameObject.Find("ProducerCamera").GetComponent<Camera>();
        var rig = GameObject.Find("CameraProdusser").GetComponent<CameraProdusser>();
        // On start the rig builds its camera under a rotatorXY child.
        Assert.Equal("rotatorXY", cam.transform.parent.name);
        Assert.Equal(new Vector3(10, 0, 0), rig.transform.position);
        Assert.Equal((5.67f, 4.5f, 0f, 40f), (cam.transform.position.x, cam.transform.position.y, cam.transform.position.z, cam.fieldOfView), new Near());

        // _newPreset is raised one frame before the properties change, so it acts on the starting
        // values.
        rig._newPreset = true;
        game.Frames(Program.Step);
        rig._cameraPropertys._distance = 8;
        rig._cameraPropertys._angle = 0;
        rig._cameraPropertys._cam_fov = 70;
        rig.transform.position = Vector3.zero;
        game.Frames(Program.Step);
        // With distance 8 and angle 0 around a rig at the origin, the camera sits at (-8, 2, 0)
        // with field of view 70.
        Assert.Equal((-8f, 2f, 0f, 70f), (cam.transform.position.x, cam.transform.position.y, cam.transform.position.z, cam.fieldOfView), new Near());

        rig.presets._presets[0].use_this = true;
        game.Frames(2 * Program.Step);
        Assert.Equal((5.67f, 4.5f, 0f, 40f), (cam.transform.position.x, cam.transform.position.y, cam.transform.position.z, cam.fieldOfView), new Near());

        rig._cameraPropertys._distance = 8; // the applied preset keeps its own values
        game.Frames(Program.Step);
        // use_this is raised again: applying a preset needs it set each time.
        rig.presets._presets[0].use_this = true;
        game.Frames(2 * Program.Step);
        Assert.Equal((5.67f, 4.5f, 0f, 40f), (cam.transform.position.x, cam.transform.position.y, cam.transform.position.z, cam.fieldOfView), new Near());
    }

    [Fact]
    public void MenuCameraOrbitsTheSignFacesTheCameraAndAndroidHides()
    {
        var game = Play.Start();
        var orbit = GameObject.Find("MenuCamera").transform;
        Assert.Equal(new Vector3(0, 2, 0), orbit.position); // over the player, who starts at (0, 2, 0)
        float y = orbit.eulerAngles.y;
        game.Frames(1);
        // The menu camera turns 3 degrees around y per second.
        Assert.Equal(y + 3, orbit.eulerAngles.y, 0.01f);
        Assert.Equal(new Vector3(0, 0, -1), GameObject.Find("Sign").transform.forward);
        // The HideOnAndroid object is gone after start.
        Assert.Null(GameObject.Find("HideOnAndroid"));
    }

    /// <summary>
    /// Compares four floats within 0.01 each. The constant hash keeps any hash-based step from
    /// separating near values, so Equals decides.
    /// </summary>
    class Near : System.Collections.Generic.IEqualityComparer<(float, float, float, float)>
    {
        public bool Equals((float, float, float, float) a, (float, float, float, float) b) =>
            new[] { a.Item1 - b.Item1, a.Item2 - b.Item2, a.Item3 - b.Item3, a.Item4 - b.Item4 }.All(d => System.Math.Abs(d) < 0.01f);
        public int GetHashCode((float, float, float, float) a) => 0;
    }
}
