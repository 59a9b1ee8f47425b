/*
 * Shows a panel describing a camera target, with its title, description and optional photo. For
 * targets with extra media it offers a play button for video or an image button for a carousel.
 * ShowCameraTargetDescription stores the target data, and the play buttons later read it through
 * ExpandExtraData. It must therefore have been called before either button is clicked. Hiding the
 * view also closes the panel and resets its scroll position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralletro 
{
    public class TechnicalBoardView : View
    {
        [SerializeField] private GameObject _cameraTargetDescriptionUI;
        [SerializeField] private Text _title;
        [SerializeField] private Text _description;
        [SerializeField] private Image _photo;
        [SerializeField] private Button _playButton;
        [SerializeField] private Button _playImageButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Scrollbar _scrollbar;

        private ImageCarousselController _carousselController;
        private VideoPlayerController _videoPlayerController;
        private CameraTargetAnchorData _currentTargetData;
        
        public void Initialize(MainContext context)
        {
            _carousselController = context.ImageCarousselController;
            _videoPlayerController = context.VideoPlayerController;

            // Both media buttons expand the data stored by the last ShowCameraTargetDescription
            // call.
            _playButton.onClick.AddListener(() =>
            {
                ExpandExtraData(_currentTargetData);
            });
            
            _playImageButton.onClick.AddListener(() =>
            {
                ExpandExtraData(_currentTargetData);
            });
            
            _closeButton.onClick.AddListener(() =>
            {
                HideCameraTargetDescription();
            });
            
            ResetView();
        }

        public void Shutdown()
        {
            
        }

        public void ShowCameraTargetDescription(CameraTargetAnchorData data, bool withCloseButton = false)
        {
            _currentTargetData = data;
            _title.text = data.title;
            _description.text = data.description;
            _photo.sprite = data.image;
            _photo.preserveAspect = true;
            // The photo is hidden when the target has no image.
            _photo.enabled = _photo.sprite != null;

            // At most one media button shows, matching the extra data type. Neither shows for
            // None.
            _playButton.gameObject.SetActive(data.extraDataType == CameraTargetAnchorData.CameraTargetExtraDataType.Video);
            _playImageButton.gameObject.SetActive(data.extraDataType == CameraTargetAnchorData.CameraTargetExtraDataType.Images);
            _closeButton.gameObject.SetActive(withCloseButton);

            _cameraTargetDescriptionUI.SetActive(true);
        }

        public void HideCameraTargetDescription()
        {
            // The scrollbar is reset to 1 on each close, so the next description opens at the same
            // scroll position.
            _scrollbar.value = 1;
            _cameraTargetDescriptionUI.SetActive(false);
        }

        /// <summary>
        /// Routes the data to the video player or the image carousel depending on its type. None
        /// and any other value do nothing.
        /// </summary>
        public void ExpandExtraData(CameraTargetAnchorData data)
        {
            switch (data.extraDataType)
            {
                case CameraTargetAnchorData.CameraTargetExtraDataType.Video:
                    _videoPlayerController.OpenVideoPlayer(data.videoExtraData);
                    break;
                case CameraTargetAnchorData.CameraTargetExtraDataType.Images:
                    _carousselController.LoadData(data.carousselExtraData);
                    break;
                case CameraTargetAnchorData.CameraTargetExtraDataType.None:
                    break;
                default:
                    break;
            }
        }

        public override void HideView()
        {
            base.HideView();
            HideCameraTargetDescription();
        }

        public override void ResetView()
        {
            HideView();
        }
    }
}
