/*
 * Plays named audio clips through three AudioSources: two for short effects and one for background
 * music. Clips from the inspector array are indexed by their asset name in a dictionary. The
 * dictionary is rebuilt in OnEnable, or built on the first play call if it is still null. A static
 * flag and Awake keep a single instance alive across scene loads, and later copies destroy
 * themselves. Dispose clears that static state so the copy in the next loaded scene can take over.
 * OncePlay and LoopPlay use the effect sources, LoopPlayBGM and the Play/Pause/Stop calls use the
 * BGM source, and each mute setter covers one group.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 音乐播放控制器类
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManger:MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and cleared only by Dispose; while it is true, every newly awakened
    /// AudioManger destroys its own GameObject.
    /// </summary>
    private static bool isExist;
    
    /// <summary>
    /// Cached instance returned by Instance; Awake sets it to the surviving copy and Dispose resets
    /// it to null.
    /// </summary>
    private static AudioManger _instance;
    /// <summary>
    /// 音效声音资源
    /// </summary>
    [SerializeField]
    private AudioSource m_audioSource;
    /// <summary>
    /// Second effect source, used by OncePlay only while m_audioSource is busy. It is dereferenced
    /// without a null check, so it must be assigned whenever m_audioSource is.
    /// </summary>
    [SerializeField]
    private AudioSource m_audioSourceAssist;

    /// <summary>
    /// 背景声音资源
    /// </summary>
    [SerializeField]
    private AudioSource m_audioSourceBGM;
    

    /// <summary>
    /// 声音资源列表
    /// </summary>
    [SerializeField]
    public AudioClip[] m_audioClips;

    /// <summary>
    /// Keyed by AudioClip.name and filled from m_audioClips, so a clip is played by its asset name.
    /// </summary>
    private Dictionary<string, AudioClip> m_audioClipsDic;       // 声音资源（字典）

    /// <summary>
    /// 单例类定义
    /// </summary>
    public static AudioManger Instance
    {
        get
        {
            // Lazy lookup, so callers can reach the manager even if they run before this
            // component's Awake.
            if (_instance == null)
            {
                // Before Awake has set it, the copy already in the scene is looked up.
                _instance = FindObjectOfType<AudioManger>();
                if (_instance == null)
                {
                    _instance = new AudioManger();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        // The first instance to wake wins and the static state records it.
        if (!isExist)
        {
            // Keeps the manager and its playing BGM alive when scenes change.
            DontDestroyOnLoad(gameObject);
            isExist = true;
            _instance = this;
        }
        else
        {
            // A duplicate, such as the copy inside a scene that is loaded again, removes itself so
            // the surviving manager keeps playing.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Resets only the static state and does not destroy anything. StartLayer.OnBackMenu calls it
    /// and then destroys the object named "AudioManger", so the next scene's copy passes the
    /// isExist check in Awake.
    /// </summary>
    public static void Dispose()
    {
        isExist = false;
        _instance = null;
    }

    /// <summary>
    /// 刚激活时调用
    /// </summary>
    private void OnEnable()
    {
        // Rebuilding on each enable picks up the current contents of m_audioClips.
        InitAudioPlayerList();                           // 初始化
    }

    /// <summary>
    /// 初始化播放列表
    /// </summary>
    private void InitAudioPlayerList()
    {
        m_audioClipsDic = new Dictionary<string, AudioClip>();     // 初始化
        m_audioClipsDic.Clear();                                   // 清空万一有呢～

        if (m_audioClips != null && m_audioClips.Length > 0)
        {
            for (int i = 0; i < m_audioClips.Length; i++)
            {
                // Dictionary.Add throws on a second clip with the same name, and a null array
                // entry throws on .name, so the array must hold distinct, non-null clips.
                m_audioClipsDic.Add(m_audioClips[i].name, m_audioClips[i]);
            }
        }
    }
    
    /// <summary>
    /// 播放函数（单次播放，副本中只有一个播放器能播放）
    /// </summary>
    /// <param name="clipName">声音剪辑的名字</param>
    /// <param name="volume">声音的相对大小</param>
    public void OncePlay(string clipName, float volume = 1)
    {
        // Covers calls that arrive before OnEnable has run.
        if (m_audioClipsDic == null)                                // 如果播放器列表为空
        {
            InitAudioPlayerList();                                 // 则初始化播放器列表
        }

        if (m_audioClipsDic.ContainsKey(clipName))                  // 如果播放器列表存在此剪辑名字
        {
            if (m_audioSource)
            {
                // If the main source is still playing, the assist source takes the clip. With both
                // busy, a third call restarts the assist source and cuts off the second sound, so
                // at most two effects overlap.
                if (m_audioSource.isPlaying)
                {
                    m_audioSourceAssist.clip = m_audioClipsDic[clipName];
                    m_audioSourceAssist.volume = volume;
                    m_audioSourceAssist.loop = false;
                    m_audioSourceAssist.Play();
                }
                else
                {
                    m_audioSource.clip = m_audioClipsDic[clipName];
                    m_audioSource.volume = volume;
                    m_audioSource.loop = false;
                    m_audioSource.Play();
                }
            }
            else
            {
                Debug.Log("找不到播放器！:");
            }
        }
        else                                                       // 如果播放器列表中没有此剪辑名字
        {
            Debug.Log("当前播放列表中不存在要播放的音频文件！！！");
        }
    }

    /// <summary>
    /// Loops a clip on the main effect source. While that loop runs, m_audioSource.isPlaying stays
    /// true, so every OncePlay call goes to the assist source. If m_audioSource is missing, the
    /// call does nothing.
    /// </summary>
    public void LoopPlay(string clipName, float volume = 1)
    {
        if (m_audioClipsDic == null)                                // 如果播放器列表为空
        {
            InitAudioPlayerList();                                 // 则初始化播放器列表
        }

        if (m_audioClipsDic.ContainsKey(clipName))                  // 如果播放器列表存在此剪辑名字
        {
            if (m_audioSource)
            {
                m_audioSource.clip = m_audioClipsDic[clipName];
                m_audioSource.volume = volume;
                m_audioSource.loop = true;
                m_audioSource.Play();
            }
        }
        else                                                       // 如果播放器列表中没有此剪辑名字
        {
            Debug.Log("当前播放列表中不存在要播放的音频文件！！！");
        }
    }


    /// <summary>
    /// 循环播放函数（背景音乐）
    /// </summary>
    /// <param name="clipName">声音剪辑的名字</param>
    /// <param name="volume">声音的相对大小</param>
    public void LoopPlayBGM(string clipName, float volume = 1)
    {
        if (m_audioClipsDic == null)                                // 如果播放器列表为空
        {
            InitAudioPlayerList();                                 // 则初始化播放器列表
        }

        if (m_audioClipsDic.ContainsKey(clipName))                  // 如果播放器列表存在此剪辑名字
        {
            // Replaces whatever BGM clip is set and restarts playback from the beginning, with
            // looping on.
            if (m_audioSourceBGM)
            {
                m_audioSourceBGM.clip = m_audioClipsDic[clipName];
                m_audioSourceBGM.volume = volume;
                m_audioSourceBGM.loop = true;
                m_audioSourceBGM.Play();
            }
        }
        else                                                       // 如果播放器列表中没有此剪辑名字
        {
            Debug.Log("当前播放列表中不存在要播放的音频文件！！！");
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void Play()
    {
        // Play, Pause and Stop act on the BGM source's current clip. Pause keeps the position and
        // Stop resets it.
        if (m_audioSourceBGM)
        {
           m_audioSourceBGM.Play();
        }
    }

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public void Pause()
    {
        if (m_audioSourceBGM)
        {
            m_audioSourceBGM.Pause();
        }
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void Stop()
    {
        if (m_audioSourceBGM)
        {
            m_audioSourceBGM.Stop();
        }
    }

    /// <summary>
    /// Mutes only the BGM source; StartLayer's sound button and its saved SoundStatus drive it.
    /// </summary>
    public void SetAudioMute(bool mute)
    {
        if (m_audioSourceBGM)
        {
            if (mute)
            {
               m_audioSourceBGM.mute = true;
               Debug.Log("音乐:静音");
            }
            else
            {
                m_audioSourceBGM.mute = false;
                Debug.Log("音乐:正常");
            }
        }
    }

    /// <summary>
    /// Mutes both effect sources together. Only m_audioSource is checked before the assist source
    /// is touched.
    /// </summary>
    public void SetMusicMute(bool mute)
    {
        if (m_audioSource)
        {
            if (mute)
            {
                m_audioSource.mute = true;
                m_audioSourceAssist.mute = true;
                Debug.Log("音效:静音");

            }
            else
            {
                m_audioSource.mute = false;
                m_audioSourceAssist.mute = false;
                Debug.Log("音效:正常");
            }
        }
    }
}
