// Stand-in for Unity's UnityEngine.WWW (not Unity's code): reads a local file (file:// URL or path) at once.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
            // A remote URL only sets error here; Unity's WWW fetches it over the network.
            bool remote = url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
            if (remote) { error = "no network here: " + url; }
            else if (File.Exists(path)) { bytes = File.ReadAllBytes(path); }
            else { error = "file not found: " + path; }
            isDone = true;
        }
        public bool isDone { get; }
        // Null when the file was read, else why not.
        public string error { get; }
        public byte[] bytes { get; private set; } = new byte[0];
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
        // Lets go of the downloaded bytes.
        public void Dispose() { bytes = new byte[0]; }
    }
}
