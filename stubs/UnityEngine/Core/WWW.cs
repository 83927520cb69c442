// Stand-in for Unity's UnityEngine.WWW (not Unity's code): reads a local file (file:// URL or path) at once.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
            bool remote = url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
            if (!remote && File.Exists(path)) { bytes = File.ReadAllBytes(path); }
            isDone = true;
        }
        public bool isDone { get; }
        public byte[] bytes { get; } = new byte[0];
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
    }
}
