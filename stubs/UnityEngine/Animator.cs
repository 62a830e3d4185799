// Stand-in for Unity's Animator and RuntimeAnimatorController: parameters are kept and the controller's clips play.
//
// Bool, float and trigger parameters are stored by their hash (StringToHash). The controller is described in the
// prefab JSON where the animator sits, as its `clips`: the parameter (or state name) that starts each clip, the
// clip's length and its events. SetBool to true, SetTrigger or Play starts the matching clip; each frame moves it on
// by the scaled delta time, and an event whose time is passed is sent by name to the animator's GameObject, as
// Unity's animation events are. Nothing is drawn or blended; a clip stops at its end, and disabling the animator
// resets it, as in Unity.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public sealed class Animator : Behaviour
    {
        [Serializable]
        public class Clip
        {
            public string name, parameter;
            public float length;
            public ClipEvent[] events;
        }

        [Serializable]
        public class ClipEvent
        {
            public float time;
            public string function;
        }

        Clip[] clips;
        [NonSerialized] Clip m_Playing;
        [NonSerialized] float m_Time;
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        // CRC-32 of the UTF-8 name.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public void SetBool(int id, bool value)
        {
            m_Bools[id] = value;
            if (value) StartClip(c => c.parameter, id);
        }

        public void SetFloat(int id, float value) => m_Floats[id] = value;

        public void SetTrigger(string name) => SetBool(StringToHash(name), true);

        public void Play(string stateName) => Play(StringToHash(stateName));
        // A hash of 0 replays the current state, which here is none or the clip already playing.
        public void Play(int stateNameHash) => StartClip(c => c.name, stateNameHash);

        void StartClip(Func<Clip, string> key, int hash)
        {
            if (!isActiveAndEnabled) return;
            foreach (var clip in clips ?? Array.Empty<Clip>())
                if (key(clip) != null && StringToHash(key(clip)) == hash)
                {
                    m_Playing = clip;
                    m_Time = 0f;
                    return;
                }
        }

        void Update()
        {
            var clip = m_Playing;
            if (clip == null) return;
            float from = m_Time;
            m_Time += Time.deltaTime;
            if (m_Time >= clip.length) m_Playing = null;
            foreach (var e in clip.events ?? Array.Empty<ClipEvent>())
            {
                if (e.time <= from || e.time > m_Time) continue;
                gameObject.SendMessage(e.function);
                if (m_Playing != clip && m_Playing != null || !isActiveAndEnabled) return;
            }
        }

        void OnDisable()
        {
            m_Playing = null;
            m_Bools.Clear();
            m_Floats.Clear();
        }
    }
}
