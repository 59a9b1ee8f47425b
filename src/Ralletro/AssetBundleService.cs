/*
 * Downloads a configured list of asset bundles from StreamingAssets one at a time and tells
 * listeners when a requested board scene has its bundles. Initialize starts a chain.
 * LoadNextBundle picks the first name in _bundleLoadingOrder that is not yet in _bundleLoaded, and
 * LoadBundle runs the download coroutine. Its callback stores the bundle and calls LoadNextBundle
 * again until every listed name is present. A scene is ready once every name in _bundleRequired
 * and its "board" plus index bundle are loaded. RequestSceneAsset either fires onSceneReady at
 * once or parks the request, and each finished download checks the parked request again.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Ralletro
{
    public class AssetBundleService : Service
    {
        /// <summary>
        /// Keyed by bundle name without extension, this is the only record of what has loaded. Add
        /// throws on a duplicate key, so a name must not be loaded twice.
        /// </summary>
        private readonly Dictionary<string, AssetBundle> _bundleLoaded = new Dictionary<string, AssetBundle>();
        /// <summary>
        /// GetFileExtension turns this into the suffix appended to every bundle file name.
        /// </summary>
        [SerializeField] private BundleExtension _bundleExtension;

        /// <summary>
        /// Names are taken first-missing-first, so this order is the download order.
        /// </summary>
        [SerializeField] private string[] _bundleLoadingOrder;
        /// <summary>
        /// All of these must be loaded before any board scene is reported ready. Their order also
        /// decides which loading label is shown.
        /// </summary>
        [SerializeField] private List<string> _bundleRequired;
        
        enum BundleExtension
        {
            NONE,
            JS,
            DATA,
            GZ,
            BR
        }

        /// <summary>
        /// Receives the current request's progress each frame, from 0 to 1. It restarts from 0 for
        /// each bundle and for each retry.
        /// </summary>
        public Action<float> downloadProgress;
        public Action onUpdateLoadingStatus;
        public Action<string> onSceneReady;

        /// <summary>
        /// A value of 0 means no pending request, so a scene index of 0 can never be parked and
        /// waited on.
        /// </summary>
        private int requestedScene = 0;
        private string requestedSceneName = "";

        public override void Initialize() { LoadNextBundle(); }

        public string LoadingLabel()
        {
            return LoadingLabelFr(MissingBundleLabel());
        }

        public bool IsSceneLoad(int sceneIndex)
        {
            // Board bundles are named "board" followed by the scene index, so scene 3 checks
            // "board3".
            return _bundleLoaded.ContainsKey("board" + sceneIndex);
        }

        /// <summary>
        /// When the bundles are not there yet, this request replaces any earlier pending one, so
        /// only the latest is kept.
        /// </summary>
        public void RequestSceneAsset(int sceneIndex, string sceneName)
        {
            string bundleName = "board" + sceneIndex;
            
            if (HasDefaultBundleRequirement() && _bundleLoaded.ContainsKey(bundleName))
            {
                onSceneReady?.Invoke(sceneName);
            }
            else
            {
                requestedScene = sceneIndex;
                requestedSceneName = sceneName;
            }
        }

        private IEnumerator DownloadAssetBundle(Action<AssetBundle> onDownloadFinish, string bundleUrl)
        {
            // The last path segment, used only in log lines.
            string bundleName = bundleUrl.Split("/").Last();
            UnityWebRequest www = null;
            // Retries the same URL until a request succeeds, disposing the previous request first.
            // There is no retry limit and no pause between attempts.
            do
            {
                print("[" + bundleName + "] downloading asset bundle " + bundleUrl);
                www?.Dispose();
                www = UnityWebRequestAssetBundle.GetAssetBundle(bundleUrl);
                // The returned operation is not awaited; completion is polled through isDone
                // below, yielding one frame at a time.
                www.SendWebRequest();
                while (!www.isDone) {
                    downloadProgress?.Invoke(www.downloadProgress);
                    yield return null;
                }
            } while (www.result != UnityWebRequest.Result.Success);
            // Only reached after success, so the callback receives the loaded bundle.
            onDownloadFinish?.Invoke(DownloadHandlerAssetBundle.GetContent(www));
            www.Dispose();
            print("[" + bundleName + "] asset bundle loaded!");
        }

        private void LoadNextBundle()
        {
            // Each finished download calls this again through its callback and the scan restarts,
            // so one download runs at a time. The chain stops when no listed name is missing.
            foreach (string bundleName in _bundleLoadingOrder)
            {
                if (!_bundleLoaded.ContainsKey(bundleName))
                {
                    LoadBundle(bundleName, () => { LoadNextBundle(); });
                    return;
                }
            }
        }

        private void LoadBundle(string bundleName, Action onBundleLoaded = null)
        {
            // For example, "board3" with GZ gives the StreamingAssets path followed by
            // "/board3.gz".
            string bundlePath = Application.streamingAssetsPath + "/" + bundleName + GetFileExtension();
            StartCoroutine(DownloadAssetBundle((AssetBundle bundle) =>
            {
                // The bundle is stored before the ready check below, so the bundle that just
                // finished counts toward it.
                _bundleLoaded.Add(bundleName, bundle);

                // The pending scene fires once the required bundles and its chapter bundle all
                // exist, and is then cleared so it fires only once.
                if (requestedScene != 0 && HasDefaultBundleRequirement() && _bundleLoaded.ContainsKey("board" + requestedScene))
                {
                    onSceneReady?.Invoke(requestedSceneName);
                    requestedScene = 0;
                    requestedSceneName = "";
                }

                // Fired before the next download starts, so listeners already see the new bundle
                // through IsSceneLoad.
                onUpdateLoadingStatus?.Invoke();

                onBundleLoaded?.Invoke();
            }, bundlePath));
        }

        /// <summary>
        /// Returns the first required bundle not yet loaded, in _bundleRequired order. Once all are
        /// loaded it returns "board", meaning only board bundles remain.
        /// </summary>
        private string MissingBundleLabel()
        {
            foreach (var requiredBundle in _bundleRequired)
            {
                if (!_bundleLoaded.ContainsKey(requiredBundle))
                {
                    return requiredBundle;
                }
            }

            return "board";
        }
        
        /// <summary>
        /// Maps a bundle name to a French status message; any name without a case is shown as it
        /// is.
        /// </summary>
        private string LoadingLabelFr(string bundleMissing)
        {
            return bundleMissing switch
            {
                "common" => "Chargement de la cargaison de la Ralletro...",
                "common_texture" => "Rafraichissement de la peinture...",
                "common_mat" => "Nettoyage de la cabine du capitaine...",
                "historypic" => "Mise en place des photos du capitaine...",
                "ralletro_interieur" => "Chargement des quartiers de la Ralletro...",
                "board" => "Chargement des quais...",
                _ => bundleMissing
            };
        }

        private bool HasDefaultBundleRequirement()
        {
            // An empty _bundleRequired list makes this true at once.
            return _bundleRequired.All((requiredBundle) => _bundleLoaded.ContainsKey(requiredBundle));
        }

        private string GetFileExtension()
        {
            // The default arm is reached only by a value outside the enum's members.
            return _bundleExtension switch
            {
                BundleExtension.NONE => "",
                BundleExtension.JS => ".js",
                BundleExtension.DATA => ".data",
                BundleExtension.GZ => ".gz",
                BundleExtension.BR => ".br",
                _ => throw new NotImplementedException()
            };
        }
    }
}
