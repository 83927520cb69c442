// Stand-in for Unity's UnityEngine.WWW (not Unity's code): reads a local file (file:// URL or path) at once.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
            if (url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { error = "Cannot connect to destination host"; }
            else if (!File.Exists(path)) { error = "Cannot open file: " + path; }
            else { bytes = File.ReadAllBytes(path); }
            isDone = true;
        }
        public string url { get; }
        public bool isDone { get; }
        public float progress => 1f;
        public string error { get; }
        public byte[] bytes { get; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }
        public override bool keepWaiting => !isDone;
        public void Dispose() { }
    }
}
