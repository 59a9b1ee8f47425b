/*
 * Drives the board-selection step of a campaign. Initialize takes the controllers and services
 * from the context and must run before anything else, because ResetView already uses the header
 * controller. LoadCampaignBoards builds one clickable pin per board of the chosen campaign, plays
 * the camera transition and puts the campaign name in the header. UnloadCampaignBoards plays the
 * reverse transition and clears the pins. Showing or hiding the view also toggles the board map
 * info object.
 */
using DG.Tweening;
using UnityEngine;

namespace Ralletro 
{
    public class BoardsView : View
    {
        [SerializeField] private GameObject _boardPrefab;
        [SerializeField] private Transform _boardPinRoot;
        [SerializeField] private GameObject _boardMapInfo;
        [SerializeField] private Animator _cabinCameraAnimator; 

        private ApplicationController _appController;
        private HeaderController _headerController;
        private SoundService _soundService;
        private AssetBundleService _assetBundleServices;
        
        public void Initialize(MainContext context)
        {
            _appController = context.ApplicationController;
            _headerController = context.HeaderController;
            _soundService = context.SoundService;
            _assetBundleServices = context.AssetBundleService;
            ResetView();
        }
        
        public void Shutdown()
        {
        }
        
        /// <summary>
        /// Clear is called on the pin root before the new pins are instantiated under it. Each pin
        /// gets a 1-based number, so the first board shows as 1.
        /// </summary>
        public void LoadCampaignBoards(CampaignData data)
        {
            _boardPinRoot.Clear();
            for (int i = 0; i < data.boards.Length; i++)
            {
                // boardData is declared inside the loop body, so each click listener captures its
                // own board rather than the last one.
                var boardData = data.boards[i];
                var boardPin = Instantiate(_boardPrefab, _boardPinRoot).GetComponent<BoardPinButton>();
                boardPin.Init(i + 1, boardData.sceneIndex, boardData.name, boardData.date, _appController, _assetBundleServices);
                boardPin.SelectButton.onClick.AddListener(() =>
                {
                    _appController.SelectBoard(boardData);
                    _soundService.PlayOtherPaperSound();
                });
            }

            // The camera trigger and header text are set only after every pin has been created.
            _cabinCameraAnimator.SetTrigger("CampaignToMissionSelection");
            _headerController.SetHeaderCampaignText(data.name);
        }

        public void UnloadCampaignBoards()
        {
            _cabinCameraAnimator.SetTrigger("BackToCampaign");
            _boardPinRoot.Clear();
        }

        public void ReturnToBoard()
        {
            _cabinCameraAnimator.SetTrigger("ReturnToBoard");
        }
        
        /// <summary>
        /// Hides the view (which also hides the map info) and clears the header.
        /// </summary>
        public override void ResetView()
        {
            HideView();
            _headerController.Clear();
        }

        /// <summary>
        /// The map info object follows the view's visibility.
        /// </summary>
        public override void ShowView()
        {
            base.ShowView();
            _boardMapInfo.SetActive(true);
        }

        public override void HideView()
        {
            base.HideView();
            _boardMapInfo.SetActive(false);
        }
    }
}
