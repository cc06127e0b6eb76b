using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds from Resources/Sound on one persistent "SoundDrive" object. The
/// "SetSound" pref set to -1 (SettingPage's "off") mutes every sound; any other value plays.
/// </summary>
public static class SoundDrive
{
    static GameObject _go;
    static Dictionary<string, List<AudioSource>> _sounds = new Dictionary<string, List<AudioSource>>();

    static GameObject Go
    {
        get
        {
            if (_go == null)
            {
                _go = new GameObject("SoundDrive");
                Object.DontDestroyOnLoad(_go);
                _sounds.Clear();
            }
            return _go;
        }
    }

    static bool IsMute
    {
        get { return PlayerPrefs.GetInt("SetSound") == -1; }
    }

    /// <summary>
    /// Plays Sound/name. With time above 0 the sound stops after time seconds; otherwise a
    /// one-shot goes when its clip ends and a loop runs until RemoveSound.
    /// </summary>
    public static void Play(string name, float time = -1, float volume = 1, bool loop = false)
    {
        AudioSource source = Go.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Sound/" + name);
        source.volume = volume;
        source.loop = loop;
        source.mute = IsMute;
        source.Play();

        if (!_sounds.ContainsKey(name))
        {
            _sounds[name] = new List<AudioSource>();
        }
        List<AudioSource> list = _sounds[name];
        list.RemoveAll(s => s == null);
        list.Add(source);

        if (time > 0)
        {
            Object.Destroy(source, time);
        }
        else if (!loop)
        {
            Object.Destroy(source, source.clip != null ? source.clip.length : 0);
        }
    }

    /// <summary>
    /// Stops every sound playing under name.
    /// </summary>
    public static void RemoveSound(string name)
    {
        if (!_sounds.ContainsKey(name))
        {
            return;
        }
        foreach (AudioSource source in _sounds[name])
        {
            if (source != null)
            {
                source.Stop();
                Object.Destroy(source);
            }
        }
        _sounds.Remove(name);
    }

    /// <summary>
    /// Applies the "SetSound" pref to the sounds now playing.
    /// </summary>
    public static void InitSound()
    {
        bool mute = IsMute;
        foreach (List<AudioSource> list in _sounds.Values)
        {
            foreach (AudioSource source in list)
            {
                if (source != null)
                {
                    source.mute = mute;
                }
            }
        }
    }
}
