/*
 * Exercises the day cycle, rain and waves through a started scene. The clock in cycle moves the
 * sun, fog and sky colours and rolls into a new day at midnight, which saves and reports the day
 * count. Rain is planned per day and drives cloudiness, particle effects, wind and wave height.
 * The raft's WaveObjectMover samples the same wave that WeatherMaster advances through ioTime.
 * Most values are read after Frames advances game time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WeatherTests
{
    static Color C(float r, float g, float b, float a) => new Color(r, g, b, a);

    [Fact]
    public void TheClockTurnsTheSunAndColoursPassesMidnightIntoTheNextDayAndStopsOnPause()
    {
        var game = Play.Start();
        var w = game.scene.weather;
        w.cycle = 12;
        // At hour 12, 96 seconds advance cycle by one hour while hourInSeconds reads 0.25.
        game.Frames(96);
        Assert.Equal(13f, w.cycle, 0.01f);
        Assert.Equal(0.25f, w.hourInSeconds);

        w.colors[3].sunColor = C(1, 0.5f, 0, 0.8f);
        w.colors[3].lowGradientColor = C(0, 0, 1, 1);
        w.cloudiness = 0.1f;
        game.Frames(0.1f);
        // Sun intensity takes the alpha of colors[3].sunColor. Fog and camera background take its
        // lowGradientColor, and the sun faces Euler(105, west × 360).
        Assert.Equal(0.8f, w.sun.intensity, 3);
        Assert.Equal(C(0, 0, 1, 1), RenderSettings.fogColor);
        Assert.Equal(C(0, 0, 1, 1), Camera.main.backgroundColor);
        Assert.True(Vector3.Distance(w.sun.transform.forward, Quaternion.Euler(105, w.west * 360, 0) * Vector3.forward) < 1e-3f);
        Assert.DoesNotContain("_NIGHT", Shader.keywords);

        w.cycle = 23.99f;
        AppMetrica.events.Clear();
        // From 23.99, one second crosses midnight. This raises days to 1, updates the day text,
        // the ES2 "DAY" value and PlayerPrefs TotalDays, and sends AppMetrica keys padded to four
        // digits. After the crossing the night keyword is on and hourInSeconds reads 0.5.
        game.Frames(1);

        Assert.Equal(0.5f, w.hourInSeconds);
        Assert.Equal(1, w.days);
        Assert.Equal("1", w.daystext.text);
        Assert.Equal(1, ES2.Load<int>("DAY"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalDays"));
        Assert.Equal("Days0001", AppMetrica.events.Single(e => e.Key == "Days").Value.Keys.Single());
        Assert.Equal("TotalDays0001", AppMetrica.events.Single(e => e.Key == "TotalDays").Value.Keys.Single());
        Assert.False(w.rain);
        Assert.Contains("_NIGHT", Shader.keywords);

        float hour = w.cycle;
        w.Pause(true);
        game.Frames(10);
        w.Pause(false);
        // While paused, ten seconds of frames leave cycle unchanged.
        Assert.Equal(hour, w.cycle);
    }

    [Fact]
    public void RainIsPlannedOnlyAfterDayTwoBetweenHour3And22()
    {
        var w = Play.Start().scene.weather;
        w.days = 2;
        int rainy = 0;
        for (int i = 0; i < 30; i++)
        {
            // Thirty NextDay calls from day 2 must give rain on some days but not all, starting
            // between hours 3 and 18 and ending at least two hours later by hour 22.
            w.NextDay();
            if (!w.rain) continue;
            rainy++;
            Assert.InRange(w.rainStart, 3, 18);
            Assert.InRange(w.rainEnd, w.rainStart + 2, 22);
        }
        Assert.InRange(rainy, 1, 29);
    }

    [Fact]
    public void RainCloudsUpTo09ShowsRainWithStrongerWindAndWavesThenClearsFromRainEnd()
    {
        var game = Play.Start();
        var w = game.scene.weather;
        w.days = 3;
        w.rain = true;
        w.rainStart = 9;
        w.rainEnd = 12;
        w.cycle = 9;

        // Seventy seconds from the rain start raise cloudiness to its 0.9 cap and turn on the rain
        // and splash objects. Wind rises to 1 and the wave multiplier to 0.7.
        game.Frames(70);

        Assert.True(w.rainy);
        Assert.Equal(0.9f, w.cloudiness, 0.005f);
        Assert.True(w.rainChar_1.activeSelf && w.splashChar.activeSelf && w.rainPause.activeSelf && w.splashPause.activeSelf);
        Assert.Equal(0.25f, (float)w.rainChar_1.GetComponent<MeshRenderer>().material.values["_Size"], 0.01f);
        Assert.Equal(5f, (float)w.splashPause.GetComponent<MeshRenderer>().material.values["_Speed"], 0.05f);
        Assert.Equal(1f, WeatherMaster.WindSpeed, 0.01f);
        Assert.Equal(0.7f, WeatherMaster.WaveHeightMultiplyer, 0.01f);
        float t = WeatherMaster.ioTime;
        game.Frames(1);
        // ioTime advances one unit per second and is published as the global _IOTime.
        Assert.Equal(1f, WeatherMaster.ioTime - t, 0.01f);
        Assert.Equal(WeatherMaster.ioTime, (float)Shader.globals["_IOTime"]);

        w.cycle = 12;
        // Thirty seconds after reaching rainEnd, both rain flags clear, cloudiness is at most 0.2,
        // wind returns to 0.5 and waves to 0.2.
        game.Frames(30);

        Assert.False(w.rainy || w.rain);
        Assert.InRange(w.cloudiness, 0f, 0.2f);
        Assert.False(w.rainChar_1.activeSelf || w.splashPause.activeSelf);
        Assert.Equal(0.5f, WeatherMaster.WindSpeed);
        Assert.Equal(0.2f, WeatherMaster.WaveHeightMultiplyer, 4);
    }

    [Fact]
    public void RainClouds1In25EachSecondAtAnyFrameRateWithTheStormTintAndNoDrift()
    {
        var game = Play.Start();
        var w = game.scene.weather;
        w.lowStormFactor = C(0, 0, 0, 0);
        w.days = 3;
        w.rain = true;
        w.rainStart = 9;
        w.rainEnd = 20;
        w.cycle = 9;
        w.cloudiness = 0.3f;
        game.Frames(2);
        // With a zero storm factor, fog red is 1 - (cloudiness - 0.2) / 0.7, about 0.743 at 0.38.
        // Cloudiness grows 0.04 per second: 0.3 to 0.38 in 2 s, then to 0.46 over 120 frames of
        // 1/60 s.
        Assert.Equal(1 - (w.cloudiness - 0.2f) / 0.7f, RenderSettings.fogColor.r, 0.01f);
        Assert.Equal(0.38f, w.cloudiness, 0.01f);
        for (int i = 0; i < 120; i++) Engine.Frame(1 / 60f);
        Assert.Equal(0.46f, w.cloudiness, 0.01f);
    }

    [Fact]
    public void TheRaftRidesTheWavesWhileItsMoverIsOnAndTheWaterFollowsThePlayer()
    {
        var game = Play.Start();
        var raft = game.scene.saveManager.floorsT[0];
        var mover = raft.GetComponent<WaveObjectMover>();
        var heights = new float[60];
        for (int i = 0; i < heights.Length; i++)
        {
            game.Frames(0.1f);
            // The raft height averages the wave at x - 1 and x, each 0.2 × WaveHeightMultiplyer ×
            // sin(x + 4 × ioTime), offset by 1. Its roll is asin of their difference in degrees,
            // and its yaw stays 25.
            float a = Mathf.Sin(raft.position.x - 1 + WeatherMaster.ioTime * 4) * 0.2f * WeatherMaster.WaveHeightMultiplyer;
            float b = Mathf.Sin(raft.position.x + WeatherMaster.ioTime * 4) * 0.2f * WeatherMaster.WaveHeightMultiplyer;
            Assert.Equal(1 + (a + b) * 0.5f, raft.position.y, 4);
            Assert.Equal(Mathf.Asin(b - a) * Mathf.Rad2Deg, Mathf.DeltaAngle(0, raft.eulerAngles.z), 0.01f);
            Assert.Equal(25f, raft.eulerAngles.y, 2);
            heights[i] = raft.position.y;
        }
        // The spread check rules out a raft that matches the formula only because it never moved.
        Assert.True(heights.Max() - heights.Min() > 0.05f);

        mover.enabled = false;
        raft.eulerAngles = new Vector3(0, 25, 0);
        var still = raft.position;
        game.Frames(1);
        Assert.Equal(still, raft.position);

        var player = game.scene.stats.transform;
        player.position = new Vector3(3.7f, 2, -2.2f);
        game.Frames(0.1f);
        // The water moves to the player with y at 0 and the fractions of x and z dropped toward
        // zero, so (3.7, 2, -2.2) gives (3, 0, -2).
        Assert.Equal(new Vector3(3, 0, -2), game.scene.water.transform.position);
    }
}
