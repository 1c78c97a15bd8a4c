/*
 * Starts its object's AudioSource and keeps it in a static field, so the static methods can pause
 * and resume it.
 */
using UnityEngine;

/// <summary>
/// 砰砰打方块的背景音乐：看视频时暂停，看完接着放
/// </summary>
public class BGMusic : MonoBehaviour
{
    static AudioSource music;

    void Start()
    {
        music = GetComponent<AudioSource>();
        music.Play();
    }

    public static void PauseMusic()
    {
        if (music) music.Pause();
    }

    public static void ResumeMusic()
    {
        if (music) music.UnPause();
    }
}
