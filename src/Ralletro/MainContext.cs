/*
 * Acts as the composition root. It holds inspector references to every service, controller and
 * view, exposes them as read-only properties, and initializes them in a fixed order. The scene,
 * sound and bundle services start first; everything else waits until SettingsService signals it is
 * ready, because ApplicationController reads settings in Initialize. Until then _initialized stays
 * false, so Update does not call Run. Board scenes find this component on the "ApplicationContext"
 * object to reach the shared controllers.
 */
using UnityEngine;

namespace Ralletro
{
    public class MainContext : MonoBehaviour
    {
        // Logic
        [SerializeField] private SettingsService     _settingsService;
        [SerializeField] private SoundService        _soundService;
        [SerializeField] private SceneService        _sceneService;
        [SerializeField] private AssetBundleService  _assetBundleService;
        [SerializeField] private ApplicationController _applicationController;
        [SerializeField] private CampaignController  _campaignController;
        [SerializeField] private BoardController     _boardController;
        
        // Controller
        [SerializeField] private ImageCarousselController _imageCarousselController;
        [SerializeField] private VideoPlayerController _videoPlayerController;
        [SerializeField] private HeaderController    _headerController;
        [SerializeField] private LabelPopupController _labelPopupController;
        [SerializeField] private LoadingController   _loadingController;
        
        // Views
        [SerializeField] private CampaignsView _campaignsView;
        [SerializeField] private BoardsView    _boardsView;
        [SerializeField] private TechnicalBoardView    _technicalBoardView;
        [SerializeField] private InfoPinDescriptionView _infoPinDescriptionView;
        [SerializeField] private ImageCarousselView _imageCarousselView;
        [SerializeField] private VideoPlayerView _videoPlayerView;
        [SerializeField] private HeaderView    _headerView;
        [SerializeField] private LabelPopupView _labelPopupView;
        [SerializeField] private LoadingView   _loadingView;
        
        /// <summary>
        /// Get the SettingsService instance
        /// </summary>
        public SettingsService SettingsService         => _settingsService;
        public SoundService SoundService               => _soundService;
        public SceneService SceneService               => _sceneService;
        public AssetBundleService AssetBundleService   => _assetBundleService;
        public ApplicationController ApplicationController => _applicationController;
        public CampaignController CampaignController   => _campaignController;
        public BoardController BoardController         => _boardController;
        public InfoPinDescriptionView InfoPinDescriptionView => _infoPinDescriptionView;
        public ImageCarousselController ImageCarousselController => _imageCarousselController;
        public VideoPlayerController VideoPlayerController       => _videoPlayerController;
        public HeaderController HeaderController       => _headerController;
        public LabelPopupController LabelPopupController => _labelPopupController;
        public LoadingController LoadingController     => _loadingController;
        public CampaignsView CampaignsView             => _campaignsView;
        public BoardsView BoardsView                   => _boardsView;
        public TechnicalBoardView TechnicalBoardView   => _technicalBoardView;
        public ImageCarousselView ImageCarousselView   => _imageCarousselView;
        public VideoPlayerView VideoPlayerView         => _videoPlayerView;
        public HeaderView HeaderView                   => _headerView;
        public LabelPopupView LabelPopupView           => _labelPopupView;
        public LoadingView LoadingView                 => _loadingView;
        
        // locals
        private bool _initialized;

        private void Start()
        {
            Debug.Log("[MainContext] Start");
            // Guards against running initialization twice.
            if (_initialized)
                return;

            _sceneService.Initialize();
            _soundService.Initialize();
            _assetBundleService.Initialize();
            // The rest of setup happens in this callback, so its timing depends on when
            // SettingsService calls it.
            _settingsService.Initialize(() =>
            {
                // ApplicationController goes first and subscribes to onSceneReady. The views are
                // initialized after all controllers.
                _applicationController.Initialize(this);
                _campaignController.Initialize(this);
                _boardController.Initialize(this);
                _infoPinDescriptionView.Initialize(this);

                _imageCarousselController.Initialize(this);
                _videoPlayerController.Initialize(this);
                _headerController.Initialize(this);
                _labelPopupController.Initialize(this);
                _loadingController.Initialize(this);
                
                _campaignsView.Initialize(this);
                _boardsView.Initialize(this);
                _technicalBoardView.Initialize(this);
                _imageCarousselView.Initialize(this);
                _videoPlayerView.Initialize(this);
                _headerView.Initialize(this);
                _labelPopupView.Initialize(this);
                _loadingView.Initialize(this);
                

                // Set last, so Run is not called until every component in this callback has been
                // initialized.
                _initialized = true;
            });
        }

        private void Update()
        {
            // The application's per-frame logic runs only through here.
            if (_initialized)
                _applicationController.Run();
        }

        private void Stop()
        {
            Debug.Log("[MainContext] Stop");
            if (_initialized)
            {
                //views
                _technicalBoardView.Shutdown();
                _boardsView.Shutdown();
                _campaignsView.Shutdown();
                
                _boardController.Shutdown();
                _campaignController.Shutdown();
                _applicationController.Shutdown();

                _settingsService.Shutdown();
            }
        }

        private void OnApplicationQuit()
        {
            // Stop is called only when the application quits.
            Stop();
        }
    }
}
