/*
 * Drives the immersive event sequence, the dolly narrative track and the deck switcher through
 * simulated frames and messages sent by hand, then checks animator flags, texts, tooltips and
 * camera positions. Seq and Ev assemble a sequence by hand: each event built with Ev is pointed at
 * one controller and parented under it, and Play gives the controller its ordered event array
 * before switching it on. Triggers and animation callbacks arrive through SendMessage, so all
 * timing comes from Host.Run and Host.Frame moving time forward.
 */
using Cinemachine;
using Ralletro;
using RENBEVO.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Helpers;

public class ImmersiveTests
{
    /// <summary>
    /// A collider tagged Player; the tests also pass an untagged collider to show that other
    /// visitors are ignored.
    /// </summary>
    private static Collider Player() => new GameObject("Player") { tag = "Player" }.AddComponent<SphereCollider>();

    /// <summary>
    /// Builds an event of type T and ties it to seq. The event's own controller object is switched
    /// off and the field is pointed at seq, so only seq can unlock it. Its tooltip arrow starts
    /// hidden so that only the sequence decides which event shows one. The event is activated last,
    /// after its links are in place.
    /// </summary>
    private static T Ev<T>(ImmersiveSequenceController seq) where T : ImmersiveEvent
    {
        var e = Host.Build<T>(typeof(T).Name);
        Get<Component>(e, "_immsersiveController").gameObject.SetActive(false);
        Host.Set(e, "_immsersiveController", seq);
        Get<GameObject>(e.Tooltip, "_targetArrow").SetActive(false);
        e.transform.SetParent(seq.transform, false);
        e.gameObject.SetActive(true);
        return e;
    }

    /// <summary>
    /// Resets the host before building, so no objects or errors carry over from another test.
    /// </summary>
    private static ImmersiveSequenceController Seq()
    {
        Host.Reset();
        return Host.Build<ImmersiveSequenceController>("Sequence");
    }

    /// <summary>
    /// The event array has to be set before activation, because the assertions right after Play
    /// already expect the first event's arrow to be on.
    /// </summary>
    private static void Play(ImmersiveSequenceController seq, params ImmersiveEvent[] events)
    {
        Host.Set(seq, "_eventSequence", events);
        seq.gameObject.SetActive(true);
    }

    private static bool Anthem(ImmersiveEvent e) => Get<AudioSource>(e, "_marseillaiseSource").isPlaying;

    /// <summary>
    /// True while the event's tooltip arrow is on, which marks the event the player can start next.
    /// </summary>
    private static bool Arrow(ImmersiveEvent e) => Get<GameObject>(e.Tooltip, "_targetArrow").activeSelf;

    [Fact]
    public void EventsStartUnlockedInOrderAndEndOnTime()
    {
        var seq = Seq();
        var l = Ev<LaunchingEvent>(seq);
        var c = Ev<ColorCeremony>(seq);
        Host.Set(c, "_date", "14 juillet");
        Host.Set(c, "_hours", "10h");
        var x = Ev<ImmersiveEvent>(seq);
        var rope = Get<Behaviour>(c, "_ropeAnimator");
        rope.enabled = false;
        Play(seq, l, c, x);
        var p = Player();
        // Only the first event in the array is unlocked at the start.
        Assert.True(Arrow(l) && !Arrow(c));

        l.SendMessage("OnTriggerEnter", p);
        Assert.True(Get<Animator>(l, "_ralletroAnimator").GetBool("Launching"));
        Assert.False(Active(l, "_portSeaDoor") || Active(l, "_arrowTooltip"));
        // The launch must still be running at 64.9 s and finished by 65.1 s after the player
        // enters.
        Host.Run(64.9f);
        Assert.False(l.EventEnded);
        Host.Run(0.2f);
        // Ending an event completes its tooltip and moves the arrow to the next event. It also
        // writes that event's date and hour into the sequence banner and restarts the date
        // animation.
        Assert.True(l.Tooltip.Completed && !Arrow(l) && Arrow(c));
        Assert.Equal("14 juillet", Text(seq, "_dateText"));
        Assert.Equal("10h", Text(seq, "_hourText"));
        Assert.True(Get<Animator>(seq, "_dateAnimator").GetBool("Restart"));

        c.SendMessage("OnTriggerEnter", p);
        Assert.True(Get<Animator>(c, "_animator").GetBool("StartEvent"));
        Assert.True(Anthem(c));
        var flag = Get<Animator>(c, "_flagHolder");
        // The character's animation callbacks switch the flag holder's HoldFlag and the rope
        // animator on and off together.
        c.SendMessage("CharacterAnimStart");
        Assert.True(flag.GetBool("HoldFlag") && rope.enabled);
        c.SendMessage("CharacterAnimStop");
        Assert.False(flag.GetBool("HoldFlag") || rope.enabled);
        // The ceremony ends between 29.9 and 30.1 s after entry.
        Host.Run(29.9f);
        Assert.False(c.EventEnded);
        Host.Run(0.2f);
        Assert.True(c.Tooltip.Completed && Arrow(x));
        // x has no date: no banner
        Assert.Equal("14 juillet", Text(seq, "_dateText"));
    }

    [Fact]
    public void LockedEventIgnoresPlayerAndLastEndOnlyWarns()
    {
        var seq = Seq();
        var a = Ev<ColorCeremony>(seq);
        var b = Ev<ColorCeremony>(seq);
        Play(seq, a, b);
        var p = Player();
        // b is still locked and the guest has no Player tag, so neither one starts the anthem.
        b.SendMessage("OnTriggerEnter", p);
        a.SendMessage("OnTriggerEnter", new GameObject("Guest").AddComponent<SphereCollider>());
        Assert.False(Anthem(a) || Anthem(b));

        a.SendMessage("OnTriggerEnter", p);
        // 30.1 s is past the ceremony length, so a ends and b is unlocked.
        Host.Run(30.1f);
        b.SendMessage("OnTriggerEnter", p);
        Host.Run(30.1f);
        // Ending the last event, with nothing left to unlock, hides b's arrow and logs no error.
        Assert.True(b.EventEnded && !Arrow(b));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Advances frame by frame until the given seconds have passed, sending OnTriggerStay after
    /// each frame to keep the player inside the zone.
    /// </summary>
    private static void Stay(Component zone, Collider p, float seconds)
    {
        for (float end = Time.time + seconds; Time.time < end;)
        {
            Host.Frame();
            zone.SendMessage("OnTriggerStay", p);
        }
    }

    [Fact]
    public void SpeechRunsWhileThePlayerStays()
    {
        var seq = Seq();
        var d = Ev<TriggerZoneDiscours>(seq);
        // Three sentences of 3, 2 and 1 words. Each one is cut at its period, and every sentence
        // after the first keeps its leading space.
        Host.Set(d, "_speetch", "Un deux trois. Quatre cinq. Six.");
        Host.Set(d, "_wordPerMinute", 90);
        Play(seq, d);
        var p = Player();
        var talk = Get<Animator>(d, "_animator");
        string Shown() => Active(d, "_textPanel") ? Text(d, "_textDisplay") : null;

        d.SendMessage("OnTriggerEnter", p);
        Assert.Equal("Un deux trois.", Shown());
        Assert.True(talk.GetBool("Talking"));
        // 3 words at 90 wpm: 2 s
        Stay(d, p, 1.9f);
        Assert.Equal("Un deux trois.", Shown());
        Assert.False(d.EventEnded);
        Stay(d, p, 0.2f);
        Assert.Equal(" Quatre cinq.", Shown());
        // The event counts as ended once the first sentence is over, even though later sentences
        // still play.
        Assert.True(d.EventEnded);

        // Leaving hides the text panel and stops Talking. Entering again resumes at the next
        // sentence instead of starting over.
        d.SendMessage("OnTriggerExit", p);
        Assert.Null(Shown());
        Assert.False(talk.GetBool("Talking"));
        d.SendMessage("OnTriggerEnter", p);
        Assert.Equal(" Quatre cinq.", Shown());
        // 2 words: 1.33 s
        Stay(d, p, 1.2f);
        Assert.Equal(" Quatre cinq.", Shown());
        Stay(d, p, 0.2f);
        Assert.Equal(" Six.", Shown());
        // "Six." is one word, about 0.67 s at 90 wpm, so 0.7 s more finishes the speech.
        Stay(d, p, 0.7f);
        Assert.Null(Shown()); // no "." sentence after the last period
        Assert.False(talk.GetBool("Talking"));
    }

    [Fact]
    public void ButtonsAndAutoplayStepTheDollyPastWaypoint2()
    {
        // The main scene supplies the label popup that shows each track point's description.
        var ctx = StartMainScene();
        var n = Host.Build<NarrativeTrackController>("Track");
        var cam = Get<CinemachineVirtualCamera>(n, "_camera");
        var dolly = cam.gameObject.AddComponent<CinemachineTrackedDolly>();
        // Five waypoints and five track points of one second each; point 0 has an empty
        // description.
        Get<CinemachineSmoothPath>(n, "_path").m_Waypoints = new CinemachineSmoothPath.Waypoint[5];
        var points = new NarrativeTrackController.SceneTrackPoint[5];
        for (int i = 0; i < 5; i++)
            points[i] = new() { duration = 1, lookAt = new GameObject("P" + i).transform, description = i == 0 ? "" : "P" + i };
        Host.Set(n, "_sceneDuration", points);
        Host.Set(n, "_autoPlay", true);
        n.gameObject.SetActive(true);
        Host.Frame();
        Button left = Get<Button>(n, "_moveLeftButton"), right = Get<Button>(n, "_moveRightButton");
        float Press(Button b)
        {
            Host.Click(b.gameObject);
            return dolly.m_PathPosition;
        }
        Assert.True(!left.interactable && right.interactable);
        Assert.Equal("P0", cam.LookAt.name);

        // Autoplay advances once per point duration: after 1 s the camera looks at P1 and both
        // buttons are enabled.
        Host.Run(1);
        Assert.Equal("P1", cam.LookAt.name);
        Assert.Equal("P1", Text(ctx.LabelPopupView, "_label"));
        Assert.True(left.interactable && right.interactable);
        // The next autoplay step lands on P3 and passes over waypoint 2.
        Host.Run(1);
        Assert.Equal("P3", cam.LookAt.name);
        // in the cooldown: no step, autoplay stops
        Assert.Equal(3, Press(right));
        // Once autoplay has stopped, two more seconds leave the dolly at 3.
        Host.Run(2);
        Assert.Equal(3, dolly.m_PathPosition);
        // From 3, a right press reaches the last waypoint, 4, and that disables the right button.
        Assert.Equal(4, Press(right));
        Assert.True(left.interactable && !right.interactable);
        // Presses 0.6 s apart clear the cooldown. Stepping left also skips 2, so the positions run
        // 3, 1, 0.
        foreach (int at in new[] { 3, 1, 0 })
        {
            Host.Run(0.6f);
            Assert.Equal(at, Press(left));
        }
        Assert.False(left.interactable);
        // Point 0 has an empty description, so the label still reads P1.
        Assert.Equal("P1", Text(ctx.LabelPopupView, "_label"));
    }

    [Fact]
    public void OneDeckShownWithTheCameraOverIt()
    {
        var ctx = StartMainScene();
        var s = Host.Build<ShipDeckLevel>("Decks");
        GameObject[] decks = new GameObject[3], floors = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            decks[i] = new GameObject("Deck" + i);
            // The decks sit at (0,0,0), (6,1,30) and (12,2,60).
            decks[i].transform.position = new Vector3(6 * i, i, 30 * i);
            floors[i] = new GameObject("F" + i);
        }
        Host.Set(s, "_decks", decks);
        Host.Set(s, "_enabledFloors", floors);
        var cam = Get<RTSCameraController>(s, "_cameraController");
        cam.transform.position = Vector3.up * 20;
        Host.Set(cam, "_areaMin", new Vector3(-10, 0, -10));
        Host.Set(cam, "_areaMax", new Vector3(10, 50, 10));
        var info = Get<GameObject>(ctx.TechnicalBoardView, "_cameraTargetDescriptionUI");
        s.gameObject.SetActive(true);
        Host.Frame();
        Button up = Get<Button>(s, "_deckUpButton"), down = Get<Button>(s, "_deckDownButton");
        // Asserts that exactly the given deck is active and that the camera is at (x, 20, z); the
        // height never changes.
        void Shown(int deck, float x, float z)
        {
            Assert.Equal(new[] { decks[deck] }, System.Array.FindAll(decks, d => d.activeSelf));
            Assert.Equal(new Vector3(x, 20, z), cam.transform.position);
        }

        Host.Click(down.gameObject);
        // Deck 0 is at z 0 and the camera lands at z −5, which puts the camera 5 units behind the
        // deck on z.
        Shown(0, 0, -5);
        info.SetActive(true);
        Host.Click(up.gameObject);
        // Deck 1 would put the camera at x 6, z 25; z is clamped to the area maximum of 10.
        Shown(1, 6, 10);
        Assert.Equal("Deck1", Text(ctx.LabelPopupView, "_label"));
        // A deck change shows one floor and hides the camera-target info. Deck 1 pairs with floor
        // 1.
        Assert.True(floors[1].activeSelf && !floors[0].activeSelf && up.interactable && down.interactable && !info.activeSelf);
        Host.Click(up.gameObject);
        // Deck 2 would give x 12, z 55; both values clamp to 10. At the top deck the up button is
        // disabled.
        Shown(2, 10, 10);
        Assert.True(floors[0].activeSelf && !floors[1].activeSelf && !up.interactable && down.interactable);
        Host.Click(down.gameObject);
        Host.Click(down.gameObject);
        // After stepping back down to deck 0, floor 2 is shown and the down button is disabled.
        Assert.True(floors[2].activeSelf && up.interactable && !down.interactable);
    }
}
