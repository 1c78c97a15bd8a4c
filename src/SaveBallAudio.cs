/*
 * Holds five AudioSource references in static fields, found by child name in Awake, and plays them
 * on request. Awake also keeps the object alive across scene loads. PlayAudioSpeed and
 * PlayAudioSmash also query ad readiness for three slots and record the time elapsed since
 * CurStartTime in delaTime, and PlayAudioSpeed also clears PlayerInvincible. The Instance getter
 * creates an object with new when none is cached; because the sources are static, they come from
 * whichever object ran Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 音频状态：
/// </summary>
public class SaveBallAudio : MonoBehaviour
{
    private bool isAudio;

    static SaveBallAudio _instance;
    public static SaveBallAudio Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SaveBallAudio();
            }
            return _instance;
        }
    }

    static AudioSource AudioSpeed;//冲刺音效
    static AudioSource AudioColor;//变色音效
    static AudioSource AudioBut;//按钮音效
    static AudioSource AudioSmash;//死亡碎裂音效
    static AudioSource AudioDiamond;//吸取星星音效
    public static DateTime CurStartTime;
    public static DateTime LastEndTime;
    public static TimeSpan delaTime;
    private Dictionary<string, string> Attributes;

    private void Awake()
    {
        if (!isAudio)
        {
            DontDestroyOnLoad(gameObject);
            isAudio = true;
        }

        // Each child must exist under these names, or Find returns null and GetComponent throws.
        AudioSpeed = transform.Find("AudioSpeed").GetComponent<AudioSource>();
        AudioColor = transform.Find("AudioColor").GetComponent<AudioSource>();
        AudioBut = transform.Find("AudioBut").GetComponent<AudioSource>();
        AudioSmash = transform.Find("AudioSmash").GetComponent<AudioSource>();
        AudioDiamond = transform.Find("AudioDiamond").GetComponent<AudioSource>();
    }

    //冲刺音效
    public void PlayAudioSpeed()
    {
        ADManager.Instance.IsAdReady("level_fail_mfzs");
        ADManager.Instance.IsAdReady("skin");
        ADManager.Instance.IsAdReady("dj_mfzs");
        Debug.Log("冲刺音效");
        AudioSpeed.Play();

        LastEndTime = DateTime.Now;
        // CurStartTime is not set in this class; delaTime is measured from whatever value it
        // holds.
        delaTime = LastEndTime - CurStartTime;
        Debug.Log("_____________________成功用时" + delaTime);

        SaveDataManager.Instance.PlayerInvincible = false;
    }

    //变色音效
    public void PlayAudioColor()
    {
        Debug.Log("变色音效");
        // The guard skips playing when no source has been assigned, e.g. before any Awake has run.
        if (AudioColor)
        {
            AudioColor.Play();
        }
    }

    //按钮音效
    public void PlayAudioBut()
    {
        Debug.Log("按钮音效");
        if (AudioBut)
        {
            AudioBut.Play();
        }
    }

    //死亡碎裂音效
    public void PlayAudioSmash()
    {
        Debug.Log("死亡碎裂音效");
        ADManager.Instance.IsAdReady("level_fail_mfzs");
        ADManager.Instance.IsAdReady("skin");
        ADManager.Instance.IsAdReady("dj_mfzs");
        if (AudioSmash)
        {
            AudioSmash.Play();
        }
        LastEndTime = DateTime.Now;
        delaTime = LastEndTime - CurStartTime;
        Debug.Log("_____________________失败用时" + delaTime);
    }

    //吸取星星音效
    public void PlayAudioDiamond()
    {
        Debug.Log("吸取星星音效");
        if (AudioDiamond)
        {
            AudioDiamond.Play();
        }
    }
}
