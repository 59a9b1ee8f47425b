/*
 * Clicks through the header, the campaign table, the campaign lists and the back button, and
 * checks the mode, the header names, the camera animator triggers and the sounds played. The
 * helpers at the end read private fields by name, and Idle feeds long runs of 0.25 s frames to
 * test the idle timers. Host.Click and SendMessage stand in for user input, and Host.PointerOverUI
 * decides whether the pointer counts as over UI.
 */
using System;
using System.IO;
using System.Linq;
using Ralletro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Helpers;
using Mode = Ralletro.ApplicationController.ApplicationMode;

public class NavigationTests
{
    [Fact]
    public void HeaderButtonsChainPanelsPlaySoundsToggleFullscreenAndQuit()
    {
        var c = StartMainScene();
        var h = c.HeaderView;
        Assert.False(Active(h, "_creditsPanel"));
        // Skipping the intro opens the credits, and skipping the credits opens the info panel;
        // after that each header button toggles its own panel.
        Click(h, "_skipIntroButton");
        Assert.False(Active(h, "_introductionPanel"));
        Assert.True(Active(h, "_creditsPanel"));
        Click(h, "_skipCreditsButton");
        Assert.False(Active(h, "_creditsPanel"));
        Assert.True(Active(h, "_infoPanel"));
        Click(h, "_infoButton");
        Assert.False(Active(h, "_infoPanel"));
        Click(h, "_infoButton");
        Assert.True(Active(h, "_infoPanel"));
        Click(h, "_creditsButton");
        Assert.True(Active(h, "_creditsPanel"));
        Click(h, "_creditsButton");
        Assert.False(Active(h, "_creditsPanel"));
        Click(h, "_settingButton");
        // Five setting-button sounds have played by this point in the click chain.
        Assert.Equal(5, Played(c, "settingButtonSound"));
        Click(h, "_fullscreenButton");
        // Fullscreen starts on, so the first click turns it off.
        Assert.False(Screen.fullScreen);
        Click(h, "_fullscreenButton");
        Assert.True(Screen.fullScreen);
        Assert.Equal(2, Played(c, "fullscreenButtonSound"));

        // The console is redirected only around the exit click, to catch the stop message that the
        // context writes.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Click(h, "_exitAppButton");
        Console.SetOut(console);
        Assert.True(Host.QuitRequested);
        Assert.Contains("[MainContext] Stop", log.ToString());
    }

    [Fact]
    public void TableClickInInitSelectsTheBoatButNotOverUI()
    {
        var c = StartMainScene();
        var eye = Get<GameObject>(c.CampaignsView, "_eyePin");
        // With the pointer over UI, a table click neither changes the mode nor hides the eye pin.
        Host.PointerOverUI = true;
        Host.Click(Table(c).gameObject);
        Assert.Equal(Mode.Init, c.ApplicationController.CurrentMode);
        Assert.True(eye.activeSelf);

        Host.PointerOverUI = false;
        Host.Click(Table(c).gameObject);
        Assert.Equal(Mode.CampaignSelection, c.ApplicationController.CurrentMode);
        Assert.True(c.CampaignsView.IsOpen);
        Assert.Equal(2, ActiveChildren(c.CampaignsView, "_pinRoot"));
        // Entering campaign selection fires SwitchToBoard on the cabin camera and shows the back
        // button.
        Assert.True(Trigger(c, "SwitchToBoard"));
        Assert.Equal("Selection de la Campagne", Text(c.HeaderView, "_applicationNameLabel"));
        Assert.True(Active(c.HeaderView, "_backButton"));
        Assert.False(Get<bool>(Table(c), "_outlineEnabled"));
        Assert.False(eye.activeSelf);
    }

    [Fact]
    public void ListButtonOrMapPinShowsTheCampaignBoards()
    {
        var c = StartMainScene();
        var pins = Get<Transform>(c.BoardsView, "_boardPinRoot");
        Host.Click(Table(c).gameObject);
        // List button 1 opens the Mediterranean campaign with three chapters. Chapter numbers are
        // zero-padded ("02"), and the first chapter's label shows a date instead of CHAPITRE.
        Host.Click(Child(c.CampaignsView, "_buttonListRoot", 1));
        Assert.Equal(Mode.BoardSelection, c.ApplicationController.CurrentMode);
        Assert.Equal(3, pins.childCount);
        var pin = pins.GetChild(1).GetComponent<BoardPinButton>();
        Assert.Equal("02", Text(pin, "_chapterNumberText"));
        Assert.Equal("CHAPITRE 2", Text(pin, "_chapterLabelText"));
        Assert.Equal("Escale à Alger", Text(pin, "_chapterTitleText"));
        Assert.Equal("12 mars 1943", Text(pins.GetChild(0).GetComponent<BoardPinButton>(), "_chapterLabelText"));
        Assert.True(Trigger(c, "CampaignToMissionSelection"));
        Assert.Equal("Campagne de Méditerranée", Text(c.HeaderView, "_campaignNameText"));
        Assert.Equal("Selection du Scénario", Text(c.HeaderView, "_applicationNameLabel"));
        // Opening a campaign from the list plays no paper sound; opening one from a map pin plays
        // it once.
        Assert.Equal(0, Played(c, "paperSound"));

        Click(c.HeaderView, "_backButton");
        Host.Frame();
        // Map pin 1 belongs to a different campaign than list button 1: the Atlantic campaign,
        // with two boards.
        Host.Click(Child(c.CampaignsView, "_pinRoot", 1).GetComponent<PinView>().Button.gameObject);
        Assert.Equal(Mode.BoardSelection, c.ApplicationController.CurrentMode);
        Assert.Equal(2, pins.childCount);
        Assert.Equal("CHAPITRE 1", Text(pins.GetChild(0).GetComponent<BoardPinButton>(), "_chapterLabelText"));
        Assert.Equal("Campagne de l'Atlantique", Text(c.HeaderView, "_campaignNameText"));
        Assert.Equal(1, Played(c, "paperSound"));
    }

    [Fact]
    public void BackFromEachModeKeepsTheRightNamesAndClosesTheViewers()
    {
        var c = StartMainScene();
        var h = c.HeaderView;
        var app = c.ApplicationController;
        var menu = Get<GameObject>(c.SceneService, "_menuScene");
        var eye = Get<GameObject>(h, "_eyePinMainMenu");
        // Three seconds let the board bundles load, so the chapter click goes straight to the
        // board.
        Host.Run(3);
        Host.Click(Table(c).gameObject);
        Host.Click(Child(c.CampaignsView, "_buttonListRoot", 1));
        Host.Click(Child(c.BoardsView, "_boardPinRoot", 0).GetComponent<BoardPinButton>().SelectButton.gameObject);
        Host.Run(3);
        Assert.Equal(Mode.InBoard, app.CurrentMode);
        Assert.Equal(("", "Campagne de Méditerranée", "Départ de Toulon"), Names(h));
        // The board scene brings its EventSystem and a clickable that opens the carousel.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var clickable = Host.Build<ClickableObject>("Clickable");
        var data = ScriptableObject.CreateInstance<ImageCarousselData>();
        data.images = new[] { new ImageData { description = "" } };
        Host.Set(clickable, "_data", data);
        clickable.gameObject.SetActive(true);
        Host.Click(clickable.gameObject);
        Assert.True(c.ImageCarousselView.IsOpen);

        Click(h, "_backButton");
        // One second after back, the app is still in the board and the menu is hidden; the mode
        // changes only by the three-second mark.
        Host.Run(1);
        Assert.Equal(Mode.InBoard, app.CurrentMode);
        Assert.False(menu.activeSelf || Trigger(c, "ReturnToBoard"));
        Host.Run(2);
        Assert.Equal(Mode.BoardSelection, app.CurrentMode);
        Assert.True(menu.activeSelf && Trigger(c, "ReturnToBoard"));
        // Leaving the board closes the image and video viewers and hides the main-menu eye pin.
        Assert.False(c.ImageCarousselView.IsOpen || c.VideoPlayerView.IsOpen || eye.activeSelf);
        Assert.Equal(("Selection du Scénario", "Campagne de Méditerranée", ""), Names(h));

        Click(h, "_backButton");
        Host.Frame();
        Assert.Equal(Mode.CampaignSelection, app.CurrentMode);
        // Going back to campaign selection destroys every chapter pin.
        Assert.Equal(0, Get<Transform>(c.BoardsView, "_boardPinRoot").childCount);
        Assert.True(Trigger(c, "BackToCampaign") && eye.activeSelf);
        Assert.Equal(("Selection de la Campagne", "", ""), Names(h));

        Click(h, "_backButton");
        Assert.Equal(Mode.Init, app.CurrentMode);
        Assert.True(Trigger(c, "BackToStart"));
        Assert.False(Active(h, "_backButton"));
        Assert.Equal(("Voyager avec la Ralletro", "", ""), Names(h));
        Assert.Equal(1 + 3, Played(c, "backButtonSound")); // carousel opening + 3 backs
        Assert.Equal(2 * 3, Played(c, "fullscreenButtonSound"));
    }

    [Fact]
    public void IdleAutoSelectsOnceAndResetsAfterTenMinutes()
    {
        var c = StartMainScene();
        var app = c.ApplicationController;
        // 80 idle seconds, then a key press restarts the idle timer. After 85 s the mode is still
        // Init, and after 95 s the boat is selected, so the threshold lies between 85 and 95 s.
        Idle(80);
        Host.KeyDown(KeyCode.Space);
        Host.Frame();
        Host.KeyUp(KeyCode.Space);
        Idle(85);
        Assert.Equal(Mode.Init, app.CurrentMode);
        Idle(10);
        Assert.Equal(Mode.CampaignSelection, app.CurrentMode);
        Click(c.HeaderView, "_backButton");
        // Auto-selection happens only once: 100 s idle after going back leaves the mode in Init.
        Idle(100);
        Assert.Equal(Mode.Init, app.CurrentMode);

        Host.Click(Table(c).gameObject);
        Host.MouseDown();
        Host.Frame();
        Host.MouseUp();
        // Out of Init, 595 s of idle keeps the mode and 605 s returns to Init, so the reset comes
        // at about ten minutes.
        Idle(595);
        Assert.Equal(Mode.CampaignSelection, app.CurrentMode);
        Idle(10);
        Assert.Equal(Mode.Init, app.CurrentMode);
    }

    [Fact]
    public void SwitchModeToTheSameModeRunsNoModeChange()
    {
        var c = StartMainScene();
        Host.Click(Table(c).gameObject);
        Host.Click(Table(c).gameObject);
        Assert.Equal(Mode.CampaignSelection, c.ApplicationController.CurrentMode);
        // The second click asks for the same mode, so the footstep sequence plays only once.
        Assert.Equal(1, Played(c, "footstepSequence"));
    }

    /// <summary>Idle seconds at 4 frames a second, to keep the ten-minute runs short.</summary>
    private static void Idle(int seconds)
    {
        // Each second is four frames of 0.25 s, so 600 s takes 2400 frames.
        for (int i = 0; i < seconds * 4; i++)
            Host.Frame(0.25f);
    }

    private static void Click(object target, string field) => Host.Click(Get<Component>(target, field).gameObject);

    private static GameObject Child(object target, string field, int index) => Get<Transform>(target, field).GetChild(index).gameObject;

    private static CampaignTable Table(MainContext c) => Get<CampaignTable>(c.CampaignsView, "_campaignTable");

    private static bool Trigger(MainContext c, string name) => Get<Animator>(c.CampaignsView, "_cabinCameraAnimator").GetBool(name);

    /// <summary>
    /// Counts how often the sound service's source has played a clip with this name.
    /// </summary>
    private static int Played(MainContext c, string clip) => Get<AudioSource>(c.SoundService, "_source").played.Count(p => p.name == clip);

    private static (string, string, string) Names(HeaderView h) =>
        (Text(h, "_applicationNameLabel"), Text(h, "_campaignNameText"), Text(h, "_boardNameText"));
}
