using UnityEngine;

namespace Ralletro
{
    public class LoadingController : MonoBehaviour
    {
        private LoadingView _lview;

        /// <summary>
        /// Pushes bundle download progress to the slider. On each status notification the title is
        /// read again from the service. These subscriptions are never removed.
        /// </summary>
        public void Initialize(MainContext context)
        {
            _lview = context.LoadingView;
            context.AssetBundleService.downloadProgress += (progress => { _lview.UpdateProgressSlider(progress); });
            context.AssetBundleService.onUpdateLoadingStatus += (() => { _lview.SetTitle(context.AssetBundleService.LoadingLabel()); });
        }

        public void OpenLoadingScreen(string title)
        {
            _lview.SetTitle(title);
            _lview.ShowView();
        }

        public void CloseLoadingScreen()
        {
            _lview.HideView();
        }
    }
}
