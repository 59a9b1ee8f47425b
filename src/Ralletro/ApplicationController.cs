/*
 * Drives the application through four modes: Init, CampaignSelection, BoardSelection and InBoard.
 * Every change goes through SwitchMode, which passes the mode to the board, campaign and header
 * controllers so they can show or hide their views. MainContext calls Run every frame once setup
 * is done, and Run handles idle timeouts. After 600 s with no key press, any mode other than Init
 * returns to the main scene in Init. After 90 s in Init, boat 1 is auto-selected once. Initialize
 * must run before Run or any Select method.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ralletro
{
    public class ApplicationController : MonoBehaviour
    {
        private CampaignController _campaignController;
        private BoardController _boardController;
        private ImageCarousselController _carousselController;
        private VideoPlayerController _videoPlayerController;
        private HeaderController _headerController;
        private LoadingController _loadingController;
        private SoundService _soundService;
        private SceneService _sceneService;
        private AssetBundleService _bundleService;

        /// <summary>
        /// Boards entered during this session, with no duplicates. Entries are added when a board
        /// is entered and are never removed; IsBoardCompleted reads this list.
        /// </summary>
        private readonly List<BoardSceneData> _completedBoard = new List<BoardSceneData>();

        /// <summary>
        /// Idle timeout in seconds. _afkTimer holds the absolute Time.time at which it expires.
        /// </summary>
        private readonly float _afkDelay = 600f;
        private float _afkTimer;
        
        /// <summary>
        /// Seconds without a mode change or key press before the one-time auto-select in Init.
        /// _autoSelectHelper makes sure it fires only once.
        /// </summary>
        private readonly float _autoselectDelay = 90f;
        private float _autoSelectTimer;
        private bool _autoSelectHelper = true;
        /// <summary>
        /// Invoked with a scene index by BoardProgressionController and
        /// BoardProgressionAutoController when a board counts as completed.
        /// </summary>
        public Action<int> onBoardCompleted;

        public enum ApplicationMode
        {
            Init,
            CampaignSelection,
            BoardSelection,
            InBoard
        }
        public ApplicationMode CurrentMode { get; private set; }

        public void Initialize(MainContext context)
        {
            var settings = context.SettingsService.GetSettings();
            _soundService = context.SoundService;
            _sceneService = context.SceneService;
            _bundleService = context.AssetBundleService;
            _campaignController = context.CampaignController;
            _boardController = context.BoardController;
            _loadingController = context.LoadingController;
            _carousselController = context.ImageCarousselController;
            _videoPlayerController = context.VideoPlayerController;
            _headerController = context.HeaderController;
            
            

            //----
            // Control application properties
            //----

            // This is for the target framerate of the application
            var installationFramerate = settings.applicationTargetFrameRate;
            Debug.Log("[ApplicationController] Targeting " + (installationFramerate > 0 ? "custom framerate: " + installationFramerate : "default framerate"));
            // A setting of zero or less falls back to 60 fps. For example, 0 gives 60 and 30 gives
            // 30.
            Application.targetFrameRate = installationFramerate > 0 ? installationFramerate : 60;

            CurrentMode = ApplicationMode.Init;
            // Both timers are absolute deadlines measured from the time of initialization.
            _afkTimer = Time.time + _afkDelay;
            _autoSelectTimer = Time.time + _autoselectDelay;
            
            
            // Completes the load started in SelectBoard. Once the bundle service reports the
            // requested scene ready, the loading screen closes and the scene changes.
            _bundleService.onSceneReady += sceneName =>
            {
                _loadingController.CloseLoadingScreen();
                _sceneService.ChangeScene(sceneName, null);
            };
        }

        public void Run()
        {
            if (Time.time > _afkTimer)
            {
                // In Init only the deadline restarts; there is no board to leave.
                if (CurrentMode != ApplicationMode.Init)
                {
                    ResetBoard();
                }

                _afkTimer = Time.time + _afkDelay;
            }

            // A key press restarts both the idle and the auto-select countdowns.
            if (Input.anyKeyDown)
            {
                _afkTimer = Time.time + _afkDelay;
                _autoSelectTimer = Time.time + _autoselectDelay;
            }

            // One-shot auto-select. It fires only while still in Init, and only the first time its
            // deadline passes.
            if (Time.time > _autoSelectTimer && CurrentMode == ApplicationMode.Init && _autoSelectHelper) //auto select for the first time
            {
                SelectBoat(1);
                _autoSelectHelper = false;
            }
        }

        public void Shutdown()
        {
        }

        /// <summary>
        /// A boatId of -1 returns to Init and unloads campaigns. Any other value, including the 1
        /// passed from Run, enters CampaignSelection. Campaign loading and the footstep sound
        /// happen only if the mode actually changed.
        /// </summary>
        public void SelectBoat(int boatId = -1)
        {
            if (boatId != -1)
            {
                bool switchedMode = SwitchMode(ApplicationMode.CampaignSelection);
                if (switchedMode)
                {
                    _campaignController.LoadCampaigns();
                    print("select boat switch");
                    _soundService.PlayFootstepSequence();
                }
                else
                {
                    Debug.LogWarning("[ApplicationController] Incorrect mode switch requested");
                }
            }
            else
            {
                bool switchedMode = SwitchMode(ApplicationMode.Init);
                if (switchedMode)
                {
                    _campaignController.UnloadCampaigns();
                }
                else
                {
                    Debug.LogWarning("[ApplicationController] Incorrect mode switch requested");
                }
            }
        }

        /// <summary>
        /// A null argument steps back to CampaignSelection and unloads the board list. A non-null
        /// campaign enters BoardSelection and loads its boards.
        /// </summary>
        public void SelectCampaign(CampaignData data = null)
        {
            if (data != null)
            {
                bool switchedMode = SwitchMode(ApplicationMode.BoardSelection);
                if (switchedMode)
                {
                    _boardController.LoadBoardView(data);
                }
            }
            else
            {
                bool switchedMode = SwitchMode(ApplicationMode.CampaignSelection);
                if (switchedMode)
                {
                    _boardController.UnloadBoardView();
                }
            }
        }

        public void SelectBoard(BoardSceneData data = null)
        {
            // Requests are dropped while a scene unload is still in progress, which prevents
            // overlapping scene changes.
            if (!_sceneService.UnloadFinished)
                return;
            
            if (data != null)
            {
                bool switchedMode = SwitchMode(ApplicationMode.InBoard);
                if (switchedMode)
                {
                    // The board is recorded at entry, so IsBoardCompleted reports it as soon as
                    // the scene is requested.
                    if (!_completedBoard.Contains(data))
                        _completedBoard.Add(data);
                    
                    _loadingController.OpenLoadingScreen(_bundleService.LoadingLabel());
                    // The actual scene change happens later, in the onSceneReady handler
                    // registered in Initialize.
                    _bundleService.RequestSceneAsset(data.sceneIndex, data.scene);
                    _headerController.SetHeaderBoardTextColor(Color.white);
                    _headerController.SetHeaderBoardText(data.name);
                }
                else
                {
                    Debug.LogWarning("[ApplicationController] Incorrect mode switch requested");
                }
            }
            else
            {
                // With a null argument, the main scene is loaded back first. The mode switches to
                // BoardSelection only in the completion callback, so views change after the scene
                // is in place.
                _sceneService.ChangeScene(SceneService.MainScene, () =>
                    {
                        bool switchedMode = SwitchMode(ApplicationMode.BoardSelection);
                        if (!switchedMode)
                        {
                            Debug.LogWarning("[ApplicationController] Incorrect mode switch requested");
                        }

                        _boardController.ReturnToBoard();
                        
                    });
            }
        }

        public void ResetBoard()
        {
            // Used by the idle timeout. Switching to Init after reloading the main scene makes the
            // board, campaign and header controllers reset their views through SwitchMode.
            _sceneService.ChangeScene(SceneService.MainScene, () =>
            {
                bool switchedMode = SwitchMode(ApplicationMode.Init);
                if (!switchedMode)
                {
                    Debug.LogWarning("[ApplicationController] Incorrect mode switch requested");
                }
            });
        }
        
        public void GoBack()
        {
            // Steps back one mode. In Init no mode changes, but the carousel and video player are
            // still closed.
            switch (CurrentMode)
            {
                case ApplicationMode.CampaignSelection:
                    SelectBoat(-1);
                    break;
                case ApplicationMode.BoardSelection:
                    SelectCampaign();
                    break;
                case ApplicationMode.InBoard:
                    SelectBoard();
                    break;
            }

            print("go back");
            _carousselController.CloseCaroussel();
            _videoPlayerController.CloseVideoPlayer();
        }
        
        /// <summary>
        /// Change the current Mode
        /// </summary>
        /// <param name="newMode"></param>
        /// <returns></returns>
        private bool SwitchMode(ApplicationMode newMode)
        {
            // Returns true only when the mode differs. The broadcast and the timer reset below
            // still run when it does not, so requesting the current mode again refreshes the
            // views.
            var switchedMode = false;
            if (newMode != CurrentMode)
            {
                Debug.Log($"[ApplicationController] SwitchMode: {newMode}");
                CurrentMode = newMode;
                switchedMode = true;
            }
            
            //---
            // Things to do on Changing Mode
            //---
            _boardController.OnChangeMode(newMode);
            _campaignController.OnChangeMode(newMode);
            _headerController.OnChangeMode(newMode);

            // Any switch request, even one that changes nothing, postpones the auto-select.
            _autoSelectTimer = Time.time + _autoselectDelay;
            
            return switchedMode;
        }

        /// <summary>
        /// Return if a board has been completed
        /// </summary>
        public bool IsBoardCompleted(BoardSceneData boardSceneData)
        {
            // Linear scan over the boards entered this session.
            return _completedBoard.Contains(boardSceneData);
        }
    }
}
