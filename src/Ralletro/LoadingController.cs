/*
 * Shows and hides the loading screen. It keeps the progress slider and title in sync with
 * AssetBundleService events from Initialize onwards.
 */
using UnityEngine;

namespace Ralletro
{
    public class LoadingController : MonoBehaviour
    {
        private LoadingView _loadingView;

        public void Initialize(MainContext context)
        {
            _loadingView = context.LoadingView;
            // These subscriptions are made once and never removed. The title is re-read from the
            // service on every status update.
            context.AssetBundleService.downloadProgress += (progress => { _loadingView.UpdateProgressSlider(progress); });
            context.AssetBundleService.onUpdateLoadingStatus += (() => { _loadingView.SetTitle(context.AssetBundleService.LoadingLabel()); });
        }

        public void OpenLoadingScreen(string title)
        {
            _loadingView.SetTitle(title);
            _loadingView.ShowView();
        }

        public void CloseLoadingScreen()
        {
            _loadingView.HideView();
        }
    }
}
