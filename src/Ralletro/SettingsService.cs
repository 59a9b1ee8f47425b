using System;
using System.IO;
using UnityEngine;

namespace Ralletro
{
	public class SettingsService : MonoBehaviour
	{
		public const string STREAMING_SETTINGS_PATH = "Settings/settings.json";

		private Settings _settings;

		/// <summary>
		/// Reads STREAMING_SETTINGS_PATH under StreamingAssets when it exists, else keeps default
		/// Settings, where the frame rate is 0, and calls back synchronously. onSettingLoaded must
		/// not be null.
		/// </summary>
		public void Initialize(Action onSettingLoaded)
		{
			_settings = new Settings();
			string path = Application.streamingAssetsPath + "/" + STREAMING_SETTINGS_PATH;
			if (File.Exists(path))
				DeserializeSettings(File.ReadAllText(path));
			onSettingLoaded.Invoke();
		}
		
		public void Shutdown()
		{
		}


		private void DeserializeSettings(string rawData)
		{
			_settings = JsonUtility.FromJson<Settings>(rawData);
		}

		public Settings GetSettings()
		{
			return _settings;
		}
	}
}
