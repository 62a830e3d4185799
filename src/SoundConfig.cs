using UnityEngine;

public class SoundConfig : ScriptableObject
{
    public SoundConfigData[] dataArray;

    public SoundConfigData GetSoundConfig(GameDefine.SOUND_EVENT eventId)
    {
        return System.Array.Find(dataArray, d => d.SOUND_EVENT == eventId);
    }

    /// <summary>
    /// True for a clip listed by a MUSIC row.
    /// </summary>
    public bool IsBGMusic(string soundName)
    {
        for (int i = 0; i < dataArray.Length; i++)
        {
            if (dataArray[i].SOUND_TYPE != GameDefine.SOUND_TYPE.MUSIC)
                continue;
            if (System.Array.IndexOf(dataArray[i].SOUND_LIST, soundName) >= 0)
                return true;
        }
        return false;
    }
}

/// <summary>
/// SOUND_LIST holds clip names under Resources/Sound.
/// </summary>
[System.Serializable]
public class SoundConfigData
{
    public GameDefine.SOUND_EVENT SOUND_EVENT;
    public GameDefine.SOUND_TYPE SOUND_TYPE;
    public GameDefine.SOUND_PLAY_TYPE SOUND_PLAY_TYPE;
    public string[] SOUND_LIST;
    public float VOLUME;
}
