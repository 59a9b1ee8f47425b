/*
 * Switches between the menu, which lives in the main scene and is only toggled on and off, and
 * other scenes loaded additively behind a full-screen fade panel. ChangeScene runs a DOTween
 * sequence: it fades the panel in over 0.5 s, unloads the current scene, waits 1 s and loads the
 * target. _currentScene records what to unload next time. After any scene unload, a garbage
 * collection and an unused-asset release run, and UnloadFinished stays false until that release
 * completes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace Ralletro
{
    public class SceneService : Service
	{
		/// <summary>
		/// The scene that is never unloaded; leaving it only deactivates the menu objects.
		/// </summary>
		public static string MainScene => "MainScene";
		
		[SerializeField] private GameObject _menuScene;
		[SerializeField] private GameObject _menuEventSystem;
		[SerializeField] private Image _transitionPanel;
		
		private bool _unloadFinished = true;
		public bool UnloadFinished => _unloadFinished;
		
		// current memory
		private string _currentScene = MainScene;

		private void Start()
		{
			SceneManager.sceneUnloaded += (Scene a) =>
			{
				_unloadFinished = false;
				
				System.GC.Collect();
				Resources.UnloadUnusedAssets().completed += (AsyncOperation _) =>
				{
					_unloadFinished = true;
				};
			};
		}

		/// <summary>
		/// onSceneLoaded runs when the tween sequence ends, right after the load has been started,
		/// so an additive load may still be in progress.
		/// </summary>
		public void ChangeScene(string targetScene, Action onSceneLoaded = null)
		{
			Sequence fadeOutSequence = DOTween.Sequence();

			fadeOutSequence
				.Append(_transitionPanel.DOFade(1, 0.5f))
				.AppendCallback(() =>
				{
					UnloadScene();
				})
				.AppendInterval(1)
				.AppendCallback(() =>
				{
					LoadScene(targetScene);
				})
				.OnComplete(() =>
				{
					onSceneLoaded?.Invoke();
				});
		}
		
		private void UnloadScene()
		{
			print("current scene " + _currentScene);
			if (_currentScene == MainScene)
			{
				_menuScene.SetActive(false);
				_menuEventSystem.SetActive(false);
			}
			else
			{
				// The async unload is not awaited; the 1 s interval in ChangeScene is the only gap
				// before the next load.
				SceneManager.UnloadSceneAsync(_currentScene);
			}
		}

		private void LoadScene(string sceneName)
		{
			
			if (sceneName == MainScene)
			{
				_menuScene.SetActive(true);
				_menuEventSystem.SetActive(true);
				_transitionPanel.DOFade(0, 0.5f);
			}
			else
			{
				// The loaded scene becomes the active scene, and light probes are recomputed to
				// include those it added.
				SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive).completed += (AsyncOperation ops) =>
				{
					SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
					
					// Re-Render Probes
					LightProbes.TetrahedralizeAsync();

					// Fade In
					Sequence fadeInSequence = DOTween.Sequence();
					// The extra second keeps the panel opaque after loading before it fades out.
					fadeInSequence
						.AppendInterval(1)
						.Append(_transitionPanel.DOFade(0, 0.5f));
				};
			}
			// Set when the load starts, not when it finishes.
			_currentScene = sceneName;
		}
	}
}
