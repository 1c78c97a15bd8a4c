/*
 * Plays named audio clips. Awake gives each Sound entry its own AudioSource on this object,
 * copying the entry's clip, volume, pitch and loop. play and stop look the entry up by name. The
 * first instance is kept in _soundManager and survives scene loads.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Sound  {
    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;
    [Range(0f, 1f)]
    public float pitch;

    [HideInInspector]
    public AudioSource source;
    public bool loop;
}

public class SoundManager : MonoBehaviour {
    public Sound[] sounds;
    public static SoundManager _soundManager;
    void Awake() {       //单例模式确保没有两个实例
        if (_soundManager == null) {
            _soundManager = this;
        } else {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        foreach (Sound s in sounds) {

            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;


        }
    }

    public void play(string name) {
        // Array.Find returns the first entry with this name, so a later entry with the same name
        // is never played.
        Sound s = Array.Find(sounds, Sound => Sound.name == name);
        s.source.Play();
    }
    public void stop(string name) {
        Sound s = Array.Find(sounds, Sound => Sound.name == name);
        s.source.Stop();
    }
}
