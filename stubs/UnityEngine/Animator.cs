// Stand-in for Unity's Animator and RuntimeAnimatorController: parameters are kept, nothing plays.
//
// Bool, float and trigger parameters are stored by their hash (StringToHash); GetBool also reads a trigger, which
// stays set until ResetTrigger since no state machine consumes it. Play does nothing. Animation events are not
// fired: a test delivers one with SendMessage.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public sealed class Animator : Behaviour
    {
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

        public void SetBool(int id, bool value) => m_Bools[id] = value;
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out var v) && v;
        public bool GetBool(string name) => GetBool(StringToHash(name));

        public void SetFloat(int id, float value) => m_Floats[id] = value;
        public float GetFloat(int id) => m_Floats.TryGetValue(id, out var v) ? v : 0f;
        public float GetFloat(string name) => GetFloat(StringToHash(name));

        public void SetTrigger(string name) => m_Bools[StringToHash(name)] = true;
        public void ResetTrigger(string name) => m_Bools[StringToHash(name)] = false;

        public void Play(string stateName) { }
        public void Play(int stateNameHash) { }
    }
}
