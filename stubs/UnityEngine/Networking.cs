// Stand-in for UnityEngine.Networking's asset-bundle request: reads the file the URL names over a few frames of the player loop.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        /// <summary>Bytes the stand-in transfers per frame; a request takes at least a few frames.</summary>
        private const long BytesPerFrame = 1 << 20;
        private const int MinimumFrames = 4;
        private int _sentFrame = -1;
        private int _frames;

        public string url { get; }
        internal string path => url.StartsWith("file://") ? url.Substring(7) : url;

        internal UnityWebRequest(string url) { this.url = url; }

        public AsyncOperation SendWebRequest()
        {
            _sentFrame = Host.FrameCount;
            _frames = MinimumFrames + (int)((File.Exists(path) ? new FileInfo(path).Length : 0) / BytesPerFrame);
            return new AsyncOperation();
        }

        private int elapsed => _sentFrame < 0 ? 0 : Host.FrameCount - _sentFrame;

        /// <summary>Never true before a later frame than the one that sent the request.</summary>
        public bool isDone => _sentFrame >= 0 && elapsed >= _frames;
        public float downloadProgress => _sentFrame < 0 ? 0 : Math.Min(1f, (float)elapsed / _frames);

        /// <summary>An error when the file the URL names is missing.</summary>
        public Result result => !isDone ? Result.InProgress : File.Exists(path) ? Result.Success : Result.ConnectionError;

        /// <summary>The stand-in holds no native buffers, so there is nothing to release.</summary>
        public void Dispose() { }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerAssetBundle
    {
        public static AssetBundle GetContent(UnityWebRequest www) => AssetBundle.Read(www.path);
    }
}
