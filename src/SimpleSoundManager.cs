/*
 * Plays sound clips by name or by configured event through a singleton. Clips load from
 * Resources/Sound with a reference count, so a clip is unloaded only when its last user releases
 * it. LoadResources must run first: it loads the sound config and creates a fixed pool of inactive
 * sources plus one shared root source. Looped background tracks and ordinary effects take a free
 * pooled source, while the one-source path fires effects as one-shots on the root source. Every
 * play records a ClipInfo entry holding one clip reference, which is released by stops, the on/off
 * switches and effect-end callbacks; delayed plays wait in a list that Update drains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Simple_Utility_Template;


public class SimpleSoundManager : Singleton_Template<SimpleSoundManager>
{
    /// <summary>
    /// One entry per recorded play: the source used and the name whose clip reference it holds,
    /// which stops and end callbacks match and release.
    /// </summary>
    private class ClipInfo
    {
        public AudioSource audioSource { get; set; }
        public string clipName { get; set; }
    }

    /// <summary>
    /// Shared by every PlayMusicWithOptimize call, so several effects overlap on it as one-shots;
    /// it is not part of the pool and stays active after creation.
    /// </summary>
    AudioSource m_rootAudioSource;

    /// <summary>
    /// A value type, so a changed copy must be written back into the dictionary to take effect, as
    /// GetAudioClip and UnloadAudioClip do.
    /// </summary>
    private struct AUDIOCLIP_STRUCT
    {
        public int m_Count;
        public AudioClip m_Clip;
    };

    /// <summary>
    /// Keyed by the name passed in, without the Sound/ prefix; m_Count is the number of
    /// GetAudioClip calls for that name not yet matched by UnloadAudioClip.
    /// </summary>
    Dictionary<string, AUDIOCLIP_STRUCT> m_AudioClipPool = new Dictionary<string, AUDIOCLIP_STRUCT>();

    List<AudioSource> m_audioSourcePool = new List<AudioSource>();
    private static readonly string soundConfigPath = "Config/SoundConfig";
    /// <summary>
    /// Fixed pool size: at most this many pooled sounds play together, and a pooled play beyond
    /// that is dropped.
    /// </summary>
    int m_numSourcePool = 20;
    List<ClipInfo> m_ClipInfoList = new List<ClipInfo>();
    private SoundConfig soundConfig;
    /// <summary>
    /// Set by TurnOffBGMusic and cleared by TurnOnBGMusic; while set, a background play only
    /// records its name in m_PlayingBGMusic and returns.
    /// </summary>
    private bool m_IsPauseBGMusic = false;
    public bool isPauseBGMusic
    {
        get { return m_IsPauseBGMusic; }
    }
    private bool m_IsStopSFX = false;
    public bool isStopSFX
    {
        get { return m_IsStopSFX; }
    }
    /// <summary>
    /// The last background track requested, even while paused, which TurnOnBGMusic starts again.
    /// </summary>
    string m_PlayingBGMusic = string.Empty;
    /// <summary>
    /// Must run before any play or stop, since IsBGMusic reads the config loaded here. An inactive
    /// pooled object marks a free slot, so every source starts inactive, and DontDestroyOnLoad
    /// keeps all of them across scene loads.
    /// </summary>
    public void LoadResources()
    {
        soundConfig = (SoundConfig)Resources.Load(soundConfigPath, typeof(SoundConfig));
        for (int i = 0; i < m_numSourcePool; i++)
        {
            GameObject soundSource = new GameObject("AudioSourceIns");
            soundSource.transform.position = new Vector3(0, 0, 0);
            AudioSource audio = soundSource.AddComponent<AudioSource>();
            audio.clip = null;
            
            soundSource.gameObject.SetActive(false);
            m_audioSourcePool.Add(audio);
            DontDestroyOnLoad(soundSource);
        }

        GameObject rootSource = new GameObject("RootAudioSource");
        rootSource.transform.position = new Vector3(0, 0, 0);
        m_rootAudioSource = rootSource.AddComponent<AudioSource>();
        m_rootAudioSource.clip = null;

        DontDestroyOnLoad(rootSource);
        currentAudioCursorPool = 0;
    }

    /// <summary>
    /// A queued play: it fires on the first Update where Time.time minus m_StartTime reaches
    /// m_TotalTime, so a delay of 0 plays on the next frame.
    /// </summary>
    private struct DELAY_SOUND
    {
        public float m_StartTime;
        public float m_TotalTime;

        public string m_SoundName;
        public float volume;
        public bool playWithOneSource;
    };

    List<DELAY_SOUND> m_DelaySoundList = new List<DELAY_SOUND>();

    private void Update()
    {
        float time = Time.time;
        // Due entries are played and removed in place; the i-- keeps the element that shifts into
        // slot i from being skipped, and entries not yet due stay for a later frame.
        for (int i = 0; i < m_DelaySoundList.Count; i++)
        {
            if (time - m_DelaySoundList[i].m_StartTime >= m_DelaySoundList[i].m_TotalTime)
            {
                DELAY_SOUND ds = m_DelaySoundList[i];
                if (ds.playWithOneSource)
                {
                    PlayMusicWithOptimize(m_DelaySoundList[i].m_SoundName, m_DelaySoundList[i].volume);
                }
                else
                {
                    // With two arguments this resolves to the volume overload, since C# prefers
                    // the candidate that needs no optional parameters, so the sound plays now
                    // instead of being queued again.
                    PlayMusic(m_DelaySoundList[i].m_SoundName, m_DelaySoundList[i].volume);
                }

                m_DelaySoundList.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Gives each Button found by this GetComponentsInChildren call (the root included, inactive
    /// objects excluded) a click UISoundEvent; buttons that already have one keep theirs, so
    /// repeated calls add nothing.
    /// </summary>
    public void InitDefaultSoundForUI(RectTransform ui)
    {
        Button[] allbutton = ui.transform.GetComponentsInChildren<Button>();
        int size = allbutton.Length;
        for (int i = 0; i < size; i++)
        {
            if (allbutton[i].GetComponent<UISoundEvent>() == null)
            {
                UISoundEvent comp = allbutton[i].gameObject.AddComponent<UISoundEvent>();
                comp.SoundEvent = GameDefine.SOUND_EVENT.click;
            }
        }
    }

    /// <summary>
    /// Every call that returns a clip counts as one reference and must be matched by one
    /// UnloadAudioClip. Example: two plays of a name give m_Count 2; the first release leaves 1 and
    /// the second unloads the asset. A name that fails to load returns null and is not pooled, so a
    /// later call tries Resources again.
    /// </summary>
    public AudioClip GetAudioClip(string filename)
    {
        if (filename == null) return null;
        if (filename == string.Empty) return null;
        if (m_AudioClipPool.ContainsKey(filename))
        {
            AUDIOCLIP_STRUCT temp = m_AudioClipPool[filename];
            temp.m_Count++;
            m_AudioClipPool[filename] = temp;
            return m_AudioClipPool[filename].m_Clip;
        }

        AudioClip _cache = (AudioClip)Resources.Load("Sound/" + filename, typeof(AudioClip));

        if (_cache != null)
        {
            AUDIOCLIP_STRUCT _newAudio = new AUDIOCLIP_STRUCT();
            _newAudio.m_Count = 1;
            _newAudio.m_Clip = _cache;
            m_AudioClipPool.Add(filename, _newAudio);
        }

        return _cache;
    }

    /// <summary>
    /// Names not in the pool are ignored, so a release after the asset was already unloaded does
    /// nothing.
    /// </summary>
    public void UnloadAudioClip(string filename)
    {
        if (filename == null) return;
        if (filename == string.Empty) return;
        if (m_AudioClipPool.ContainsKey(filename))
        {
            AUDIOCLIP_STRUCT temp = m_AudioClipPool[filename];
            temp.m_Count--;
            if (temp.m_Count == 0)
            {
                Resources.UnloadAsset(temp.m_Clip);
                temp.m_Clip = null;
                m_AudioClipPool.Remove(filename);
            }
            else m_AudioClipPool[filename] = temp;
        }
    }

    /// <summary>
    /// Queues the sound instead of playing it; Update later plays it through PlayMusicWithOptimize
    /// when isUsingOnSource is set, else through the volume overload.
    /// </summary>
    public void PlayMusic(string soundName, float delayTime, float volume = 1, bool isUsingOnSource = false)
    {
        DELAY_SOUND ds = new DELAY_SOUND();
        ds.m_SoundName = soundName;
        ds.m_StartTime = Time.time;
        ds.m_TotalTime = delayTime;
        ds.volume = volume;
        ds.playWithOneSource = isUsingOnSource;
        m_DelaySoundList.Add(ds);
    }

    /// <summary>
    /// Background tracks loop on a pooled source, while effects free their source after the clip
    /// length. Each successful play adds a ClipInfo entry that holds a clip reference until it is
    /// stopped or, for an effect, until it ends.
    /// </summary>
    public void PlayMusic(string soundName, float volume = 1)
    {
        if (soundName == string.Empty)
        {
            LogHandler.Log("Sound empty");
            return;
        }
        LogHandler.Log("Play Sound" + soundName);
        bool isBGM = IsBGMusic(soundName);

        if (isBGM)
        {
            // Recorded before the pause check so TurnOnBGMusic can later start the most recently
            // requested track.
            m_PlayingBGMusic = soundName;
            if (m_IsPauseBGMusic)
            {
                return;
            }
        }
        else
        {
            if (m_IsStopSFX)
            {
                return;
            }
        }

        AudioClip clip = GetAudioClip(soundName);

        if (clip == null)
        {
            Debug.LogError("Khong ton tai Audio Clip name = " + soundName);
            return;
        }
        // Background sources are set to loop. Null means every pooled source is active, so the
        // reference just taken is handed back.
        AudioSource audio = GetGameObjectOfClip(clip, volume, isBGM);
        if (audio == null)
        {
            UnloadAudioClip(soundName);
            return;
        }

        if (isBGM)
        {
            if (!m_IsPauseBGMusic)
            {
                audio.Play();
            }
        }
        else
        {
            if (!m_IsStopSFX)
            {
                audio.Play();
            }
        }
        
        ClipInfo newClipInfo = new ClipInfo();
        newClipInfo.audioSource = audio;
        newClipInfo.clipName = soundName;
        m_ClipInfoList.Add(newClipInfo);
        // An ended effect's entry goes with its clip reference and its source returns to the pool.
        // A stop has taken the entry already, and the source may by then play a newer sound.
        if (!isBGM)
            LeanTween.delayedCall(clip.length, () =>
            {
                if (!m_ClipInfoList.Remove(newClipInfo))
                    return;
                UnloadAudioClip(soundName);
                audio.gameObject.SetActive(false);
            });
    }


    /// <summary>
    /// Plays effects as one-shots on the shared root source, so any number can overlap without
    /// taking pool slots. A background name is logged and not played, yet still gets a ClipInfo
    /// entry on the root source that holds a clip reference until it is stopped or TurnOffBGMusic
    /// removes it.
    /// </summary>
    public void PlayMusicWithOptimize(string soundName, float volume = 1)
    {
        if (soundName == string.Empty)
        {
            LogHandler.Log("Sound empty");
            return;
        }
        LogHandler.Log("Play Sound" + soundName);
        bool isBGM = IsBGMusic(soundName);

        if (isBGM)
        {
            m_PlayingBGMusic = soundName;
            if (m_IsPauseBGMusic)
            {
                return;
            }
        }
        else
        {
            if (m_IsStopSFX)
            {
                return;
            }
        }

        AudioClip clip = GetAudioClip(soundName);

        if (clip == null)
        {
            Debug.LogError("Khong ton tai Audio Clip name = " + soundName);
            return;
        }
        AudioSource audio = m_rootAudioSource;
        if (audio == null)
        {
            return;
        }
        // A stop or the effects switch may have deactivated it.
        audio.gameObject.SetActive(true);

        if (isBGM)
        {
            LogHandler.Log("Cannot optimized for bg music!!");
        }
        else
        {
            if (!m_IsStopSFX)
            {
                audio.PlayOneShot(clip);
            }
        }
        
        ClipInfo newClipInfo = new ClipInfo();
        newClipInfo.audioSource = audio;
        newClipInfo.clipName = soundName;
        m_ClipInfoList.Add(newClipInfo);
        // An ended effect's entry goes with its clip reference, unless a stop has taken it.
        if (!isBGM)
            LeanTween.delayedCall(clip.length, () => { if (m_ClipInfoList.Remove(newClipInfo)) UnloadAudioClip(soundName); });
    }

    /// <summary>
    /// For the rand play type every listed sound is started at once. For any other type the list
    /// plays in sequence, each sound queued with a delay equal to the summed lengths of the clips
    /// before it; example: lengths 1.5 s and 2 s give delays 0, 1.5 and 3.5 for three sounds.
    /// </summary>
    public void PlayMusic(GameDefine.SOUND_EVENT eventId, bool isUsingOneSource = false)
    {
        SoundConfigData data = soundConfig.GetSoundConfig(eventId);
        
        if (data.SOUND_PLAY_TYPE == GameDefine.SOUND_PLAY_TYPE.rand)
        {
            string[] listSound = data.SOUND_LIST;

            foreach (var item in listSound)
            {
                if (isUsingOneSource)
                {
                    PlayMusicWithOptimize(item, data.VOLUME);
                }
                else
                {
                    PlayMusic(item, data.VOLUME);
                }
                
            }

        }
        else
        {
            string[] listSound = data.SOUND_LIST;
            int size = listSound.Length;
            float totalDelay = 0f;
            for (int i = 0; i < size; i++)
            {
                PlayMusic(listSound[i], totalDelay, data.VOLUME, isUsingOneSource);
                // Loaded only for its length, so the reference is released at once; a clip that
                // fails to load adds no delay.
                AudioClip cache = GetAudioClip(listSound[i]);
                if (cache != null)
                {
                    totalDelay += cache.length;
                    UnloadAudioClip(listSound[i]);
                }
            }
        }
    }

    /// <summary>
    /// Stops only the first live entry with this name, then returns. Entries whose source has been
    /// destroyed are dropped on the way with their clip reference released, and the i-- keeps the
    /// next entry from being skipped.
    /// </summary>
    public void StopMusic(string soundName)
    {
        for (int i = 0; i < m_ClipInfoList.Count; i++)
        {
            if (m_ClipInfoList[i].audioSource == null)
            {
                UnloadAudioClip(m_ClipInfoList[i].clipName);
                m_ClipInfoList.RemoveAt(i);
                i--;
            }
            else
            {
                if (m_ClipInfoList[i].clipName == soundName)
                {
                    // For an entry on the shared root source this stops and deactivates the root
                    // source, cutting every one-shot playing on it.
                    m_ClipInfoList[i].audioSource.Stop();
                    m_ClipInfoList[i].audioSource.gameObject.SetActive(false);
                    UnloadAudioClip(m_ClipInfoList[i].clipName);
                    m_ClipInfoList.RemoveAt(i);

                    return;
                }
            }
        }
    }

    /// <summary>
    /// Stops one entry per listed name; a name played several times keeps its other entries.
    /// </summary>
    public void StopMusic(GameDefine.SOUND_EVENT eventId)
    {
        SoundConfigData data = soundConfig.GetSoundConfig(eventId);
        string[] listSound = data.SOUND_LIST;
        int size = listSound.Length;
        for(int i = 0; i < size; i++)
        {
            StopMusic(listSound[i]);
        }

        
    }

    /// <summary>
    /// Pauses and deactivates the background sources, so their pool slots come back; TurnOnBGMusic
    /// plays the track on a new one. The shared root source, which plays the effects, is left alone.
    /// </summary>
    public void TurnOffBGMusic()
    {
        for (int i = 0; i < m_ClipInfoList.Count; i++)
        {
            if (IsBGMusic(m_ClipInfoList[i].clipName))
            {
                // A background entry on the root source comes from PlayMusicWithOptimize, which
                // never played it, so the shared source keeps running and only the entry and its
                // reference are dropped.
                if (m_ClipInfoList[i].audioSource != m_rootAudioSource)
                {
                    m_ClipInfoList[i].audioSource.Pause();
                    m_ClipInfoList[i].audioSource.gameObject.SetActive(false);
                }
                UnloadAudioClip(m_ClipInfoList[i].clipName);
                m_ClipInfoList.RemoveAt(i);
                i--;

            }
        }
        
        m_IsPauseBGMusic = true;
    }

    /// <summary>
    /// Acts only while paused; replaying through PlayMusic takes a fresh pooled source and a new
    /// clip reference, since TurnOffBGMusic released the old ones.
    /// </summary>
    public void TurnOnBGMusic()
    {
        if (m_IsPauseBGMusic)
        {
            m_IsPauseBGMusic = false;
            if (m_PlayingBGMusic != string.Empty)
            {
                PlayMusic(m_PlayingBGMusic);
            }
        }
    }

    public void SwitchOnOffBGMusic()
    {
        if (m_IsPauseBGMusic) TurnOnBGMusic();
        else TurnOffBGMusic();
    }

    /// <summary>
    /// Removes live effect entries, including one-shot entries on the root source, whose Stop cuts
    /// every sound on that shared source; entries with a destroyed source stay in the list. While
    /// the flag is set, effect plays return before loading anything.
    /// </summary>
    public void TurnOffSFX()
    {
        for (int i = 0; i < m_ClipInfoList.Count; i++)
        {
            if (m_ClipInfoList[i].audioSource != null && !IsBGMusic(m_ClipInfoList[i].clipName))
            {
                m_ClipInfoList[i].audioSource.Stop();
                m_ClipInfoList[i].audioSource.gameObject.SetActive(false);
                UnloadAudioClip(m_ClipInfoList[i].clipName);
                m_ClipInfoList.RemoveAt(i);
                i--;
            }
        }
        m_IsStopSFX = true;
    }

    /// <summary>
    /// Only clears the flag; effects stopped by TurnOffSFX are not restarted.
    /// </summary>
    public void TurnOnSFX()
    {
        m_IsStopSFX = false;
    }

    public void SwitchOnOffSFX()
    {
        if (m_IsStopSFX) TurnOnSFX();
        else TurnOffSFX();

    }

    /// <summary>
    /// Stops and deactivates every tracked source, so its pool slot comes back, and releases its
    /// clip reference.
    /// </summary>
    public void f_StopAllMusic()
    {
        for (int i = 0; i < m_ClipInfoList.Count; i++)
        {
            if (m_ClipInfoList[i].audioSource != null)
            {
                m_ClipInfoList[i].audioSource.Stop();
                m_ClipInfoList[i].audioSource.gameObject.SetActive(false);
                UnloadAudioClip(m_ClipInfoList[i].clipName);
            }
        }
        m_ClipInfoList.Clear();
    }

    /// <summary>
    /// Needs LoadResources to have run, since soundConfig is assigned nowhere else.
    /// </summary>
    private bool IsBGMusic(string soundName)
    {
        return soundConfig.IsBGMusic(soundName);
    }

    /// <summary>
    /// Where the next free-slot search begins; moving it past each taken slot spreads plays across
    /// the pool.
    /// </summary>
    int currentAudioCursorPool;
    /// <summary>
    /// The search starts at the cursor and wraps around the pool; the cursor then moves past the
    /// slot taken. Null only when every source is active.
    /// </summary>
    private AudioSource GetGameObjectOfClip(AudioClip clip, float volume, bool isLoop)
    {
        AudioSource source = null;
        for (int n = 0; n < m_numSourcePool; n++)
        {
            // Example: with 20 sources and the cursor at 18, if slots 18 and 19 are active, n = 2
            // gives i = 0, and the cursor then becomes 1.
            int i = (currentAudioCursorPool + n) % m_numSourcePool;
            if (!m_audioSourcePool[i].gameObject.activeSelf)
            {
                source = m_audioSourcePool[i];
                currentAudioCursorPool = i + 1;
                if (currentAudioCursorPool == m_numSourcePool)
                {
                    currentAudioCursorPool = 0;
                }
                break;
            }
        }
        if (source == null)
        {
            return null;
        }

        source.clip = clip;
        source.volume = volume;
        source.loop = isLoop;
        // Activating the object marks the slot as taken for later searches until a stop or end
        // callback deactivates it.
        source.gameObject.SetActive(true);

        // A non-looping source is deactivated by PlayMusic when its sound ends.
        return source;
    }
}
