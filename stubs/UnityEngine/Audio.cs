// Stand-in for the engine (UnityEngine): audio sources, clips and mixer groups — play state is kept in game time, no sound is output.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine
{
    using UnityEngine.Audio;

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Playing from Play() until the clip's length (over pitch) of game time has passed, unless it loops.</summary>
    public sealed class AudioSource : Behaviour
    {
        bool m_playing;
        float m_start;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!m_playing) return false;
                if (loop) return true;
                float len = clip != null ? clip.length : 0f;
                if ((Time.time - m_start) * Mathf.Abs(pitch) >= len) m_playing = false;
                return m_playing;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            m_playing = true;
            m_start = Time.time;
        }

        public void Stop() { m_playing = false; }
    }
}
