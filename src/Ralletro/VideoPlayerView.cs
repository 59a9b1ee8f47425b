/*
 * Shows a video with its description. The exit button and the background both close it through the
 * video player controller. LoadVideoData only sets the URL and text; it does not start playback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;


namespace Ralletro
{
    public class VideoPlayerView : View
    {
        [SerializeField] private Button _exitVideoButton;
        [SerializeField] private Button _backgroundVideoButton;
        [SerializeField] private Text _description;
        [SerializeField] private VideoPlayer _videoPlayer;
        
        public void Initialize(MainContext context)
        {
            var controller = context.VideoPlayerController;

            _exitVideoButton.onClick.AddListener(() =>
            {
                controller.CloseVideoPlayer();
            });

            _backgroundVideoButton.onClick.AddListener(() =>
            {
                controller.CloseVideoPlayer();
            });
            
            ResetView();
        }

        public void LoadVideoData(VideoPlayerData data)
        {
            // The file is looked up under the Videos folder of streaming assets. A videoURL of
            // clip.mp4 resolves to the streaming assets path followed by /Videos/clip.mp4.
            _videoPlayer.url = Application.streamingAssetsPath + "/Videos/" + data.videoURL;
            _description.text = data.description;
        }

        public override void ResetView()
        {
            HideView();
        }
    }
}
