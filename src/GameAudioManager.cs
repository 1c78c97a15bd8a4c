using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sounds: the looping background music (loopBgm) and one source per sound name, playing the
/// clip Resources "Audio/&lt;name&gt;".
/// </summary>
public class GameAudioManager : MonoBehaviour
{
    public AudioSource loopBgm;

    public float fadeOutTime = 1f;

    private readonly Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

    private static GameAudioManager instance;

    public static GameAudioManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(GameAudioManager)) as GameAudioManager;
                if (!instance)
                    Debug.Log("Can not find GameAudioManager instance");
            }
            return instance;
        }
    }

    public void PlaySingleAudio(string audioName)
    {
        AudioSource source;
        if (!sources.TryGetValue(audioName, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = Resources.Load<AudioClip>("Audio/" + audioName);
            sources.Add(audioName, source);
        }
        source.Play();
    }

    public void StopSingleAudio(string audioName)
    {
        AudioSource source;
        if (sources.TryGetValue(audioName, out source))
        {
            source.Stop();
        }
    }

    public bool IsPlayingMusic(string audioName)
    {
        AudioSource source;
        return sources.TryGetValue(audioName, out source) && source.isPlaying;
    }

    /// <summary>
    /// Lowers the music to silence over fadeOutTime (real time, so a paused game still fades) and stops it.
    /// </summary>
    public void FadeOutBgm()
    {
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        float from = loopBgm.volume;
        for (float t = 0; t < fadeOutTime; t += Time.unscaledDeltaTime)
        {
            loopBgm.volume = from * (1 - t / fadeOutTime);
            yield return null;
        }
        loopBgm.volume = 0;
        loopBgm.Stop();
    }
}
