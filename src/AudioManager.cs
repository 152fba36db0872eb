/*
 * Plays looping background music on one AudioSource and sound effects on a fixed pool of
 * AudioSources added to this object. Init must run before any other call: it loads mute flags and
 * volumes from PlayerPrefs and builds the pool. An effect takes the first idle source, moves to
 * playList while a coroutine plays it, and returns to idleList once the clip has ended. Mute flags
 * block new playback, while volumes at or below zero mute the sources themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : Manager<AudioManager>
{
    /// <summary>
    /// Upper bound on simultaneous effects; an eleventh concurrent Play is dropped with a warning.
    /// </summary>
    public const int MAXIMUM_EFFECT_CNT = 10;
    AudioListener audioListener;

    AudioSource bgmSource;
    
    List<AudioSource> playList;
    List<AudioSource> idleList;

    ResourceLibrary<AudioClip> audioLibrary;

    float bgmVolume = 1.0f;
    float etcVolume = 1.0f;
    
    bool bgmMute;
    bool etcMute;

    public bool IsBGMOn
    {
        get
        {
            return !bgmMute;
        }
    }
    public bool IsEFXOn
    {
        get
        {
            return !etcMute; 
        }
    }

    /// <summary>
    /// Locks block new playback like mute does, but they are not saved and do not stop what is
    /// already playing.
    /// </summary>
    bool bgmLock;
    bool fxLock;       


    public void Init()
    {
        audioLibrary = new ResourceLibrary<AudioClip>(5, "Audio");

        //Off가 0 On이 1
        bgmMute = PlayerPrefs.GetInt("BGM_ON", 1) == 0;
        etcMute = PlayerPrefs.GetInt("ETC_ON", 1) == 0;

        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.volume = bgmVolume;
        bgmSource.loop = true;
        bgmSource.mute = false;

        playList = new List<AudioSource>();
        idleList = new List<AudioSource>();
        
        for(int i = 0; i < MAXIMUM_EFFECT_CNT; i++)
        {
           AudioSource source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.enabled = false;
            source.volume = etcVolume;
            source.mute = false;
            idleList.Add(source);
        }

        // Volumes are applied after the pool exists, since SetEtcVolume walks both lists.
        SetBgmVolume(PlayerPrefs.GetFloat("BGM_VOLUME", 1));
        SetEtcVolume(PlayerPrefs.GetFloat("EFX_VOLUME", 1));


        DontDestroyOnLoad(gameObject);

    }
    public void SetBgmVolume(float volume)
    {
        bgmSource.volume = volume;
        // This sets only the source's mute, not bgmMute, so a zero volume keeps the track running
        // silently and PlayBGM still accepts new clips.
        bgmSource.mute = volume <= 0;
    }
    public void SetEtcVolume(float volume)
    {
        bool mute = volume <= 0;
        // Both lists are updated so each source keeps the volume after moving between them. Volume
        // is not saved here; Init reads BGM_VOLUME and EFX_VOLUME.
        for (int i = 0; i < playList.Count; i++)
        {
            playList[i].volume = volume;
            playList[i].mute = mute;
        }
        for (int i = 0; i < idleList.Count; i++)
        {
            idleList[i].volume = volume;
            idleList[i].mute = mute;
        }
    }
    AudioClip curBGM = null;
    public void PlayBGM(AudioClip bgm)
    {
        // Requesting the current clip again is ignored, so it keeps playing from its position;
        // StopBGM clears curBGM so the same clip can restart.
        if (bgmMute || bgmLock || bgm == null || bgm == curBGM)
            return;

        curBGM = bgm;
        bgmSource.Stop();
        bgmSource.clip = bgm;
        bgmSource.Play();
    }

    /// <param name="bgmName">BGM/bgmName</param>
    public void PlayBGM(string bgmName)
    {
        var auioPath = string.Format("BGM/{0}", bgmName);
        var audioClip = audioLibrary.GetItem(auioPath);

        if (bgmLock)
            return;

        PlayBGM(audioClip);
    }

    public void SetBGMLock(bool isLock)
    {
        bgmLock = isLock;
    }
    public void SetFXLock(bool isLock)
    {
        fxLock = isLock;
    }

    void PreLoadClip(string filePath)
    {
        // Called only for what GetItem does inside the library; the returned clip is dropped.
        audioLibrary.GetItem(filePath);

    }

    public void PreLoadBGM(string bgmName)
    {
        PreLoadClip(string.Format("BGM/{0}", bgmName));
    }
    public void PreLoadFX(string fxName)
    {
        PreLoadClip(string.Format("FX/{0}", fxName));
    }
    public void StopBGM()
    {
        curBGM = null;
        bgmSource.Stop();
    }

    /// <summary>
    /// 선택할때
    /// </summary>
    public void SetBGMOn(bool isOn)
    {
        bgmMute = !isOn;
        // Turning music back on does not restart it; a later PlayBGM call is needed.
        if(bgmMute)
            StopBGM();
        else
        {
                  
        }
            PlayerPrefs.SetInt("BGM_ON", isOn? 1 : 0);
    }

    public void SetETCOn(bool isOn)
    {
        // Effects already playing continue; only new Play calls are blocked.
        etcMute = !isOn;
        PlayerPrefs.SetInt("ETC_ON", isOn? 1 : 0);
    }

    public void Play(AudioClip clip)
    {
        if (etcMute || fxLock || clip == null)
            return;

        if(idleList.Count < 1)
        {
            Debug.LogWarning("SOUND MANAGER");
            return;
        }

        // Takes the first idle source; when all 10 are busy, the sound is skipped rather than
        // cutting another one off.
        AudioSource source = idleList[0];
        idleList.Remove(source);

        StartCoroutine(SoundPlay(source, clip));
    }

    /// <param name="clipName">FX/clipName</param>
    public void Play(string clipName)
    {
        var path = string.Format("FX/{0}", clipName);
        var audioClip = audioLibrary.GetItem(path);


        if (fxLock)
            return;

        Play(audioClip);
    }

    IEnumerator SoundPlay(AudioSource source, AudioClip clip)
    {
        playList.Add(source);
        source.enabled = true;
        source.clip = clip;
        source.PlayOneShot(clip);
        // After waiting the clip's length, it keeps polling each frame while the source still
        // reports playing, and only then releases the source.
        yield return new WaitForSeconds(clip.length);
        while (source.isPlaying)
            yield return new WaitForEndOfFrame();

        playList.Remove(source);
        idleList.Add(source);
        source.enabled = false;
    }
}
