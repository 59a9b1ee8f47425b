/*
 * Exposes the title, button and number text of a map pin so the campaign screen can fill them in.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro
{
    public class PinView : MonoBehaviour
    {
        [SerializeField] private Text _pinTitle;
        [SerializeField] private Button _pinButton;
        [SerializeField] private Text _pinTextButton;

        public Text Title { get => _pinTitle; }
        public Button Button { get => _pinButton; }
        public Text TextButton { get => _pinTextButton; }
    }
}
