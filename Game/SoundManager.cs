/*
 * Owns two AudioSources on a persistent object: BgAS loops single clips, and EffAS plays
 * overlapping one-shots. Init must run before any playback, because every play and volume call
 * returns early while a source is null. Init restores the mute and vibration settings from stored
 * preferences, then loads every clip listed in GameStaticDataManager.audioDataDic. Callers pass
 * the static IDs below, and these are looked up against each clip's Index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{
    private static string MusicOpen = "MusicOpen";
    private const string MusicVolume = "MusicVolume";
    private const string AudioOpen = "AudioOpen";
    private const string AudioVolume = "AudioVolume";

    [HideInInspector]
    public AudioSource BgAS;
    [HideInInspector]
    public AudioSource EffAS;

    private Dictionary<int, AudioClip> clipDic = new Dictionary<int, AudioClip>();

    /// <summary>
    /// These IDs are matched against the Index field of the audio data entries, not against the
    /// dictionary's keys.
    /// </summary>
    public static int Button_Click = 1001;
    public static int Button_Delete = 1002;
    public static int Button_DrawCard = 1003;
    public static int GameBGM = 1004;
    public static int Button_Repeal = 1005;
    public static int Button_Tab = 1006;
    public static int Card_Boom = 1007;
    public static int PlaceCard = 1008;
    public static int MergerCard = 1009;
    
    public static int Cool = 1010;
    public static int Nice = 1011;
    public static int Great = 1012;
    public static int Super = 1013;
    public static int LevelUp = 1014;


    private int bgMusicIndex = 0;
    private int bgFightMusicIndex = 0;

    private bool isOpenShock = false;

    public void Init()
    {
        DontDestroyOnLoad(gameObject);
        BgAS = gameObject.AddComponent<AudioSource>();
        BgAS.loop = true;
        BgAS.spatialBlend = 0;

        EffAS = gameObject.AddComponent<AudioSource>();
        EffAS.spatialBlend = 0;

        InitSet();
        LoadClip();
    }

    private void InitSet()
    {
        // A source is unmuted only when its preference value is exactly 1. BgAS follows
        // "SoundOpen" and EffAS follows "MusicOpen".
        bool sopen = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("SoundOpen") == 1;
        bool mopen = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("MusicOpen") == 1;
        BgAS.mute = !sopen;
        EffAS.mute = !mopen;

        isOpenShock = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ShockOpen") == 1;
    }

    /// <summary>
    /// 加载音频库
    /// </summary>
    public void LoadClip()
    {
        string path = string.Empty;
        string resources = string.Empty;
        AudioClip clip;
        // Clips are loaded from "Path/Resource" under Resources. A missing asset is stored as
        // null, and a repeated Index makes Add throw, including when LoadClip is called a second
        // time.
        foreach (int key in GameStaticDataManager.audioDataDic.Keys)
        {
            path = GameStaticDataManager.audioDataDic[key].Path;
            resources = GameStaticDataManager.audioDataDic[key].Resource;
            clip = Resources.Load<AudioClip>(string.Format("{0}/{1}", path, resources));
            clipDic.Add(GameStaticDataManager.audioDataDic[key].Index, clip);
        }
    }

    public AudioClip GetAudioClipBaseIndex(int _index)
    {
        // Unknown IDs give null, which the play methods treat as nothing to play.
        if (clipDic.Count <= 0 || !clipDic.ContainsKey(_index))
        {
            return null;
        }
        return clipDic[_index];
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="_index"></param>
    public void PlaySound(int _index)
    {
        PlaySound(GetAudioClipBaseIndex(_index));
    }

    public void PlaySound(AudioClip _clip)
    {
        if (BgAS == null) { return; }

        if (_clip == null) { return; }

        // The clip is assigned even while muted, so a later SetSoundOpen(true) starts this clip.
        BgAS.clip = _clip;
        if (BgAS.mute) { return; }
        BgAS.Play();
    }

    public void PlayMusic(int _index)
    {
        PlayMusic(GetAudioClipBaseIndex(_index));
    }

    public void PlayMusic(AudioClip _clip)
    {
        if (EffAS == null) { return; }
        if (_clip == null) { return; }

        // Muted one-shots are dropped rather than queued.
        if (EffAS.mute) { return; }

        EffAS.PlayOneShot(_clip);
    }

    public void SetSoundVolume(float _vol)
    {
        if (BgAS == null) { return; }
        BgAS.volume = _vol;
    }


    public void SetMusicVolume(float _vol)
    {
        if (EffAS == null) { return; }
        EffAS.volume = _vol;
    }

    public void SetSoundOpen(bool _open)
    {
        if (BgAS == null) { return; }
        BgAS.mute = !_open;
        if (BgAS.mute) { return; }
        BgAS.Play();
    }

    public void SetMusicOpen(bool _open)
    {
        if (EffAS == null) { return; }
        // Stopping before muting cuts off any one-shots that are already playing.
        if (!_open) { EffAS.Stop(); }
        EffAS.mute = !_open;
    }

    /// <summary>
    /// Vibrates the handheld device only when vibration was enabled from preferences or by
    /// SetShcokOpen.
    /// </summary>
    public void PlayShcok()
    {
        if (!isOpenShock) { return; }

        Handheld.Vibrate();
    }

    public void SetShcokOpen(bool _open)
    {
        isOpenShock = _open;

    }
}
