/*
 * Loading screen with a title and a progress slider that callers update. It starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro
{
    public class LoadingView : View
    {
        [SerializeField] private Slider _loadingSlider;
        [SerializeField] private Text _titleText;

        public void Initialize(MainContext context)
        {
            ResetView();
        }

        public override void ResetView()
        {
            HideView();
        }

        public void SetTitle(string text)
        {
            _titleText.text = text;
        }

        public void UpdateProgressSlider(float value)
        {
            // The value is passed straight to the slider, so it follows the slider's own min and
            // max settings.
            _loadingSlider.value = value;
        }
    }
}
