/*
 * Checks small scene props frame by frame: facing components, the clock, rotators, delayed
 * children, scrolling water, trigger zones, pulsing outlines, external links, waypoint walkers and
 * weather fades. Near and Deg compare vectors and angles within a tolerance, and Until runs frames
 * until a condition holds or ten simulated seconds pass. Most tests reset the host, build a
 * component, set its private fields by name before activating it and then read the results from
 * transforms, animators, renderers or render settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DigitalRuby.RainMaker;
using Ralletro;
using Ralletro.Utils;
using Ralletro.Wandering;
using Ralletro.Weather;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Helpers;

public class PropTests
{
    private static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 1e-3f, $"{actual}");

    /// <summary>
    /// Folds the difference into [-180, 180) before comparing it, so angles across 0 compare
    /// correctly: 359 and 1 give ((358 % 360 + 540) % 360) − 180 = −2, within 2 degrees.
    /// </summary>
    private static bool Deg(float a, float b, float within = 0.01f) => Math.Abs(((a - b) % 360 + 540) % 360 - 180) < within;

    private static void Until(Func<bool> done)
    {
        // The ten-second cap keeps a condition that never holds from hanging the test.
        for (float end = Time.time + 10; !done() && Time.time < end;)
            Host.Frame();
    }

    private static T Activate<T>(T c) where T : Component
    {
        c.gameObject.SetActive(true);
        return c;
    }

    [Fact]
    public void FacingPropsTurnToTheCameraOrTarget()
    {
        Host.Reset();
        var cam = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        cam.transform.position = new Vector3(3, 4, -5);
        cam.transform.rotation = Quaternion.Euler(20, 30, 10);
        var all = Activate(Host.Build<BillboardUpdated>("All"));
        var upright = Host.Build<BillboardUpdated>("Upright");
        upright.rotateOnX = false;
        Activate(upright);
        var look = Host.Build<LookAt>("Look");
        var target = new GameObject("Target").transform;
        target.position = new Vector3(0, 2, 2);
        Host.Set(look, "_target", target); // as the scene file sets it
        Activate(look).transform.position = new Vector3(1, 0, 0);
        var copy = Activate(Host.Build<LookAtCamera>("Copy"));
        Host.Frame();

        // At the origin with the camera at (3,4,-5), the full billboard faces straight at the
        // camera.
        Near(new Vector3(3, 4, -5).normalized, all.transform.forward);
        Near(Vector3.up, upright.transform.up);
        // With rotateOnX off, the height is dropped from the direction, so it faces (3,0,-5) and
        // stays upright.
        Near(new Vector3(3, 0, -5).normalized, upright.transform.forward);
        // From (1,0,0) toward the target at (0,2,2), the direction is (−1,2,2), of length 3.
        Near(new Vector3(-1, 2, 2).normalized, look.transform.forward);
        // LookAtCamera copies the camera's orientation instead of pointing at it.
        Near(cam.transform.forward, copy.transform.forward);
        Near(cam.transform.up, copy.transform.up);
    }

    [Fact]
    public void ClockHandsStartAtTheTimeAndTurnWithTheTimeScale()
    {
        Host.Reset();
        var clock = Host.Build<Clock>("Clock");
        Host.Set(clock, "_timeScale", 2f);
        Activate(clock);
        float Y(string hand) => Get<Transform>(clock, hand).localEulerAngles.y;
        var before = DateTime.Now;
        Host.Frame(0);
        var after = DateTime.Now;
        // The time is read before and after the first frame, so a second that ticks over during
        // the frame still matches one of them. Each second is 6° on the seconds hand, and hours
        // are 30° each with minutes as a fraction.
        Assert.Contains(new[] { before, after }, t =>
            Deg(Y("_seconds"), t.Second * 6) && Deg(Y("_minutes"), (t.Minute + t.Second / 60f) * 6)
            && Deg(Y("_hours"), (t.Hour + t.Minute / 60f) * 30));

        float s = Y("_seconds"), m = Y("_minutes"), h = Y("_hours");
        // Five real seconds at time scale 2 make 10 clock seconds: +60° on the seconds hand, +1°
        // on the minutes hand (1/6 min × 6°) and +1/12° on the hours hand (1/360 h × 30°).
        Host.Frame(5);
        Assert.True(Deg(Y("_seconds"), s + 60) && Deg(Y("_minutes"), m + 1, 1e-3f) && Deg(Y("_hours"), h + 1 / 12f, 1e-3f));
    }

    [Fact]
    public void AmbientPropsAnimate()
    {
        Host.Reset();
        var rotator = Host.Build<Rotator>("Rotator");
        Host.Set(rotator, "_rotationSpeed", new Vector3(0, 2, 0));
        var offset = Host.Build<RandomAnimOffset>("Crowd");
        var spawn = Host.Build<ChildSpawnDelay>("Spawn");
        var kids = Array.ConvertAll(new int[5], _ => new GameObject("Kid"));
        Host.Set(spawn, "childsToDelay", kids);
        var zone = Host.Build<TriggerZone>("Zone");
        var water = Host.Build<BasicWater>("Water");
        Host.Set(water, "_scrollDir", new Vector2(0.1f, 0.2f));
        var renderer = Get<Renderer>(water, "_renderer");
        renderer.sharedMaterial = new Material();
        foreach (var c in new Component[] { rotator, offset, spawn, zone, water })
            Activate(c);
        int Shown() => Array.FindAll(kids, k => k.activeSelf).Length;

        Host.Frame();
        // The random offset lies in (0, 1]; a zero would mean the offset was never set.
        Assert.InRange(offset.GetComponent<Animator>().GetFloat("Offset"), 1e-9f, 1f);
        Assert.Equal(1, Shown());
        // After the first frame shows one child, each further child appears 0.5 to about 1 s after
        // the one before it; the upper bound allows one frame of slack.
        for (int n = 2; n <= 5; n++)
        {
            float t = Time.time;
            Until(() => Shown() == n);
            Assert.InRange(Time.time - t, 0.4999f, 1.02f);
        }

        // The rotator turns 2° each frame.
        Assert.True(Deg(rotator.transform.localEulerAngles.y, 2 * Host.FrameCount));
        // Scrolling writes to the renderer's own material at scroll direction × time and leaves
        // the shared material untouched.
        Near(new Vector2(0.1f, 0.2f) * Time.time, renderer.material.mainTextureOffset);
        Near(Vector3.zero, renderer.sharedMaterial.mainTextureOffset);

        var animator = Get<Animator>(zone, "_animator");
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<SphereCollider>();
        // Only a collider tagged Player makes the zone's animator jump; leaving stops it at once.
        zone.SendMessage("OnTriggerEnter", new GameObject("Visitor").AddComponent<SphereCollider>());
        Assert.False(animator.GetBool("Jumping"));
        zone.SendMessage("OnTriggerEnter", player);
        Host.Run(1);
        Assert.True(animator.GetBool("Jumping"));
        zone.SendMessage("OnTriggerExit", player);
        Assert.False(animator.GetBool("Jumping"));
    }

    [Fact]
    public void OutlinesPulseAndFollowTheHover()
    {
        var table = Get<CampaignTable>(StartMainScene().CampaignsView, "_campaignTable");
        var wave = Host.Build<OutlineWave>("Wave");
        Host.Set(wave, "_waveSpeed", 2f);
        var selectable = Activate(Host.Build<Selectable>("Selectable"));
        var outlines = new[] { Get<Outline>(Activate(wave), "_outline"), Get<Outline>(table, "_outline") };
        Host.Run(1);
        // With speed 2, the wave's width follows |sin(2t)| × 5, while the table pulses at |sin(t)|
        // × 5.
        Assert.Equal(Math.Abs(Math.Sin(2 * Time.time)) * 5, outlines[0].OutlineWidth, 4);
        Assert.Equal(Math.Abs(Math.Sin(Time.time)) * 5, outlines[1].OutlineWidth, 4);

        foreach (var (target, o) in new (Component, Outline)[] { (wave, outlines[0]), (table, outlines[1]), (selectable, selectable.outline) })
        {
            // A hover while the pointer is over UI has no effect; otherwise enter sets the width
            // to 5 and exit sets it to 0.
            Host.PointerOverUI = true;
            target.SendMessage("OnMouseEnter");
            Assert.NotEqual(5, o.OutlineWidth);
            Host.PointerOverUI = false;
            target.SendMessage("OnMouseEnter");
            Assert.Equal(5, o.OutlineWidth);
            target.SendMessage("OnMouseExit");
            Assert.Equal(0, o.OutlineWidth);
            target.SendMessage("OnMouseEnter");
        }

        // Once the table is clicked and the wave outline is switched off, hovering no longer
        // brings either outline back, even 11 s later.
        Host.Click(table.gameObject);
        wave.SetActiveOutline(false);
        table.SendMessage("OnMouseEnter");
        wave.SendMessage("OnMouseEnter");
        Host.Run(11);
        Assert.All(outlines, o => Assert.Equal(0, o.OutlineWidth));
    }

    [Fact]
    public void HoverHoldsThePulseForTenSeconds()
    {
        var table = Get<CampaignTable>(StartMainScene().CampaignsView, "_campaignTable");
        var outlines = new[] { Get<Outline>(Activate(Host.Build<OutlineWave>("Wave")), "_outline"), Get<Outline>(table, "_outline") };
        Host.Run(1);
        foreach (var o in outlines)
            o.transform.parent.SendMessage("OnMouseEnter");
        // A hover holds the width at 5 for ten seconds; after that the pulse returns to |sin(t)| ×
        // 5.
        Host.Run(9.9f);
        Assert.All(outlines, o => Assert.Equal(5, o.OutlineWidth));
        Host.Run(0.2f);
        Assert.All(outlines, o => Assert.Equal(Math.Abs(Math.Sin(Time.time)) * 5, o.OutlineWidth, 4));
    }

    [Fact]
    public void ExternalLinkOpensItsUrl()
    {
        Host.Reset();
        var (link, url) = (Activate(Host.Build<ExternalLink>("Link")), "https://example.org/ralletro");
        var button = new GameObject("LinkButton").AddComponent<Button>();
        button.onClick.AddListener(() => link.OpenExternalLink(url));
        Host.Frame();
        Host.Click(button.gameObject);
        // The click reaches the link through the button listener, and the URL is opened exactly
        // once.
        Assert.Equal(new[] { url }, Host.OpenedUrls);
    }

    private static (HumanoidWalkingAI, Waypoint[], Animator) Walker(bool random, Vector2 wait)
    {
        Host.Reset();
        // A fixed seed keeps the random waits and picks repeatable.
        UnityEngine.Random.InitState(7);
        var ai = Host.Build<HumanoidWalkingAI>("Walker");
        var points = new Waypoint[3];
        for (int i = 0; i < 3; i++)
        {
            points[i] = new GameObject("Waypoint" + i).AddComponent<Waypoint>();
            points[i].type = (Waypoint.WaypointType)i;
            // Waypoint i has type i, at (2,0,0), (0,0,2) and (2,0,4).
            points[i].transform.position = new Vector3(i == 1 ? 0 : 2, 0, i * 2);
        }
        Host.Set(ai, "_waypoints", points);
        Host.Set(ai, "_randomOrder", random);
        Host.Set(ai, "_waitForNextDestinationDelayRange", wait);
        return (Activate(ai), points, Get<Animator>(ai, "_animator"));
    }

    [Fact]
    public void WalkerVisitsItsWaypointsInOrderWithTheirPoses()
    {
        var (ai, points, animator) = Walker(false, new Vector2(1, 2));
        Host.Frame();
        // The walker moves at animator speed 3.5 from the first frame.
        Assert.Equal(3.5f, animator.GetFloat("Speed"));
        var from = Vector3.zero;
        var waits = new List<float>();
        // In order mode the walker loops 0, 1, 2 and back to 0, facing along each leg. It holds
        // the flag at type 1 and talks at type 2. It waits 1 to 2 s at each stop, with 0.02 s of
        // frame slack.
        foreach (int i in new[] { 0, 1, 2, 0 })
        {
            Until(() => animator.GetFloat("Speed") == 0);
            Near(points[i].transform.position, ai.transform.position);
            Assert.True(Vector3.Dot(ai.transform.forward, (points[i].transform.position - from).normalized) > 0.999f);
            from = points[i].transform.position;
            Assert.Equal(i == 1, animator.GetBool("HoldFlag"));
            Assert.Equal(i == 2, animator.GetBool("Talking"));
            float arrived = Time.time;
            Until(() => animator.GetFloat("Speed") > 0);
            waits.Add(Time.time - arrived);
            Assert.InRange(waits[^1], 1f, 2.02f);
        }
        // The waits must differ by more than 0.02 s, which shows they are drawn at random within
        // the range.
        Assert.True(waits.Max() - waits.Min() > 0.02f);
    }

    [Fact]
    public void RandomOrderNeverPicksTheCurrentWaypoint()
    {
        var (ai, points, animator) = Walker(true, Vector2.zero);
        Host.Frame();
        int last = -1, backward = 0;
        for (int n = 0; n < 20; n++)
        {
            Until(() => animator.GetFloat("Speed") == 0);
            int at = Array.FindIndex(points, p => p.transform.position == ai.transform.position);
            Assert.True(at >= 0 && at != last);
            // A step counts as backward when it lands on the index just before the last one in the
            // 0, 1, 2 cycle; at least one must occur, so the order is not just the loop.
            backward += at == (last + 2) % 3 ? 1 : 0;
            last = at;
            Host.Frame();
            Assert.True(animator.GetFloat("Speed") > 0);
        }
        Assert.NotEqual(0, backward);
    }

    private static (WeatherController, RainScript, Light) Weather(WeatherData start, params WeatherData[] pool)
    {
        Host.Reset();
        var weather = Host.Build<WeatherController>("Weather");
        Host.Set(weather, "_currentWeather", start);
        Host.Set(weather, "_weatherPool", pool);
        Host.Set(weather, "_randomize", true);
        return (Activate(weather), Get<RainScript>(weather, "_rainController"), Get<Light>(weather, "_sun"));
    }

    private static WeatherData Data(float level, Material skybox)
    {
        var data = ScriptableObject.CreateInstance<WeatherData>();
        (data.fogColor, data.fogIntensity, data.rainAmount, data.sunIntensity, data.skybox) =
            (new Color(level, level, level), level / 10, level, 1 - level, skybox);
        return data;
    }

    [Fact]
    public void WeatherStartsAtOnceThenFadesEveryTwentySeconds()
    {
        var clear = Data(0.2f, new Material { name = "Clear" });
        var storm = Data(0.8f, new Material { name = "Storm" });
        var (_, rain, sun) = Weather(clear, storm);
        Host.Frame();
        // The first frame applies the starting weather at once, with no fade.
        Assert.Equal((clear.fogColor, clear.fogIntensity, clear.rainAmount, clear.sunIntensity, clear.skybox),
            (RenderSettings.fogColor, RenderSettings.fogDensity, rain.RainIntensity, sun.intensity, RenderSettings.skybox));
        // Nothing changes before 20 s have passed.
        Host.Run(19.9f);
        Assert.Equal(0.2f, rain.RainIntensity);
        Host.Run(5.1f);
        // By 25 s the skybox has switched and the sun is near 0.5, halfway between 0.8 and 0.2.
        Assert.Same(storm.skybox, RenderSettings.skybox);
        Assert.InRange(sun.intensity, 0.45f, 0.55f);
        // By 30.1 s every value has reached the storm's.
        Host.Run(5.1f);
        Assert.Equal(storm.fogColor, RenderSettings.fogColor);
        Assert.Equal(0.08f, RenderSettings.fogDensity, 5);
        Assert.Equal(0.8f, rain.RainIntensity, 5);
        Assert.Equal(0.2f, sun.intensity, 5);
    }

    [Fact]
    public void WeatherWithoutSkyboxKeepsTheCurrentOne()
    {
        var sky = new Material { name = "SceneSky" };
        var (_, rain, _) = Weather(Data(0.2f, null), Data(0.6f, null));
        // The skybox is set after setup; weather with a null skybox leaves it in place while the
        // rain still changes.
        RenderSettings.skybox = sky;
        Host.Run(31);
        Assert.Equal(0.6f, rain.RainIntensity, 5);
        Assert.Same(sky, RenderSettings.skybox);
    }
}
