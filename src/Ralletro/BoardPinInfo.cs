/*
 * Shows a hover popup with a pin's title from its BoardPinInfoData. A click hides the popup and
 * opens the full title, description and illustration in the shared InfoPinDescriptionView. Hover
 * is ignored while that view is open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ralletro
{
    public class BoardPinInfo : MonoBehaviour
    {
        [SerializeField] protected Animator _animator;
        [SerializeField] private GameObject _pinInfo;
        [SerializeField] private BoardPinInfoData _data;
        [SerializeField] private Text _pinTitle;
        [SerializeField] private InfoPinDescriptionView _pinDescView;

        private void Awake()
        {
            _pinTitle.text = _data.pinTitle;
            // The popup starts hidden and appears only on hover.
            _pinInfo.SetActive(false);
        }

        private void OnMouseUp()
        {
            _pinInfo.SetActive(false);
            _pinDescView.OpenPinDescription(_data.pinTitle, _data.pinDescription, _data.pinIllust);
        }

        protected virtual void OnMouseEnter()
        {
            if(!_pinDescView.IsOpen)
                _pinInfo.SetActive(true);
        }

        protected virtual void OnMouseExit()
        {
            _pinInfo.SetActive(false);
        }
    }
}
