using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's clips from Resources/Audio: one source for the background music and one source
/// per sound effect name. Lives over scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public const string AudioRoot = "Audio/";

    public enum AudioType
    {
        sfx,
        bg,
    }

    protected static AudioManager _inst = null;
    public static AudioManager Instance
    {
        get
        {
            if (_inst == null)
            {
                GameObject obj = new GameObject("__AudioManager");
                DontDestroyOnLoad(obj);
                _inst = obj.AddComponent<AudioManager>();
            }
            return _inst;
        }
    }

    protected AudioSource BgSource;
    protected string BgName;
    protected bool BgLoop;
    protected float BgVolume;
    protected Dictionary<string, AudioSource> SfxSources = new Dictionary<string, AudioSource>();

    /// <summary>
    /// A background clip replaces the one playing, unless it is the same clip. A sound effect with
    /// allowRestart false is left alone while it is still playing.
    /// </summary>
    public void PlayClip(string name, AudioType type, bool loop = false, float volume = 1f, bool allowRestart = true)
    {
        AudioSource source;
        if (type == AudioType.bg)
        {
            BgName = name;
            BgLoop = loop;
            BgVolume = volume;
            if (!MusicOn)
            {
                return;
            }
            if (BgSource == null)
            {
                BgSource = gameObject.AddComponent<AudioSource>();
            }
            source = BgSource;
            if (source.isPlaying && source.clip != null && source.clip.name == name)
            {
                return;
            }
        }
        else
        {
            if (!SoundOn)
            {
                return;
            }
            if (!SfxSources.TryGetValue(name, out source))
            {
                source = gameObject.AddComponent<AudioSource>();
                SfxSources.Add(name, source);
            }
            if (!allowRestart && source.isPlaying)
            {
                return;
            }
        }
        source.Stop();
        source.clip = Resources.Load<AudioClip>(AudioRoot + name);
        source.loop = loop;
        source.volume = volume;
        source.Play();
    }

    /// <summary>
    /// Background music setting, kept in PlayerPrefs. Turning it on plays the last music again.
    /// </summary>
    public bool MusicOn
    {
        get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("MusicOn", value ? 1 : 0);
            if (!value)
            {
                stopBg();
            }
            else if (BgName != null)
            {
                PlayClip(BgName, AudioType.bg, BgLoop, BgVolume);
            }
        }
    }

    /// <summary>
    /// Sound effects setting, kept in PlayerPrefs. Turning it off stops the effects playing.
    /// </summary>
    public bool SoundOn
    {
        get { return PlayerPrefs.GetInt("SoundOn", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("SoundOn", value ? 1 : 0);
            if (!value)
            {
                StopAllSfx();
            }
        }
    }

    public void StopClip(string name)
    {
        AudioSource source;
        if (SfxSources.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }

    public void stopBg()
    {
        if (BgSource != null)
        {
            BgSource.Stop();
        }
    }

    public void StopAllSfx()
    {
        foreach (AudioSource source in SfxSources.Values)
        {
            source.Stop();
        }
    }
}
