/*
 * Plays and stops one AudioSource used for the ball-rolling sound, reached through a lazily found
 * static instance. Playing is gated by the main menu's SoundSwitch flag.
 */
using UnityEngine;

public class AudioManagerSelf : MonoBehaviour
{
    public MainMenuViewModel mainMenuViewModel;
    public AudioSource effect;

    private static AudioManagerSelf instance;
    /// <summary>
    /// The first read searches the scene with FindObjectOfType and caches the result. If none
    /// exists, it logs and returns null.
    /// </summary>
    public static AudioManagerSelf Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(AudioManagerSelf)) as AudioManagerSelf;

                if (!instance)
                {
                    Debug.Log("Can not find AudioManagerSelf instance.");
                }
            }
            return instance;
        }
    }



    public void PlayBallRollingEffect()
    {
        if (!mainMenuViewModel.SoundSwitch) return;
        effect.Play();
    }
    public void StopBallRollingEffect()
    {
        effect.Stop();
    }

    public void SetEffectMute(bool isMute)
    {
        effect.mute = !isMute;
    }

    public void SetEffectNotMute()
    {
        effect.mute = false;
    }

    public bool IsEffectPlay()
    {
        return effect.isPlaying;
    }
}
