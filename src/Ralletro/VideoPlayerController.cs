/*
 * Opens and closes the video player view and plays a sound for each. Initialize must run first.
 */
using UnityEngine;

namespace Ralletro
{
    public class VideoPlayerController : MonoBehaviour
    {
        private VideoPlayerView _videoPlayerView;
        private SoundService _soundService;

        public void Initialize(MainContext context)
        {
            _videoPlayerView = context.VideoPlayerView;
            _soundService = context.SoundService;
        }
        
        public void OpenVideoPlayer(VideoPlayerData data)
        {
            _soundService.PlayBackButtonSound();
            // The video data is loaded before the view is shown, so the view is never shown with
            // the previous video.
            _videoPlayerView.LoadVideoData(data);
            _videoPlayerView.ShowView();
        }
        
        public void CloseVideoPlayer()
        {
            _soundService.PlayFullscreenButtonSound();
            _videoPlayerView.HideView();
        }
    }
}
