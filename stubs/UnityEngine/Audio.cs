// Stand-in for Unity's AudioSource, AudioClip and AudioListener: playback state only, no sound.
//
// A clip is a blank asset; its length is 0 unless its placeholder JSON sets it ({"length": 2.5}). A source plays
// in real (unscaled) time: isPlaying is true from Play until the clip's length has elapsed (always while looping),
// or during a PlayOneShot clip, and false once the source is stopped, paused, disabled or inactive. Play after
// Pause resumes.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        [System.NonSerialized] double m_Start = -1, m_PausedAt = -1, m_OneShotUntil = -1;

        public AudioClip clip { get => m_Clip; set { m_Clip = value; m_Start = m_PausedAt = -1; } }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        static double Now => Time.unscaledTime;

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                if (Now < m_OneShotUntil) return true;
                if (m_Start < 0 || m_PausedAt >= 0 || m_Clip == null) return false;
                return loop || Now - m_Start < m_Clip.length;
            }
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (!CanPlay()) return;
            if (m_PausedAt >= 0 && m_Start >= 0) m_Start = Now - m_PausedAt;
            else m_Start = Now;
            m_PausedAt = -1;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (CanPlay()) m_OneShotUntil = System.Math.Max(m_OneShotUntil, Now + clip.length);
        }

        public void Stop() => m_Start = m_PausedAt = m_OneShotUntil = -1;

        public void Pause()
        {
            if (m_Start >= 0 && m_PausedAt < 0) m_PausedAt = Now - m_Start;
        }

        void OnDisable() => Stop();
    }
}
