/*
 * Shows a sequence of images from one ImageCarousselData, with previous and next buttons. LoadData
 * resets to the first image and opens the view; each step moves the index by one and redraws. A
 * sound plays on opening, stepping and closing.
 */
using UnityEngine;

namespace Ralletro
{
    public class ImageCarousselController : MonoBehaviour
    {
        private ImageCarousselView _imageCarousselView;

        private SoundService _soundService;
        
        private ImageCarousselData _icData;
        private int _icDataIndex;
        
        public void Initialize(MainContext context)
        {
            _imageCarousselView = context.ImageCarousselView;
            _soundService = context.SoundService;
        }

        public void LoadData(ImageCarousselData data)
        {
            _icData = data;
            // Every load starts at image 0, whatever index the previous carousel ended on.
            _icDataIndex = 0;
            _soundService.PlayBackButtonSound();
            UpdateCarousselView();
            _imageCarousselView.ShowView();
        }

        public void NextImage()
        {
            _icDataIndex++;
            _soundService.PlayBackButtonSound();
            UpdateCarousselView();
        }
        public void LastImage()
        {
            _icDataIndex--;
            _soundService.PlayBackButtonSound();
            UpdateCarousselView();
        }

        public void CloseCaroussel()
        {
            _soundService.PlayFullscreenButtonSound();
            _imageCarousselView.HideView();
        }

        /// <summary>
        /// NextImage and LastImage do not check bounds. The button states set here keep the index
        /// in range. With 3 images, index 0 hides the previous button and index 2 hides the next
        /// button.
        /// </summary>
        public void UpdateCarousselView()
        {
            _imageCarousselView.LoadImageData(_icData.images[_icDataIndex]);
            _imageCarousselView.SetLastButtonActive(_icDataIndex != 0);
            _imageCarousselView.SetNextButtonActive((_icDataIndex != (_icData.images.Length - 1)));
        }
    }
}
