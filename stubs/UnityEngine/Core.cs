// Stand-in for Unity's static services: Time, Input, Debug, Application, Screen, JsonUtility, Resources, AsyncOperation, RenderSettings, LightProbes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Host.time;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space, LeftShift
    }

    public static class Input
    {
        private static readonly bool[] _held = new bool[3], _down = new bool[3], _up = new bool[3];
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static bool _keyDown;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }
        public static bool anyKeyDown => _keyDown || _down[0] || _down[1] || _down[2];

        public static bool GetMouseButton(int button) => _held[button];
        public static bool GetMouseButtonDown(int button) => _down[button];
        public static bool GetMouseButtonUp(int button) => _up[button];
        public static bool GetKey(KeyCode key) => _keys.Contains(key);
        /// <summary>
        /// Unlike Unity, an axis name that was never set gives 0 instead of an error, and GetAxis
        /// applies no smoothing, so it equals GetAxisRaw.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        internal static void Press(int button) { _held[button] = true; _down[button] = true; }
        internal static void Release(int button) { _held[button] = false; _up[button] = true; }
        internal static void PressKey(KeyCode key) { _keys.Add(key); _keyDown = true; }
        internal static void ReleaseKey(KeyCode key) => _keys.Remove(key);

        internal static void EndFrame()
        {
            Array.Clear(_down);
            Array.Clear(_up);
            _keyDown = false;
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(_held);
            _keys.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed here; Unity returns the project's version setting.
        /// </summary>
        public static string version => "1.0";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void OpenURL(string url) => Host.OpenedUrls.Add(url);

        /// <summary>Sends OnApplicationQuit to the scripts, then the player stops.</summary>
        public static void Quit() => Host.Quit();
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here so the host can change the size; in Unity width and height are read-only.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            fullScreen = true;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Only public members are filled here, while Unity's JsonUtility also fills private fields
        /// marked SerializeField.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Fills the public fields of T from the JSON text.</summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
    }

    /// <summary>Completes on a later frame of the player loop.</summary>
    public class AsyncOperation
    {
        internal readonly int startFrame = Host.FrameCount;
        private readonly Action _work;
        private Action<AsyncOperation> _completed;

        public bool isDone { get; private set; }

        internal AsyncOperation(Action work = null)
        {
            _work = work;
            Host.operations.Add(this);
        }

        /// <summary>A subscriber that comes after completion is called at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                    value(this);
                else
                    _completed += value;
            }
            remove => _completed -= value;
        }

        internal void Complete()
        {
            _work?.Invoke();
            isDone = true;
            _completed?.Invoke(this);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Unloads nothing here; the operation only completes on a later frame.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static Material skybox { get; set; }

        internal static void Reset()
        {
            fogColor = new Color(0.5f, 0.5f, 0.5f);
            fogDensity = 0.01f;
            skybox = null;
        }
    }

    public static class LightProbes
    {
        /// <summary>Rebuilds the probe network for rendering; the stand-in draws nothing, so nothing is kept.</summary>
        public static void TetrahedralizeAsync() { }
    }
}
