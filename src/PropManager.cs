/*
 * Runs the in-play prop panel. Enabling it halts the player by clearing CannonController.start and
 * shows the skin stored under CurUseSkinIndex. The video button pauses music and asks ADManager to
 * open an ad. The public videoReward and videoFail resume music, set start back to true and hide
 * the panel, and videoReward also grants ten balls. Skip does the same without music or balls.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropManager : MonoBehaviour {
    private static PropManager _instance;
    public static PropManager Instance {
        get {
            if (_instance == null)
            {
                _instance = new PropManager();
            }
            return PropManager._instance;
        }
    }
    void Awake()
    {
        // Each Awake makes this scene component the shared instance.
        _instance = this;
    }
    public Image star;
    public Image skin;
    public Button videoBtn;
    public Button skipBtn;
    public CannonController player;

    public Sprite[] skinSprites;
    // Start is called before the first frame update
    void Start()
    {
        videoBtn.onClick.AddListener(videoBtnClick);
        skipBtn.onClick.AddListener(skipBtnClick);
    }
    private void OnEnable()
    {
        player.start = false;
        setDefaultSkinShow();
    }

    private void setDefaultSkinShow()
    {
        int index = PlayerPrefs.GetInt("CurUseSkinIndex", 0);
        // The stored index is used unchecked, so skinSprites must cover every index that can be
        // saved.
        skin.sprite = skinSprites[index];
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /**
     *点击视频按钮，播放广告 
     */
    public void videoBtnClick()
    {
        BGMusic.PauseMusic();
        ADManager.Instance.OpenAd("dj_mfzs");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "ppdfk_AD_dj");
    }

    /**
     *广告播放完毕，奖励10个球 
     */
    public void videoReward()
    {
        BGMusic.ResumeMusic();
        player.AddBalls(10);
        player.start = true;
        this.gameObject.SetActive(false);
    }

    public void videoFail()
    {
        BGMusic.ResumeMusic();
        player.start = true;
        this.gameObject.SetActive(false);
    }

    /**
     *点击跳过按钮 
     */
    public void skipBtnClick()
    {
        player.start = true;
        this.gameObject.SetActive(false);
    }
}
