using UnityEngine;
using System;

/// <summary>
/// The maze game's copy of SoundManager: one AudioSource per Sound, looked up by name. A missing
/// name makes Array.Find return null and play throw.
/// </summary>
public class SoundManager_IXBEDOR : MonoBehaviour {
    public Sound[] sounds;
    public static SoundManager_IXBEDOR _soundManager;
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
        Sound s = Array.Find(sounds, Sound => Sound.name == name);
        s.source.Play();
    }

    //按钮音效
    public static void PlayBtn() {
        _soundManager.play("Btn");
    }
}
