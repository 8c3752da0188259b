// Stand-in for Unity's AudioSource: keeps play state in game time; makes no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool m_Playing;
        float m_Time;

        // Playing until Stop(), or (not looping) until clip.length seconds of game time have passed.
        public bool isPlaying => m_Playing;

        public void Play() { m_Time = 0f; m_Playing = clip != null; }
        public void Stop() { m_Playing = false; m_Time = 0f; }

        protected internal override void EngineUpdate()
        {
            if (!m_Playing) return;
            m_Time += Time.deltaTime;
            if (clip == null) { m_Playing = false; return; }
            if (m_Time >= clip.length)
            {
                if (loop) m_Time = clip.length > 0f ? m_Time % clip.length : 0f;
                else { m_Playing = false; m_Time = 0f; }
            }
        }
    }
}
