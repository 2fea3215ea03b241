/*
 * Plays the game's sounds. The first use of Instance makes a kept GameObject holding this
 * component and its two sources, one for music and one for sounds; a destroyed manager is made
 * again on the next use. PlaySound looks the ID up in the audio table and plays the named clip
 * from the UI bundle once at SoundVolume. The volumes run from 0 to 1; the settings toggles set
 * them to 0 or 1.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class AudioManager : MonoBehaviour
{
    private static AudioManager CurAudioManager = null;

    /// <summary>
    /// 音乐播放源
    /// </summary>
    private AudioSource MusicSource;
    /// <summary>
    /// 音效播放源
    /// </summary>
    private AudioSource SoundSource;

    private float fMusicVolume = 1.0f;
    private float fSoundVolume = 1.0f;

    public static AudioManager Instance
    {
        get
        {
            // Unity's null check is also true after the object was destroyed.
            if (CurAudioManager == null)
            {
                GameObject AudioObject = new GameObject("AudioManager");
                DontDestroyOnLoad(AudioObject);
                CurAudioManager = AudioObject.AddComponent<AudioManager>();
            }
            return CurAudioManager;
        }
    }

    /// <summary>
    /// 音乐音量, applied at once to the music source.
    /// </summary>
    public float MusicVolume
    {
        get
        {
            return fMusicVolume;
        }
        set
        {
            fMusicVolume = value;
            MusicSource.volume = fMusicVolume;
        }
    }

    /// <summary>
    /// 音效音量, used by each later PlaySound.
    /// </summary>
    public float SoundVolume
    {
        get
        {
            return fSoundVolume;
        }
        set
        {
            fSoundVolume = value;
            SoundSource.volume = fSoundVolume;
        }
    }

    void Awake()
    {
        MusicSource = gameObject.AddComponent<AudioSource>();
        MusicSource.volume = fMusicVolume;
        SoundSource = gameObject.AddComponent<AudioSource>();
        SoundSource.volume = fSoundVolume;
    }

    /// <summary>
    /// 播放音效 by audio table ID; an ID missing from the table plays nothing.
    /// </summary>
    public void PlaySound(uint AudioID)
    {
        CAudioData AudioData = null;
        if (!CGameDataMgr.Instance.AudioDataMgr.GetAudioData(AudioID, out AudioData))
        {
            return;
        }

        AudioClip Clip = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle).LoadAsset<AudioClip>(AudioData.AudioName);
        SoundSource.PlayOneShot(Clip, SoundVolume);
    }
}
