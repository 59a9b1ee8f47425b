/*
 * Builds the campaign selection screen and routes its clicks to the application controller.
 * Initialize registers a mouse-down handler on the campaign table, then creates, for each entry of
 * _campaigns, a list button and a map pin. Both select that campaign, and the pin also plays a
 * paper sound. The pins live under _pinRoot and are switched on and off together with the view.
 * Camera animator triggers move between the start, campaign and board shots.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro 
{
    public class CampaignsView : View
    {
        [SerializeField] private CampaignTable _campaignTable;
        [SerializeField] private Animator _cabinCameraAnimator; 
        [SerializeField] public CampaignData[] _campaigns;
        
        [SerializeField] private Transform _buttonListRoot;
        [SerializeField] private Button _templateButton;
        [SerializeField] private GameObject _PinTest;
        
        [SerializeField] private PinView _pinPrefab;
        [SerializeField] private Transform _pinRoot;
        [SerializeField] private GameObject _eyePin;

        private SoundService _soundService;
        
        public void Initialize(MainContext context)
        {
            var appController = context.ApplicationController;
            _soundService = context.SoundService;
             // A table click selects the boat only when the mode is neither BoardSelection nor
             // InBoard. The eye pin is hidden on every table click, whatever the mode.
             _campaignTable.RegisterOnMouseDown((boatId =>
             {
                 if (appController.CurrentMode != ApplicationController.ApplicationMode.BoardSelection && 
                     appController.CurrentMode != ApplicationController.ApplicationMode.InBoard)
                 {
                     appController.SelectBoat(boatId);
                 }
                 _eyePin.SetActive(false);
             }));
             
             // Pins are numbered from 1 in array order. With three campaigns the pins read 1, 2
             // and 3.
             int i = 1;
             foreach (var data in _campaigns)
             {
                 var button = Instantiate(_templateButton, _buttonListRoot);
                 // The foreach variable is a fresh one on each pass, so each listener selects its
                 // own campaign.
                 button.onClick.AddListener(() =>
                 {
                     appController.SelectCampaign(data);
                 });
                 button.GetComponentInChildren<Text>().text = data.name;
                 button.gameObject.SetActive(true);
                 var pin = Instantiate(_pinPrefab, _pinRoot);
                 // The pin is placed at the campaign's world position taken from its data.
                 pin.gameObject.transform.position = data.pinPosition;
                 pin.Title.text = data.name;
                 pin.Button.onClick.AddListener(() =>
                 {
                     appController.SelectCampaign(data);
                 });
                 // A separate listener plays the paper sound. Unity invokes listeners in the order
                 // they were added, so the campaign is selected first.
                 pin.Button.onClick.AddListener(() =>
                 {
                     _soundService.PlayPaperSound();
                 });
                 pin.TextButton.text = i.ToString();
                 i++;
             }

            // The view and its pins start hidden until ShowView is called.
            ResetView();
        }

        public void ChangeScreenMode()
        {
            // Flips between fullscreen and windowed on each call.
            Screen.fullScreen = !Screen.fullScreen;
        }
        
        public void Shutdown()
        {
        }
        
        public void SwitchToBoard()
        {
            _cabinCameraAnimator.SetTrigger("SwitchToBoard");
        }
        
        public void SwitchToStart()
        {
            _cabinCameraAnimator.SetTrigger("BackToStart");
        }
        
        public override void ShowView()
        {
            base.ShowView();
            // Only the direct children of _pinRoot are toggled, and these are the pins created in
            // Initialize.
            foreach (Transform pin in _pinRoot)
            {
                pin.gameObject.SetActive(true);
            }
        }
        public override void HideView()
        {
            base.HideView();
            foreach (Transform pin in _pinRoot)
            {
                pin.gameObject.SetActive(false);
            }
        }

        public override void ResetView()
        {
            HideView();
        }

        public void SetCampaignTableOutline(bool enabled)
        {
            _campaignTable.SetActiveOutline(enabled);
        }
    }
}
