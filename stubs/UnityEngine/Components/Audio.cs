// Stand-in for Unity's AudioClip and AudioSource (not Unity's code): what would sound, as plain state.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    // Playing is plain state: Play starts it, Stop ends it; nothing ends by itself.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        private float m_Volume = 1;
        private bool m_Playing;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            // This is set even with no clip, whereas Unity's isPlaying stays false when there is
            // nothing to play.
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
