/*
 * Shows one image of a carousel with its title, an optional source description and a link.
 * Initialize wires previous and next to the carousel controller and closes it from either the exit
 * button or a background click. Arrow visibility is set from outside through SetLastButtonActive
 * and SetNextButtonActive. LoadImageData fills the widgets for one image. The link is kept in the
 * hidden source text, and the description button opens it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro
{
    public class ImageCarousselView : View
    {
        [SerializeField] private RectTransform _viewport;
        [SerializeField] private Image _image;
        [SerializeField] private Text _imageTitle;
        [SerializeField] private Text _imageDescription;
        [SerializeField] private Text _imageSource;
        [SerializeField] private GameObject _header;
        [SerializeField] private Button _lastImage;
        [SerializeField] private Button _nextImage;
        [SerializeField] private Button _exitCarousselButton;
        [SerializeField] private Button _backgroundCarousselButton;
        [SerializeField] private Button _descriptionButton;

        /// <summary>
        /// Grace period in seconds after a previous or next click, during which background clicks
        /// are ignored.
        /// </summary>
        private const float BACKGROUND_EXIT_PROTECTION_DELAY = 0.5f;
        private float _backgroundExitProtectionTimer = 0;
        
        public void Initialize(MainContext context)
        {
            var controller = context.ImageCarousselController;

            _lastImage.onClick.AddListener(() =>
            {
                AddBackgroundExitProtection();
                controller.LastImage();
            });

            _nextImage.onClick.AddListener(() =>
            {
                AddBackgroundExitProtection();
                controller.NextImage();
            });

            _exitCarousselButton.onClick.AddListener(() =>
            {
                controller.CloseCaroussel();
            });

            _backgroundCarousselButton.onClick.AddListener(() =>
            {
                // With a next click at time 10.0, the timer is 10.5, so a background click at 10.3
                // does nothing and one at 10.6 closes the carousel.
                if (Time.time > _backgroundExitProtectionTimer)
                    controller.CloseCaroussel();
            });

            _descriptionButton.onClick.AddListener(() =>
            {
                // The URL opens only when LoadImageData stored a non-empty source link.
                if (_imageSource.text != null && _imageSource.text != "")
                    Application.OpenURL(_imageSource.text);
            });
            
            ResetView();
        }

        public override void ResetView()
        {
            HideView();
        }

        public void LoadImageData(ImageData data)
        {
            if (data.image)
            {
                // The viewport is set to 640 by 640 only when there is an image, and
                // preserveAspect fits the sprite inside it.
                _viewport.sizeDelta = new Vector2(640f, 640f);
                _image.sprite = data.image;
                _image.preserveAspect = true;
            }
            else
            {
                Debug.LogWarning("/!\\ No data image for the caroussel view");
                _image.sprite = null;
            }
            // The title header is shown only when the description holds more than whitespace.
            _header.gameObject.SetActive(!data.description.Trim().Equals(""));
            _imageTitle.text = data.description;

            // The description button appears when a source description exists. Whether a click
            // opens anything depends separately on sourceLink below.
            if (data.sourceDesc != null && data.sourceDesc != "")
            {
                _descriptionButton.gameObject.SetActive(true);
                _imageDescription.text = data.sourceDesc;
            }
            else
            {
                _descriptionButton.gameObject.SetActive(false);
            }

            if (data.sourceLink != null && data.sourceLink != "")
            {
                _imageSource.text = data.sourceLink;
            }

            else
            {
                _imageSource.text = "";
            }
        }

        public void SetLastButtonActive(bool active)
        {
            _lastImage.gameObject.SetActive(active);
        }

        public void SetNextButtonActive(bool active)
        {
            _nextImage.gameObject.SetActive(active);
        }

        /// <summary>
        /// Sets the time after which background clicks can close the carousel again.
        /// </summary>
        private void AddBackgroundExitProtection()
        {
            _backgroundExitProtectionTimer = Time.time + BACKGROUND_EXIT_PROTECTION_DELAY;
        }
    }
}
