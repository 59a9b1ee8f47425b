/*
 * Reaches the chapter pins of the second campaign and checks how bundle loading gates the chapter
 * buttons, the loading screen and the switch into a board scene. StartAtChapters lets a test
 * change the asset bundle service before the first frame. Every test then clicks the table and a
 * campaign button and watches the bundle dictionary, the sliders and the active scene over
 * simulated time. Some tests replace the bundle order or the settings file and restore the console
 * or the file afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ralletro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Helpers;

public class LoadingTests
{
    /// <summary>
    /// The callback runs before the first frame because loading begins with that frame, so a
    /// replaced bundle order must already be in place by then.
    /// </summary>
    private static MainContext StartAtChapters(Action<MainContext> beforeFirstFrame = null)
    {
        Host.Reset();
        var context = MainScene.Build();
        beforeFirstFrame?.Invoke(context);
        Host.Frame();
        Host.Click(Get<CampaignTable>(context.CampaignsView, "_campaignTable").gameObject);
        Host.Click(Get<Transform>(context.CampaignsView, "_buttonListRoot").GetChild(1).gameObject);
        return context;
    }

    /// <summary>
    /// Chapter numbers are 1-based, so chapter 1 is child 0 of the pin root.
    /// </summary>
    private static BoardPinButton Chapter(MainContext context, int number) =>
        Get<Transform>(context.BoardsView, "_boardPinRoot").GetChild(number - 1).GetComponent<BoardPinButton>();

    /// <summary>
    /// Stops after 600 frames and asserts the condition, so a stalled load fails the test instead
    /// of looping forever.
    /// </summary>
    private static void FrameUntil(Func<bool> condition)
    {
        for (int i = 0; i < 600 && !condition(); i++)
            Host.Frame();
        Assert.True(condition());
    }

    [Fact]
    public void ChapterButtonOpensTheBoardSceneOnceItsBundleIsThere()
    {
        var context = StartAtChapters();
        // Two seconds give board 1's bundle time to load, so the chapter click below skips the
        // loading screen.
        Host.Run(2);
        var board = context.CampaignsView._campaigns[0].boards[0];
        Host.Click(Chapter(context, 1).SelectButton.gameObject);
        Assert.False(context.LoadingView.IsOpen);
        var scenes = context.SceneService;
        var transition = Get<Image>(scenes, "_transitionPanel");
        // After 0.6 s the transition panel is opaque and the menu scene, its event system and its
        // camera are hidden.
        Host.Run(0.6f);
        Assert.Equal(1, transition.color.a, 2);
        Assert.False(Get<GameObject>(scenes, "_menuScene").activeSelf);
        Assert.False(Get<GameObject>(scenes, "_menuEventSystem").activeSelf);
        Assert.Null(Camera.main); // the menu camera is hidden with the menu
        // Three more seconds bring in Board1 and fade the panel back to transparent.
        Host.Run(3);
        Assert.Equal("Board1", SceneManager.GetActiveScene().name);
        Assert.Equal(0, transition.color.a, 2);
        Assert.Equal(ApplicationController.ApplicationMode.InBoard, context.ApplicationController.CurrentMode);
        Assert.Equal(board.name, Text(context.HeaderView, "_boardNameText"));
        Assert.Equal(Color.white, Get<Text>(context.HeaderView, "_boardNameText").color);
        Assert.True(context.TechnicalBoardView.IsOpen);
        Assert.True(context.ApplicationController.IsBoardCompleted(board));

        Host.Click(Get<Button>(context.HeaderView, "_backButton").gameObject);
        // Waits until UnloadFinished reads false, so chapter 2 is clicked while the unload is
        // under way.
        FrameUntil(() => !scenes.UnloadFinished);
        Host.Click(Chapter(context, 2).SelectButton.gameObject);
        Assert.False(context.LoadingView.IsOpen);
        Assert.False(SceneManager.GetSceneByName("Board1").isLoaded);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BundlesLoadInOrderAndDriveTheLoadingScreenAndChapters()
    {
        var context = StartAtChapters();
        var loaded = Get<Dictionary<string, AssetBundle>>(context.AssetBundleService, "_bundleLoaded");
        var order = new List<string>();
        var title = Get<Text>(context.LoadingView, "_titleText");
        var titles = new List<string>();
        var chapter2 = Chapter(context, 2);
        var bar2 = Get<Slider>(chapter2, "_loadingBar");
        var bar3 = Get<Slider>(Chapter(context, 3), "_loadingBar");
        Assert.False(chapter2.SelectButton.interactable);
        Assert.Equal(Settings.DISABLED_COLOR, Get<Text>(chapter2, "_chapterNumberText").color);

        var slider = Get<Slider>(context.LoadingView, "_loadingSlider");
        float sliderMax = 0;
        // Over 120 frames, records each bundle the moment it first appears, together with the
        // loading title shown at that time.
        for (int i = 0; i < 120; i++)
        {
            Host.Frame();
            sliderMax = Math.Max(sliderMax, slider.value);
            foreach (var name in loaded.Keys)
                if (!order.Contains(name))
                {
                    order.Add(name);
                    titles.Add(title.text);
                }
            // While the first three bundles are loaded and board2 is not, chapter 2's bar tracks
            // the shared loading slider, chapter 3's bar stays hidden and the button stays
            // disabled.
            if (order.Count == 3 && !loaded.ContainsKey("board2"))
            {
                Assert.True(bar2.gameObject.activeSelf);
                Assert.False(bar3.gameObject.activeSelf);
                Assert.False(chapter2.SelectButton.interactable);
                Assert.Equal(slider.value, bar2.value);
            }
        }

        Assert.True(sliderMax > 0.5f);
        Assert.Equal(MainScene.BundleLoadingOrder, order);
        Assert.Equal("Rafraichissement de la peinture...", titles[0]);
        Assert.Equal("Nettoyage de la cabine du capitaine...", titles[2]);
        Assert.Equal("Chargement des quais...", titles[3]);
        Assert.True(chapter2.SelectButton.interactable);
        Assert.Equal(Settings.DEFAULT_COLOR, Get<Text>(chapter2, "_chapterNumberText").color);
        Assert.True(Chapter(context, 1).SelectButton.interactable);
        Assert.False(bar2.gameObject.activeSelf);
    }

    [Fact]
    public void BoardChosenBeforeItsBundleWaitsBehindTheLoadingScreen()
    {
        var context = StartAtChapters(c =>
            Host.Set(c.AssetBundleService, "_bundleLoadingOrder", new[] { "common", "board1", "common_texture", "common_mat" }));
        // board1 is second in this order, so the click arrives before it loads and the loading
        // screen opens with the cargo title.
        Host.Click(Chapter(context, 1).SelectButton.gameObject);
        Assert.True(context.LoadingView.IsOpen);
        Assert.Equal("Chargement de la cargaison de la Ralletro...", Text(context.LoadingView, "_titleText"));
        FrameUntil(() => context.AssetBundleService.IsSceneLoad(1));
        Assert.True(context.LoadingView.IsOpen); // common_texture and common_mat are still missing
        FrameUntil(() => !context.LoadingView.IsOpen);
        // The screen closes only after all four bundles are in the dictionary.
        Assert.Equal(4, Get<Dictionary<string, AssetBundle>>(context.AssetBundleService, "_bundleLoaded").Count);
        Host.Run(2);
        Assert.Equal("Board1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MissingBundleIsAskedForAgainAndTheRestWait()
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            // A bundle that cannot be found, placed before board1, blocks everything after it.
            var context = StartAtChapters(c =>
                Host.Set(c.AssetBundleService, "_bundleLoadingOrder", new[] { "common", "missing", "board1" }));
            Host.Run(2);
            Assert.False(context.AssetBundleService.IsSceneLoad(1));
            // Splitting on the phrase gives more than three parts only if it appears at least
            // three times, which means the download was requested again.
            Assert.True(log.ToString().Split("downloading asset bundle").Length > 3);
            // Only "common", which comes before the missing bundle, is loaded.
            Assert.Single(Get<Dictionary<string, AssetBundle>>(context.AssetBundleService, "_bundleLoaded"));
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void SettingsFileSetsTheFrameRateElseSixty()
    {
        string path = Application.streamingAssetsPath + "/" + SettingsService.STREAMING_SETTINGS_PATH;
        string shipped = File.ReadAllText(path);
        try
        {
            // The file is replaced for the test; the finally block writes the shipped text back
            // even if an assertion fails.
            File.WriteAllText(path, "{ \"applicationTargetFrameRate\": 30 }");
            StartMainScene();
            Assert.Equal(30, Application.targetFrameRate);
            File.Delete(path);
            StartMainScene();
            // With no settings file at all, the frame rate falls back to 60.
            Assert.Equal(60, Application.targetFrameRate);
        }
        finally
        {
            File.WriteAllText(path, shipped);
        }
    }
}
