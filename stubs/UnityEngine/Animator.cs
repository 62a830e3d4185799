// Stand-in for Unity's Animator and RuntimeAnimatorController: parameters are kept, nothing plays.
//
// Bool, float and trigger parameters are stored by their hash (StringToHash). Play does nothing. Animation events
// are not fired: a test delivers one with SendMessage.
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

        public void SetFloat(int id, float value) => m_Floats[id] = value;

        public void SetTrigger(string name) => m_Bools[StringToHash(name)] = true;

        public void Play(string stateName) { }
        public void Play(int stateNameHash) { }
    }
}
