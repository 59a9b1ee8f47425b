/*
 * Runs the top header bar and the intro, credits and info panels. Initialize wires every button to
 * a sound, and some to panel toggles, app exit, or going back through the application controller.
 * It opens the introduction panel and writes the app version. Skipping the intro shows the
 * credits, and skipping the credits shows the info panel. The label, campaign name and board name
 * are driven by DisplayApplicationName and the Set methods. ResetView returns everything to the
 * default label with empty names, white board text and no back button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Ralletro
{
    public class HeaderView : View
    {
        /// <summary>
        /// Chooses which title the main label shows, and which name fields DisplayApplicationName
        /// clears.
        /// </summary>
        public enum HeaderInfoLabel 
        {
            Default, CampaignSelection, BoardSelection, None
        }
        
        [SerializeField] private Text _applicationNameLabel;
        [SerializeField] private Text _campaignNameText;
        [SerializeField] private Text _boardNameText;
        [SerializeField] private Text _nameSeparatorText;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _infoButton;
        [SerializeField] private Button _creditsButton;
        [SerializeField] private Button _settingButton;
        [SerializeField] private Button _fullscreenButton;
        [SerializeField] private Button _exitAppButton;
        [SerializeField] private GameObject _infoPanel;
        [SerializeField] private GameObject _creditsPanel;
        [SerializeField] private GameObject _eyePinMainMenu;
        [SerializeField] private GameObject _MenuScene;

        [SerializeField, Header("Introduction")] private Button _skipIntroButton;
        [SerializeField] private Button _skipCreditsButton;
        [SerializeField] private GameObject _introductionPanel;
        [SerializeField] private Text _appVersionText;
        
       
        private const string VoyagerRalletroText = "Voyager avec la Ralletro";
        private const string SelectionCampaignText = "Selection de la Campagne";
        private const string SelectionBoardText = "Selection du Scénario";

        private SoundService _soundService;

        public void Initialize(MainContext context)
        {
            _soundService = context.SoundService;

            // Before going back, the main-menu eye pin is turned on again, but only if it exists,
            // is inactive and the menu scene is active.
            _backButton.onClick.AddListener(()=>
           {
               if (_eyePinMainMenu != null && _eyePinMainMenu.activeSelf == false && _MenuScene.activeSelf)
               {
                   _eyePinMainMenu.SetActive(true);
               }
               context.ApplicationController.GoBack();
           });
            
            _skipIntroButton.onClick.AddListener(() =>
            {
                _introductionPanel.SetActive(false);
                EnableCreditsPanel(true);
            });
            _skipCreditsButton.onClick.AddListener(() =>
            {
                _creditsPanel.SetActive(false);
                EnableInfoPanel(true);
            });
            
            // This second listener on the back button runs after the one above, so the sound plays
            // after GoBack has been called.
            _backButton.onClick.AddListener(() =>
            {
                _soundService.PlayBackButtonSound(); 
            });
            _infoButton.onClick.AddListener(() =>
            {
                _soundService.PlaySettingButtonSound();
                // Toggles the panel. It opens when it is not active in the hierarchy and closes
                // when it is.
                EnableInfoPanel(!_infoPanel.activeInHierarchy);
            });
            _creditsButton.onClick.AddListener(() =>
            {
                _soundService.PlaySettingButtonSound();
                EnableCreditsPanel(!_creditsPanel.activeInHierarchy);
            });
            
            // The exit button is forced visible whatever its scene state.
            _exitAppButton.gameObject.SetActive(true);
            _exitAppButton.onClick.AddListener(() =>
            {
                _soundService.PlaySettingButtonSound();
                Application.Quit();
            });

            _settingButton.onClick.AddListener(() =>
            {
                _soundService.PlaySettingButtonSound();
            });
            _fullscreenButton.onClick.AddListener(() =>
            {
                _soundService.PlayFullscreenButtonSound();
            });
            
            // The info panel starts closed and the introduction starts open.
            _infoPanel.SetActive(false);
            
            _introductionPanel.SetActive(true);
            // Shows the version with a leading v, for example v1.2 when Application.version is
            // 1.2.
            _appVersionText.text = "v" + Application.version;
            
            ResetView();
        }
        
        public void SetCampaignName(string text = "")
        {
            _campaignNameText.text = text;
        }
        public void SetBoardName(string text = "")
        {
            _boardNameText.text = text;
            // The separator appears only when there is a board name to separate from the campaign
            // name.
            _nameSeparatorText.enabled = text != "";
        }

        public void SetBoardTextColor(Color color)
        {
            _boardNameText.color = color;
        }

        public void EnableBackButton(bool enabled)
        {
            _backButton.gameObject.SetActive(enabled);
        }

        public void EnableInfoPanel(bool enabled)
        {
            _infoPanel.SetActive(enabled);
        }
        
        public void EnableCreditsPanel(bool enabled)
        {
            _creditsPanel.SetActive(enabled);
        }
        
        /// <summary>
        /// Each label case clears only the names that do not belong to it. Default clears both,
        /// CampaignSelection clears the campaign name, BoardSelection clears the board name, and
        /// None blanks the title only.
        /// </summary>
        public void DisplayApplicationName(HeaderInfoLabel infoLabel)
        {
            switch (infoLabel)
            {
                case HeaderInfoLabel.Default:
                    _applicationNameLabel.text = VoyagerRalletroText;

                    SetCampaignName("");
                    SetBoardName("");
                    break;
                case HeaderInfoLabel.CampaignSelection:
                    _applicationNameLabel.text = SelectionCampaignText;
                    
                    SetCampaignName("");
                    break;
                case HeaderInfoLabel.BoardSelection:
                    _applicationNameLabel.text = SelectionBoardText;
                    SetBoardName("");
                    break;
                case HeaderInfoLabel.None:
                    _applicationNameLabel.text = "";
                    break;
            }
        }

        public override void ResetView()
        {
            SetCampaignName("");
            SetBoardName("");
            // Names are cleared before the Default label is set, which clears them again, so both
            // end empty.
            DisplayApplicationName(HeaderInfoLabel.Default);
            SetBoardTextColor(Color.white);
            EnableBackButton(false);
        }
    }
}
