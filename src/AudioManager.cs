/*
 * Keeps two AudioSources at one shared volume driven by a UI Slider. Start pushes the default 0.1
 * into both sources and the slider, and AdjustVoice copies a slider's value into both.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 音乐管理器
/// 1音乐播放管理
/// 2音乐切换
/// 3音乐暂停
/// 4声音调节
/// </summary>
public class AudioManager : MonoBehaviour {
    public AudioSource audio;
    public AudioSource audio1;
    public Slider slider;
    private float volume = 0.1f;

    void Start () {
        audio1.volume = volume;
        audio.volume = volume;
        slider.value = volume;
    }
	
	void Update () {
	
	}
    /// <summary>
    /// 播放音乐
    /// </summary>
    public void OpenAudio()
    {
        audio.Play();
    }
    /// <summary>
    /// 调节声音
    /// </summary>
    public void AdjustVoice(Slider ggg)
    {
        Debug.Log("gggggggggggggggg"+ggg.value);
        // Both sources always receive the same value.
        volume = ggg.value;
        audio1.volume = volume;
        audio.volume = volume;
    }
}
