/*
 * Drives one chapter entry on the board map. It fills the number, label and title texts and turns
 * the entry to the completion colour when its board is completed. When given an
 * AssetBundleService, it enables the entry only after that scene's bundle has loaded, and it shows
 * a download bar on the chapter that is next to arrive. Init subscribes to events owned by the
 * ApplicationController and the service and never removes those handlers. Mouse handlers play show
 * and hide pin animations, and a static field tracks one selected pin across all instances.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;


namespace Ralletro
{
    public class BoardPinButton : MonoBehaviour
    {
        [SerializeField] protected Animator _animator;
        [SerializeField] private Button _selectButton;
        [SerializeField] private Text _pinLabelText;
        [SerializeField] private Text _chapterNumberText;
        [SerializeField] private Text _chapterLabelText;
        [SerializeField] private Text _chapterTitleText;
        [SerializeField] private Image _backgroundColorImage;
        [SerializeField] private Slider _loadingBar;
        
        private bool _selected = false;
        /// <summary>
        /// Shared by all instances, so selecting one pin deselects and hides the previous one.
        /// </summary>
        static private  BoardPinButton _lastSelected;

        public Button SelectButton => _selectButton;
        public Text PinLabelText => _pinLabelText;

        /// <summary>
        /// boardIndex is the displayed chapter number, while sceneIndex keys the board bundle and
        /// completion events. Call once per button, because each call adds more event handlers.
        /// </summary>
        public void Init(int boardIndex, int sceneIndex, string boardName, string boardDate, ApplicationController appController, AssetBundleService abService = null)
        {
            // "D2" pads to two digits, so 3 becomes "03".
            _chapterNumberText.text = boardIndex.ToString("D2");
            // An empty date falls back to a generated chapter label, so boardIndex 4 gives
            // "CHAPITRE 4".
            if (boardDate == "")
            {
                _chapterLabelText.text = $"CHAPITRE {boardIndex}";
            }
            else
            {
                _chapterLabelText.text = boardDate;
            }
            _chapterTitleText.text = boardName;

            appController.onBoardCompleted += (boardCompletedIndex) =>
            {
                if (sceneIndex == boardCompletedIndex)
                {
                    // This sets the number colour, but a later status update from EnableButton
                    // sets it back to the default or disabled colour.
                    Color completionColor = Settings.COMPLETION_COLOR;

                    _chapterNumberText.color = completionColor;
                    _backgroundColorImage.color = completionColor;
                }
            };

            // Chapter 1, and any call made without a service, skip bundle gating and keep the
            // button's state from the editor.
            if (abService && boardIndex != 1)
            {
                // Every bundle download reports to this event. The bar is only visible on the
                // chapter whose board scene comes right after the last loaded one, so that is the
                // only place the value shows.
                abService.downloadProgress += (float progress) =>
                {
                    _loadingBar.value = progress;
                };
                abService.onUpdateLoadingStatus += () =>
                {
                    EnableButton(abService.IsSceneLoad(sceneIndex));
                    // The bar shows when the previous scene's bundle is loaded and this one's is
                    // not. For sceneIndex 5, that means board4 is loaded and board5 is not.
                    if (abService.IsSceneLoad(sceneIndex-1) && !abService.IsSceneLoad(sceneIndex))
                    {
                        _loadingBar.gameObject.SetActive(true);
                    }
                    else
                    {
                        _loadingBar.gameObject.SetActive(false);
                    }
                };
                // Applies the current state at once, since bundles that loaded before Init raise
                // no further status event.
                EnableButton(abService.IsSceneLoad(sceneIndex));
                if (abService.IsSceneLoad(sceneIndex-1) && !abService.IsSceneLoad(sceneIndex))
                {
                    _loadingBar.gameObject.SetActive(true);
                }
                else
                {
                    _loadingBar.gameObject.SetActive(false);
                }
            }
        }

        private void EnableButton(bool enabled)
        {
            _selectButton.interactable = enabled;
            _chapterNumberText.color = enabled ? Settings.DEFAULT_COLOR : Settings.DISABLED_COLOR;
        }
        
        private void OnMouseEnter()
        {
            if (!_selected)
            {
                _animator.SetTrigger("ShowPin");
            }
        }

        private void OnMouseExit()
        {
            if (!_selected)
            {
                _animator.SetTrigger("HidePin");
            }
        }

        private void OnMouseDown()
        {
            // Clicking the selected pin again clears the selection without firing HidePin, so the
            // pin stays shown until the mouse leaves it.
            if (_lastSelected == this)
            {
                _lastSelected = null;
                _selected = false;
                return;
            }

            if (_lastSelected != null)
            {
                // The previous pin is hidden here because its own OnMouseExit ignored the hide
                // while it was selected.
                _lastSelected._animator.SetTrigger("HidePin");
                _lastSelected._selected = false;
            }
            _lastSelected = this;
            _selected = true;
        }
    }
}
