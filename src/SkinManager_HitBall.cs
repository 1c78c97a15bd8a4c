/*
 * Drives the ball-skin panel and keeps its state in PlayerPrefs. ItemIsHave<n> and ItemIsNew<n>
 * hold flags as the strings "true" or "false", CurSelectSkinIndex holds the highlighted item and
 * CurUseSkinIndex the equipped one. Enabling the panel fills item0, item1 and so on with
 * skinSprites. setItemSelect records a selection and useBtnClick equips it through ButtonCanvas.
 * The video button opens a "skin" ad whose reward path is rewardSkin, which grants the selected
 * skin and swaps the video button for the use button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinManager_HitBall : MonoBehaviour
{
    private static SkinManager_HitBall _instance;
    public static SkinManager_HitBall Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SkinManager_HitBall();
            }
            return SkinManager_HitBall._instance;
        }
    }
    void Awake()
    {
        _instance = this;
    }

    //使用按钮
    public GameObject btnUse;
    //视频按钮
    public GameObject btnVideo;
    //当前选中按钮
    public ButtonCanvas btnCanvas;

    public Sprite[] skinSprites;

    //当前选中的小球皮肤索引
    private int curSelectSkinIndex;

    public Button Yinsi;

    private bool isSetdDefaultSkin;

    private void OnEnable()
    {
        ADManager.Instance.IsAdReady("skin");

        initSkins();
    }

    // Start is called before the first frame update
    void Start()
    {
        btnUse.GetComponent<Button>().onClick.AddListener(useBtnClick);
        btnVideo.GetComponent<Button>().onClick.AddListener(videoBtnClick);
        Yinsi.onClick.AddListener(YinSiZhengCe);
    }
    
    //点击隐私政策
    void YinSiZhengCe()
    {
        Debug.Log("点击到了隐私政策");
        AndroidManager.OpenPrivacyPolicy();
    }

    //初始化皮肤
    private void initSkins()
    {
        // Items are found by global name, so active objects named item0 to item(Length-1) must
        // exist. GameObject.Find doesn't return inactive objects.
        for (int i = 0; i < skinSprites.Length; i++)
        {
            string itemName = "item" + i;
            GameObject.Find(itemName).transform.Find("skin").GetComponent<Image>().sprite = skinSprites[i];
            GameObject.Find(itemName).transform.Find("skin").gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetDefaultSkin()
    {
        // The stored flag makes the grant below run only once, even if this method is called again
        // later.
        isSetdDefaultSkin = GetBool("IsSetdDefaultSkin");
        if (isSetdDefaultSkin == false)
        {
            // Skin 0 is granted as already seen, and skin 1 is granted and marked new.
            setSkin(0, false);
            setSkin(1, true);
            SetBool("IsSetdDefaultSkin", true);
        }
    }

    private void setSkin(int skinIndex, bool isNew)
    {
        SetBool("ItemIsHave" + skinIndex, true);
        SetBool("ItemIsNew" + skinIndex, isNew);
    }

    //点击使用
    private void useBtnClick()
    {
        // Equips the index last stored by setItemSelect, defaulting to 0, and saves it as
        // CurUseSkinIndex, which PropManager reads to show the skin.
        curSelectSkinIndex = PlayerPrefs.GetInt("CurSelectSkinIndex", 0);
        btnCanvas.setBallSkin(curSelectSkinIndex);
        //隐藏new
        SetBool("ItemIsNew" + curSelectSkinIndex, false);
        PlayerPrefs.SetInt("CurUseSkinIndex", curSelectSkinIndex);
        this.gameObject.SetActive(false);
    }

    public void homeBtnClick()
    {
        this.gameObject.SetActive(false);
    }

    //点击视频按钮
    private void videoBtnClick()
    {
        ADManager.Instance.OpenAd("skin");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "ppdfk_AD_skin");
        BGMusic.PauseMusic();
    }

    //发放皮肤
    public void rewardSkin()
    {
        // Grants the current selection, marks it new, shows its tip and hides its mask. Music
        // resumes here because videoBtnClick paused it.
        curSelectSkinIndex = PlayerPrefs.GetInt("CurSelectSkinIndex", 0);
        SetBool("ItemIsHave" + curSelectSkinIndex, true);
        btnVideo.SetActive(false);
        btnUse.SetActive(true);
        SetBool("ItemIsNew" + curSelectSkinIndex, true);
        BGMusic.ResumeMusic();
        //隐藏mask
        GameObject itemGo = GameObject.Find("item" + curSelectSkinIndex);
        itemGo.transform.Find("tip").gameObject.SetActive(true);
        itemGo.transform.Find("mask").gameObject.SetActive(false);
    }

    //取消上一个选中，记录新的选中索引
    public void setItemSelect(int index)
    {
        // Only the old item's select marker is cleared; this method doesn't turn on the marker for
        // index.
        int oldIndex = PlayerPrefs.GetInt("CurSelectSkinIndex", 0);
        GameObject.Find("item" + oldIndex).transform.Find("select").gameObject.SetActive(false);
        PlayerPrefs.SetInt("CurSelectSkinIndex", index);
    }

    public void closeSkinPanel()
    {
        BGMusic.ResumeMusic();
        this.gameObject.SetActive(false);
    }
    
    public void setBtnVideo(bool bl)
    {
        btnVideo.SetActive(bl);
    }

    /// <summary>
    /// Any stored value other than exactly "true", including a missing key, reads as false.
    /// </summary>
    public static bool GetBool(string str)
    {
        string s = PlayerPrefs.GetString(str, "false");
        if (s == "true") return true;
        return false;
    }

    public static void SetBool(string str, bool bl)
    {
        if (bl) PlayerPrefs.SetString(str, "true");
        else PlayerPrefs.SetString(str, "false");
    }
}
