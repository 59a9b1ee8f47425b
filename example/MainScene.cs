/*
 * Assembles the main scene without a scene file. Host.Build creates the inactive
 * ApplicationContext object and fills its unset serialized fields. Build then adds the camera, the
 * eye pin and an inactive prefab holder, and writes private serialized fields of the context's
 * services and views by name through Host.Set, reading others through Host.Get. Campaign and board
 * data come from the small ScriptableObject factories below. The context object is switched active
 * only as the last step, once every field is set.
 */
using Ralletro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the main scene as the Unity scene file would: the ApplicationContext with every service,
/// controller and view, and what the scene sets by hand (campaign data, prefabs, shared objects,
/// bundle settings, inspector wiring).
/// </summary>
public static class MainScene
{
    /// <summary>Bundles in the order they download; the files lie in StreamingAssets.</summary>
    public static readonly string[] BundleLoadingOrder =
        { "common", "common_texture", "board1", "common_mat", "board2", "historypic", "board3", "board4", "board5" };
    /// <summary>
    /// Bundles the code treats as required, a subset of BundleLoadingOrder; the wiring below hands
    /// it over as a new List, so the field never shares this array.
    /// </summary>
    public static readonly string[] BundleRequired = { "common", "common_texture", "common_mat" };

    public static MainContext Build()
    {
        var context = Host.Build<MainContext>("ApplicationContext");

        // Objects of the scene outside the context.
        var menuScene = new GameObject("MenuScene");
        // The tag is what lets Camera.main find this camera, since it returns the first active,
        // enabled camera tagged MainCamera.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.SetParent(menuScene.transform, false);
        camera.transform.position = new Vector3(0, 2, -6);
        // One Animator, on a child of the main camera, is handed to both the campaigns view and
        // the boards view, so both drive the same animation state.
        var cabinCamera = new GameObject("CabinCamera").AddComponent<Animator>();
        cabinCamera.transform.SetParent(camera.transform, false);
        var eyePin = new GameObject("EyePin");
        eyePin.transform.SetParent(menuScene.transform, false);
        // Prefab assets live outside the scene: an inactive holder keeps them out of play.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        var sceneService = context.SceneService;
        // Host.Set reaches only serialized fields and throws MissingFieldException when the name
        // is absent, so a renamed field makes this build throw here.
        Host.Set(sceneService, "_menuScene", menuScene);
        Host.Get<GameObject>(sceneService, "_menuEventSystem").AddComponent<EventSystem>();
        Host.Get<Image>(sceneService, "_transitionPanel").color = new Color(0, 0, 0, 0);

        var sound = context.SoundService;
        // Each clip is named after its field without the leading underscore, e.g. _paperSound2
        // gives paperSound2.
        foreach (var clip in new[] { "_paperSound", "_paperSound2", "_footstepSequence", "_backButtonSound", "_settingButtonSound", "_fullscreenButtonSound" })
            Host.Set(sound, clip, new AudioClip { name = clip.TrimStart('_') });

        var bundles = context.AssetBundleService;
        Host.Set(bundles, "_bundleExtension", "DATA");
        Host.Set(bundles, "_bundleLoadingOrder", BundleLoadingOrder);
        Host.Set(bundles, "_bundleRequired", new System.Collections.Generic.List<string>(BundleRequired));

        var campaigns = context.CampaignsView;
        campaigns._campaigns = Campaigns();
        Host.Set(campaigns, "_cabinCameraAnimator", cabinCamera);
        Host.Set(campaigns, "_eyePin", eyePin);
        var table = Host.Get<CampaignTable>(campaigns, "_campaignTable");
        table.transform.SetParent(menuScene.transform, false);
        Host.Set(table, "_boatId", 1);
        // Template button with a Text child, kept inactive under the list root; it stays there as
        // a child itself, which the visit in Program relies on when it picks children by index.
        var template = new GameObject("CampaignButton").AddComponent<Button>();
        new GameObject("Label").AddComponent<Text>().transform.SetParent(template.transform, false);
        template.transform.SetParent(Host.Get<Transform>(campaigns, "_buttonListRoot"), false);
        template.gameObject.SetActive(false);
        Host.Set(campaigns, "_templateButton", template);
        var pin = Host.Build<PinView>("CampaignPin");
        pin.transform.SetParent(prefabs.transform, false);
        // Its own active flag is turned on while the inactive Prefabs holder keeps it out of play;
        // Host.Instantiate copies that flag to the clone, so copies made from it come out active.
        pin.gameObject.SetActive(true);
        Host.Set(campaigns, "_pinPrefab", pin);

        var boards = context.BoardsView;
        Host.Set(boards, "_cabinCameraAnimator", cabinCamera);
        var boardPin = Host.Build<BoardPinButton>("BoardPin");
        boardPin.transform.SetParent(prefabs.transform, false);
        boardPin.gameObject.SetActive(true);
        // Unlike the pin prefab above, the boards view takes the GameObject, not the component.
        Host.Set(boards, "_boardPrefab", boardPin.gameObject);

        var header = context.HeaderView;
        Host.Set(header, "_MenuScene", menuScene);
        Host.Set(header, "_eyePinMainMenu", eyePin);
        Host.Get<GameObject>(header, "_creditsPanel").SetActive(false);
        // Inspector wiring of the fullscreen button.
        Host.Get<Button>(header, "_fullscreenButton").onClick.AddListener(campaigns.ChangeScreenMode);

        context.gameObject.SetActive(true);
        return context;
    }

    private static CampaignData[] Campaigns()
    {
        // Board scene names Board1 to Board5 go with sceneIndex 1 to 5; two boards have an empty
        // date string.
        var mediterranee = Campaign("Campagne de Méditerranée", new Vector3(-2, 0, 1),
            Board("Départ de Toulon", "12 mars 1943", "Board1", 1),
            Board("Escale à Alger", "", "Board2", 2),
            Board("Retour au port", "3 avril 1943", "Board3", 3));
        var atlantique = Campaign("Campagne de l'Atlantique", new Vector3(3, 0, -1),
            Board("Traversée", "", "Board4", 4),
            Board("Arrivée à Brest", "20 juin 1944", "Board5", 5));
        return new[] { mediterranee, atlantique };
    }

    private static CampaignData Campaign(string name, Vector3 pinPosition, params BoardSceneData[] boards)
    {
        var data = ScriptableObject.CreateInstance<CampaignData>();
        data.name = name;
        data.description = "";
        data.pinPosition = pinPosition;
        data.boards = boards;
        return data;
    }

    private static BoardSceneData Board(string name, string date, string scene, int sceneIndex)
    {
        var data = ScriptableObject.CreateInstance<BoardSceneData>();
        data.name = name;
        data.date = date;
        data.scene = scene;
        data.sceneIndex = sceneIndex;
        return data;
    }
}
