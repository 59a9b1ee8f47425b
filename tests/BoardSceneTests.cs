/*
 * Exercises the board-scene controllers through the Host: each test builds components with Make,
 * feeds mouse, axis and key input, advances frames or simulated time, and then checks colours,
 * visibility, camera poses and which views are open. Most tests begin with StartMainScene and read
 * view state by field name through the Helpers methods. Several tests end by checking that
 * Host.Errors stayed empty. Click presses on one frame and releases on the next, so controllers
 * that compare the press and release positions see both.
 */
using RENBEVO.Controller;
using Ralletro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static Helpers;

public class BoardSceneTests
{
    private static readonly Color Green = Settings.COMPLETION_COLOR;

    /// <summary>
    /// Fields come as name/value pairs and are all set before SetActive(true); for example,
    /// Make&lt;X&gt;("_a", 1, "_b", 2) sets _a and then _b. An odd-length list throws when it reads
    /// the missing value after the last name.
    /// </summary>
    private static T Make<T>(params object[] fields) where T : Component
    {
        var c = Host.Build<T>(typeof(T).Name);
        for (int i = 0; i < fields.Length; i += 2)
            Host.Set(c, (string)fields[i], fields[i + 1]);
        c.gameObject.SetActive(true);
        return c;
    }

    /// <summary>
    /// The CameraTarget tag and a unit-radius SphereCollider give the object something for a click
    /// ray to find. Null data makes a target with no content.
    /// </summary>
    private static CameraTargetAnchor Anchor(Vector3 at, CameraTargetAnchorData data)
    {
        var a = Make<CameraTargetAnchor>("data", data);
        a.tag = "CameraTarget";
        a.gameObject.AddComponent<SphereCollider>().radius = 1;
        a.transform.position = at;
        return a;
    }

    /// <summary>
    /// The type string goes into extraDataType by field name. extra fills only the field whose type
    /// matches through 'as', so video data leaves carousselExtraData null, image data leaves
    /// videoExtraData null, and null leaves both null.
    /// </summary>
    private static CameraTargetAnchorData Data(string type, object extra = null)
    {
        var d = ScriptableObject.CreateInstance<CameraTargetAnchorData>();
        (d.title, d.description) = ("Canon", "Un canon de 90.");
        Host.Set(d, "extraDataType", type);
        d.videoExtraData = extra as VideoPlayerData;
        d.carousselExtraData = extra as ImageCarousselData;
        return d;
    }

    private static ImageCarousselData Images(int count)
    {
        var d = ScriptableObject.CreateInstance<ImageCarousselData>();
        d.images = new ImageData[count];
        for (int i = 0; i < count; i++)
            d.images[i] = new ImageData { image = new Sprite(), description = i == 0 ? " " : "Photo", sourceDesc = i == 0 ? "" : "Archives", sourceLink = "http://src/" + i };
        return d;
    }

    /// <summary>Press at (x, y), release dx pixels to the right.</summary>
    private static void Click(float x = 960, float y = 540, float dx = 0)
    {
        // The pointer moves by dx between press and release. Orbital controllers use that distance
        // to decide whether the release counts as a click.
        Host.MousePosition(x, y);
        Host.MouseDown();
        Host.Frame();
        Host.MousePosition(x + dx, y);
        Host.MouseUp();
        Host.Frame();
    }

    /// <summary>
    /// Clicks the Button held in the named field through Host.Click on its GameObject, not through
    /// mouse input.
    /// </summary>
    private static void Press(object target, string button) => Host.Click(Get<Button>(target, button).gameObject);

    /// <summary>Main scene, a TargetInteractor and an anchor in front of the main camera, clicked.</summary>
    private static (MainContext, CameraTargetAnchor) ShowTarget(CameraTargetAnchorData data)
    {
        var context = StartMainScene();
        Make<TargetInteractor>();
        Anchor(new Vector3(0, 2, 5), null); // behind it on the same line, and listed first by RaycastAll
        // Only this nearer anchor gets data. The click is expected to pick it over the decoy at z
        // 5, even though RaycastAll lists the decoy first.
        var anchor = Anchor(new Vector3(0, 2, 0), data);
        Host.Frame();
        Click();
        return (context, anchor);
    }

    [Fact]
    public void CompletingEveryCompletableTurnsHeaderAndChapterGreen()
    {
        var context = StartMainScene();
        Host.Click(Get<CampaignTable>(context.CampaignsView, "_campaignTable").gameObject);
        // The Atlantique campaign: chapters 1 and 2 are board scenes 4 and 5.
        Host.Click(Get<Transform>(context.CampaignsView, "_buttonListRoot").GetChild(2).gameObject);
        var pins = Get<Transform>(context.BoardsView, "_boardPinRoot");
        var a = Make<ClickableObjectEvent>();
        var b = Make<ClickableObjectEvent>();
        // Board scene 4 is tracked with both clickables as its completables. The header and the
        // chapter-1 pin turn green only once every completable is complete.
        Make<BoardProgressionController>("_completables", new Completable[] { a, b }, "_sceneIndex", 4);
        var header = Get<Text>(context.HeaderView, "_boardNameText");
        var pin1 = pins.GetChild(0).GetComponent<BoardPinButton>();

        // Clicking a twice still completes only one completable of two, so nothing is green yet.
        Host.Click(a.gameObject);
        Host.Click(a.gameObject);
        Assert.Equal(Color.white, header.color);
        Assert.NotEqual(Green, Get<Image>(pin1, "_backgroundColorImage").color);
        Host.Click(b.gameObject);
        Assert.Equal(Green, header.color);
        Assert.Equal(Green, Get<Text>(pin1, "_chapterNumberText").color);
        Assert.Equal(Green, Get<Image>(pin1, "_backgroundColorImage").color);

        // The auto controller for scene 5 needs no clicks: chapter 2's pin is expected green as
        // soon as the controller exists.
        Make<BoardProgressionAutoController>("_sceneIndex", 5);
        var pin2 = pins.GetChild(1).GetComponent<BoardPinButton>();
        Assert.Equal(Green, Get<Image>(pin2, "_backgroundColorImage").color);
        // Frames run one at a time until the AssetBundleService reports scene 2 loaded. Only then
        // is the select button checked.
        while (!context.AssetBundleService.IsSceneLoad(2))
            Host.Frame();
        Assert.False(pin2.SelectButton.interactable); // it waits for board5
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ReleasedOverACameraTargetShowsItsDescription()
    {
        // The Video type together with a sprite is what makes _photo enabled, _playButton shown
        // and _playImageButton hidden below.
        var data = Data("Video");
        data.image = new Sprite();
        var (context, anchor) = ShowTarget(data);
        var view = context.TechnicalBoardView;

        Assert.True(Active(view, "_cameraTargetDescriptionUI"));
        Assert.Equal("Canon", Text(view, "_title"));
        Assert.Equal("Un canon de 90.", Text(view, "_description"));
        Assert.True(Get<Image>(view, "_photo").enabled);
        Assert.True(Active(view, "_playButton"));
        Assert.False(Active(view, "_playImageButton"));
        Assert.True(Active(view, "_closeButton"));
        // The chosen anchor's billboard takes the completion colour as soon as its description
        // shows.
        Assert.Equal(Green, Get<SpriteRenderer>(anchor, "_billboardRenderer").color);

        // A target without data completes and leaves nothing shown.
        var empty = Anchor(new Vector3(0, 4, 0), null);
        Click(960, 852); // where (0, 4, 0) shows
        Assert.True(empty.Completed);
        Assert.False(Active(view, "_cameraTargetDescriptionUI"));

        // Clicking the default point again reselects the first anchor and reopens the description,
        // so the close button can be pressed.
        Click();
        // The scrollbar is moved off 1 first, so the check after closing proves that closing puts
        // it back to 1.
        Get<Scrollbar>(view, "_scrollbar").value = 0.2f;
        Press(view, "_closeButton");
        Assert.False(Active(view, "_cameraTargetDescriptionUI"));
        Assert.Equal(1, Get<Scrollbar>(view, "_scrollbar").value);
        Assert.Empty(Host.Errors);
    }

    private static (MainContext, OrbitalTargetCameraController, CameraTargetAnchor, CameraTargetAnchor) Orbital()
    {
        var context = StartMainScene();
        Camera.main.enabled = false; // the board camera takes over
        // All three anchors use type None. first is the camera's starting target, and the anchor
        // at z 20 is a decoy.
        var first = Anchor(Vector3.zero, Data("None"));
        Anchor(new Vector3(0, 0, 20), Data("None")); // beyond second on the click line, listed before it
        var second = Anchor(new Vector3(0, 0, 10), Data("None"));
        // With the anchor unrotated at (0, 0, 10), this focus sits at world (0, 5, 15).
        second.objectFocus.localPosition = new Vector3(0, 5, 5);
        var orbital = Make<OrbitalTargetCameraController>("_target", first);
        // The MainCamera tag plus a Camera component make this object the camera tagged
        // MainCamera, in place of the disabled one.
        orbital.tag = "MainCamera";
        orbital.gameObject.AddComponent<Camera>();
        Host.Frame();
        return (context, orbital, first, second);
    }

    [Fact]
    public void ClickOnAnotherAnchorMovesTheOrbitalCameraThere()
    {
        var (context, orbital, first, second) = Orbital();
        var view = context.TechnicalBoardView;
        Get<Transform>(first, "_targetAnchorOffset").localPosition = Vector3.up; // camera at (0, 1, -5)
        Host.Frame();
        // The targeted anchor's billboard is hidden. After the click on second, the two billboards
        // swap.
        Assert.False(Get<SpriteRenderer>(first, "_billboardRenderer").enabled);

        Click();
        Assert.True(Get<SpriteRenderer>(first, "_billboardRenderer").enabled);
        Assert.False(Get<SpriteRenderer>(second, "_billboardRenderer").enabled);
        Assert.True(second.Completed);
        // Selecting through the orbital camera opens the description without the close button,
        // unlike the click in ShowTarget.
        Assert.True(Active(view, "_cameraTargetDescriptionUI"));
        Assert.False(Active(view, "_closeButton"));
        // After 0.4 s the camera is partway along its move from z -5 to z 5. The range 2 to 4.9
        // excludes both ends.
        Host.Run(0.4f);
        Assert.InRange(orbital.transform.position.z, 2, 4.9f);
        // The move then ends at (0, 0, 5). Looking at (0, 5, 15), that is 5 up over 10 forward, a
        // pitch of atan(0.5) ≈ 26.6 degrees upward. Unity's eulerAngles reports looking up as a
        // negative x rotation, so the angle reads as 360 - 26.6 = 333.4.
        Host.Run(0.2f);
        // Keeping its offset from the offset points, from (0, 0, 5) it looks up at the focus
        // (0, 5, 15), and orbiting resumes there.
        Assert.Equal(360 - 26.6, orbital.transform.eulerAngles.x, 1);

        // Clicking the current anchor does nothing.
        Get<Scrollbar>(view, "_scrollbar").value = 0.2f;
        // This default click lands on second again. The unchanged 0.2 shows that nothing reset the
        // view.
        Click();
        Assert.Equal(0.2f, Get<Scrollbar>(view, "_scrollbar").value);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OrbitalReleaseMoreThan20PixelsFromThePressIsNoClick()
    {
        var (_, _, _, second) = Orbital();
        // A release 21 pixels away is one past the limit. At 20 it still counts as a click, so the
        // limit is inclusive.
        Click(dx: 21);
        Assert.False(second.Completed);
        Click(dx: 20);
        Assert.True(second.Completed);
    }

    [Fact]
    public void CamerasOrbitZoomTurnAndWalk()
    {
        var (_, orbital, anchor, _) = Orbital();
        var tps = Make<TPSCameraController>();
        var offset = Get<Transform>(anchor, "_targetAnchorOffset");
        offset.localPosition = Vector3.up;
        Host.MousePosition(960, 540);
        Host.Frame();
        // The camera sits 5 units behind the offset point (0, 1, 0), along -z.
        Assert.Equal(new Vector3(0, 1, -5), orbital.transform.position);

        // A drag that begins over UI turns nothing.
        Host.PointerOverUI = true;
        Host.MouseDown();
        Host.Frame();
        // The flag is cleared before the mouse moves, so only a press that began over UI blocks
        // the drag.
        Host.PointerOverUI = false;
        Host.Axis("Mouse X", 9);
        Host.Frame();
        Assert.Equal(Quaternion.identity, orbital.transform.rotation);
        Host.MouseUp();
        Host.Frame();

        Host.MouseDown();
        // Mouse X is still 9 from before, so this frame turns both controllers: the orbital camera
        // to yaw 90 and the TPS target to yaw 9. Pitch stops at 80 for both, despite Mouse Y -100.
        Host.Axis("Mouse Y", -100);
        Host.Frame();
        Assert.Equal(Quaternion.Euler(80, 90, 0), orbital.transform.rotation);
        Assert.Equal(Quaternion.Euler(80, 9, 0), Get<Transform>(tps, "_cameraTarget").rotation);
        Host.MouseUp();
        Host.Axis("Mouse X", 0);
        Host.Axis("Mouse Y", 0);
        // After 4 s of zooming, the distance to the offset point settles at 0.6 when scrolling in
        // and at 20 when scrolling out. These are the two ends the test expects.
        Host.Scroll(100);
        Host.Run(4);
        Assert.Equal(0.6f, Vector3.Distance(orbital.transform.position, offset.position), 2);
        Host.Scroll(-100);
        Host.Run(4);
        Assert.Equal(20, Vector3.Distance(orbital.transform.position, offset.position), 2);

        var fps = Make<FPSController>();
        Host.Set(fps, "_characterController", fps.gameObject.AddComponent<CharacterController>());
        // Both axes stay at 1 over two frames of 1, the second with LeftShift down. The end point
        // has x = z = 2.1213 = 3 / √2, so the diagonal walk covers 3 in total.
        Host.Axis("Horizontal", 1);
        Host.Axis("Vertical", 1);
        Host.Frame(1);
        Host.KeyDown(KeyCode.LeftShift);
        Host.Frame(1);
        Assert.Equal(2.1213, fps.transform.position.x, 3);
        Assert.Equal(2.1213, fps.transform.position.z, 3);
        Host.Axis("Horizontal", 0);
        Host.Axis("Vertical", 0);
        Host.Axis("Mouse X", 9);
        Host.Axis("Mouse Y", 100);
        // In a 0.01 frame, Mouse X 9 turns the body to yaw 90, and Mouse Y 100 puts the camera's
        // local pitch at 270, which is straight up in Unity's euler angles.
        Host.Frame(0.01f);
        Assert.Equal(90, fps.transform.eulerAngles.y, 3);
        Assert.Equal(270, Get<Transform>(fps, "_camera").localEulerAngles.x, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ClickableTooltipOpensTheCarouselAtTheFirstImage()
    {
        var context = StartMainScene();
        var data = Images(3);
        var tooltip = Make<ClickableTooltip>("_data", data);
        var view = context.ImageCarousselView;

        // The carousel opens at image 0, whose description is blank and whose source is empty.
        // That is why the header and the description button are expected hidden.
        Host.Click(tooltip.gameObject);
        Assert.True(view.IsOpen);
        Assert.Same(data.images[0].image, Get<Image>(view, "_image").sprite);
        Assert.False(Active(view, "_header"));
        Assert.False(Active(view, "_descriptionButton"));
        Assert.True(tooltip.Completed);
        Press(view, "_exitCarousselButton");
        Assert.False(view.IsOpen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CarouselButtonsFollowThePageAndPagingProtectsTheBackground()
    {
        var context = StartMainScene();
        var data = Images(3);
        var clickable = Make<ClickableObject>("_data", data);
        var view = context.ImageCarousselView;

        Host.Click(clickable.gameObject);
        // On the first page only the next button shows, on the middle page both show, and on the
        // last page only the previous button shows.
        Assert.False(Active(view, "_lastImage"));
        Assert.True(Active(view, "_nextImage"));

        Press(view, "_nextImage");
        Assert.True(Active(view, "_lastImage"));
        Assert.True(Active(view, "_nextImage"));
        Assert.True(Active(view, "_header"));
        Press(view, "_descriptionButton");
        // On image 1 the description button opens that image's sourceLink, exactly once.
        Assert.Equal("http://src/1", Assert.Single(Host.OpenedUrls));

        Press(view, "_nextImage");
        Assert.True(Active(view, "_lastImage"));
        Assert.False(Active(view, "_nextImage"));
        // Right after paging, a press on the background leaves the carousel open. After 0.6 s
        // without paging, the same press closes it.
        Press(view, "_backgroundCarousselButton");
        Assert.True(view.IsOpen);
        Press(view, "_lastImage");
        Assert.Same(data.images[1].image, Get<Image>(view, "_image").sprite);
        Host.Run(0.6f);
        Press(view, "_backgroundCarousselButton");
        Assert.False(view.IsOpen);
    }

    [Fact]
    public void TechnicalViewShowsOnlyTheButtonOfTheExtraType()
    {
        var (context, anchor) = ShowTarget(Data("None"));
        var view = context.TechnicalBoardView;
        Assert.False(Active(view, "_playButton"));
        Assert.False(Active(view, "_playImageButton"));

        // Giving the same anchor new data and clicking it again re-reads the type. Images shows
        // only the image button.
        anchor.data = Data("Images", Images(2));
        Click();
        Assert.False(Active(view, "_playButton"));
        Assert.True(Active(view, "_playImageButton"));
        Press(view, "_playImageButton");
        Assert.True(context.ImageCarousselView.IsOpen);
    }

    [Fact]
    public void VideoButtonOpensThePlayer()
    {
        var video = ScriptableObject.CreateInstance<VideoPlayerData>();
        (video.videoURL, video.description) = ("canon.mp4", "Le tir");
        var (context, _) = ShowTarget(Data("Video", video));
        var tech = context.TechnicalBoardView;
        var view = context.VideoPlayerView;

        // The play button is there only because the type is Video. Pressing it hands videoURL,
        // under the streaming-assets Videos folder, and the description to the player view.
        Press(tech, "_playButton");
        Assert.True(view.IsOpen);
        Assert.Equal(Application.streamingAssetsPath + "/Videos/canon.mp4", Get<VideoPlayer>(view, "_videoPlayer").url);
        Assert.Equal("Le tir", Text(view, "_description"));
        Press(view, "_exitVideoButton");
        Assert.False(view.IsOpen);
        // The player is reopened so the background button can be checked as a second way to close
        // it.
        Press(tech, "_playButton");
        Press(view, "_backgroundVideoButton");
        Assert.False(view.IsOpen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void InfoPinShowsItsLabelOnHoverAndItsDescriptionOnClick()
    {
        var context = StartMainScene();
        var data = ScriptableObject.CreateInstance<BoardPinInfoData>();
        (data.pinTitle, data.pinDescription, data.pinIllust) = ("Passerelle", "Le poste de veille.", new Sprite());
        var desc = context.InfoPinDescriptionView;
        var pin = Make<BoardPinInfo>("_data", data, "_pinDescView", desc);
        // The title is set as soon as the pin is made, before any hover.
        Assert.Equal("Passerelle", Text(pin, "_pinTitle"));

        // Hover is driven by calling OnMouseEnter and OnMouseExit by name through SendMessage.
        pin.SendMessage("OnMouseEnter");
        Assert.True(Active(pin, "_pinInfo"));
        pin.SendMessage("OnMouseExit");
        Assert.False(Active(pin, "_pinInfo"));

        Host.Click(pin.gameObject);
        Assert.True(desc.IsOpen);
        Assert.Equal("Passerelle", Text(desc, "_title"));
        Assert.Equal("Le poste de veille.", Text(desc, "_content"));
        Assert.Same(data.pinIllust, Get<Image>(desc, "_illust").sprite);
        // While the description is open, hovering no longer shows the label.
        pin.SendMessage("OnMouseEnter");
        Assert.False(Active(pin, "_pinInfo"));
        Press(desc, "_closeButton");
        Assert.False(desc.IsOpen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ClickableEventActsOnEveryClickAndCompletesOnce()
    {
        Host.Reset();
        var clickable = Make<ClickableObjectEvent>();
        int actions = 0, completions = 0;
        Get<UnityEngine.Events.UnityEvent>(clickable, "_action").AddListener(() => actions++);
        clickable.OnCompleted = () => completions++;

        Host.Click(clickable.gameObject);
        // Each click fires _action, but OnCompleted runs only on the first click, which also gives
        // the billboard the completion colour.
        Host.Click(clickable.gameObject);
        Assert.Equal(2, actions);
        Assert.Equal(1, completions);
        Assert.Equal(Green, Get<SpriteRenderer>(clickable, "_billboardRenderer").color);
    }

    [Fact]
    public void PopupFadesInHoldsFadesOutAndANewOneCutsIt()
    {
        var context = StartMainScene();
        var board = Make<BoardSceneController>();
        Host.Frame();
        var label = Get<Text>(context.LabelPopupView, "_label");

        // The checks below show a 0.2 s fade-in, a 1 s hold and a 0.2 s fade-out. So alpha is
        // about 0.5 at 0.1 s, 1 at 1.1 s, and 0 at 1.4 s.
        board.LabelPopupController.DisplayPopup("Pont principal", 1, 0.2f);
        Assert.Equal("Pont principal", label.text);
        Host.Run(0.1f);
        Assert.Equal(0.5f, label.color.a, 1);
        Host.Run(1);
        Assert.Equal(1, label.color.a, 2);
        Host.Run(0.3f);
        Assert.Equal(0, label.color.a, 2);

        board.LabelPopupController.DisplayPopup("Cale", 1, 0.2f);
        // At 1.3 s the second popup is halfway through its fade-out, which runs from 1.2 to 1.4,
        // so alpha is about 0.5.
        Host.Run(1.3f);
        float alpha = label.color.a;
        Assert.Equal(0.5f, alpha, 1);
        // The new popup fades in from the alpha it cut.
        board.LabelPopupController.DisplayPopup("Soute", 1, 0.2f);
        // Halfway through its 0.2 s fade-in, the new popup has closed half the gap from the cut
        // alpha to 1. From 0.5, that gives 0.75.
        Host.Run(0.1f);
        Assert.Equal("Soute", label.text);
        Assert.Equal(alpha + (1 - alpha) / 2, label.color.a, 2);
        Assert.Empty(Host.Errors);
    }
}
