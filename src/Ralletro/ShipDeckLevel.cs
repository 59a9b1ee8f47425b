/*
 * Lets the player step between the ship's deck objects with up and down buttons. _deckLevel is an
 * index into _decks. SetDeck shows only that deck, pops up its object name as a label and
 * teleports the camera to it. UpdateButtonDisplay sets which buttons work and which of three floor
 * indicators is lit. Each deck move also hides the board's info panel.
 */
using RENBEVO.Controllers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro
{
public class ShipDeckLevel : MonoBehaviour
{
    [SerializeField] private BoardSceneController _boardScene = null;
    [SerializeField] private GameObject[] _decks;

    [SerializeField] private GameObject[] _enabledFloors;
    [SerializeField] private GameObject[] _disabledFloors;

    [SerializeField] private Button _deckUpButton;
    [SerializeField] private Button _deckDownButton;

    /// <summary>
    /// The starting deck index, set in the inspector; it must be a valid index into _decks.
    /// </summary>
    [SerializeField] private int _deckLevel;

    [SerializeField] RTSCameraController _cameraController;

    // Start is called before the first frame update
    void Start()
    {
        // set up button callback
        _deckUpButton.onClick.AddListener(DeckUp);
        _deckDownButton.onClick.AddListener(DeckDown);

        // Applies the starting deck without updating the buttons or floor indicators, which change
        // only after the first move.
        SetDeck(_deckLevel);
    }

    private void SetDeck(int level)
    {
        // If level is in range, exactly one deck is active afterwards.
        for(int i = 0; i<_decks.Length; i++)
        {
            if (i == level)
            {
                _decks[i].SetActive(true);
            }
            else
            {
                _decks[i].SetActive(false);
            }
        }

        if(_boardScene.LabelPopupController != null)
        {
            _boardScene.LabelPopupController.DisplayPopup(_decks[level].name, 1, 0.2f);
        }

        // Keeps the camera's height and targets a point 5 units back on z. A deck at (2, 0, 10)
        // with camera y 15 gives (2, 15, 5).
        Vector3 newTargetPosition = new Vector3(_decks[level].transform.position.x, _cameraController.transform.position.y, _decks[level].transform.position.z - 5);

        _cameraController.TeleportCameraInClampedArea(newTargetPosition);
    }

    private void UpdateButtonDisplay()
    {
        foreach (GameObject floor in _enabledFloors)
        {
            floor.SetActive(false);
        }

        // The indicators run opposite to the level: level 0 lights _enabledFloors[2], the top
        // level lights [0] and any middle level lights [1], so at least three entries are needed.
        if (_deckLevel == 0)
        {
            _deckUpButton.interactable = true;
            _deckDownButton.interactable = false;
            _enabledFloors[2].SetActive(true);
        }
        else if (_deckLevel == _decks.Length - 1)
        {
            _deckUpButton.interactable = false;
            _deckDownButton.interactable = true;
            _enabledFloors[0].SetActive(true);
        }
        else
        {
            _deckUpButton.interactable = true;
            _deckDownButton.interactable = true;
            _enabledFloors[1].SetActive(true);
        }
    }

    public void DeckUp()
    {
        // The guards stop at the ends, so a click at the top or bottom does nothing.
        if (_deckLevel < _decks.Length - 1)
        {
            _deckLevel++;
            SetDeck(_deckLevel);
            UpdateButtonDisplay();
            _boardScene.HideInfo();
        }
    }

    public void DeckDown()
    {
        if (_deckLevel > 0)
        {
            _deckLevel--;
            SetDeck(_deckLevel);
            UpdateButtonDisplay();
            _boardScene.HideInfo();
        }
    }
}
}
