/*
 * Runs one round: playBtnClick lets the cannon fire, and Update declares a win when no GlassPieces
 * remain, or a loss when no balls are left to fire or in flight. A loss waits on the revive query;
 * Update opens the revive panel once hasVideo turns true, and ReviveGame or PostLose ends the
 * wait. Instance is set in Awake so other scripts can call back in, and both the home button and
 * the BackMenu event return to the hub scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 砰砰打方块的界面：开始游戏时问开局道具（送球），玻璃全碎算赢，
/// 球打完并都落地后问复活视频：有视频就给复活机会，没有就失败。
/// </summary>
public class ButtonCanvas : MonoBehaviour
{
    //复活视频准备好了（AdEvent_HitBall 设置）
    public static bool hasVideo;
    public static ButtonCanvas Instance;

    public CannonController cannon;
    public GameObject menuPanel;
    public GameObject winPanel;
    public GameObject losePanel;
    //复活面板
    public GameObject timerPanel;
    //开局道具面板
    public GameObject propPanel;
    public GameObject skinPanel;
    //小球皮肤，和皮肤面板的顺序一样
    public Material[] ballSkins;

    private bool win;
    private bool lose;
    //结算界面下的原生广告
    private PpdfkYuan yuan;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        skinPanel.GetComponent<SkinManager_HitBall>().SetDefaultSkin();
        setBallSkin(PlayerPrefs.GetInt("CurUseSkinIndex", 0));
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    void OnDestroy()
    {
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }

    //合集退出框的退出，和结算界面的主页按钮一样回合集
    void BackMenu(object _data)
    {
        homeBtnClick();
    }

    void Update()
    {
        if (lose && hasVideo)
        {
            // Cleared at once so each report opens the revive panel one time only.
            hasVideo = false;
            timerPanel.SetActive(true);
        }
        // Once win or lose is set, the checks stop until ReviveGame clears lose.
        if (!cannon.start || win || lose) return;
        if (FindObjectsOfType<GlassPieces>().Length == 0)
        {
            win = true;
            cannon.start = false;
            showResult(winPanel);
            ADManager.Instance.OpenAd("level_win");
        }
        else if (cannon.balls == 0 && GameObject.FindGameObjectsWithTag("Ball").Length == 0)
        {
            lose = true;
            cannon.start = false;
            // Reset before the readiness query so a true left over from an earlier check cannot
            // open the revive panel.
            hasVideo = false;
            //没有视频时 AdEvent_HitBall 直接 PostLose
            ADManager.Instance.IsAdReady("level_fail_mfzs");
        }
    }

    //点击开始游戏
    public void playBtnClick()
    {
        menuPanel.SetActive(false);
        cannon.start = true;
        //有视频时 AdEvent_HitBall 打开道具面板
        ADManager.Instance.IsAdReady("dj_mfzs");
    }

    //点击复活
    public void reviveBtnClick()
    {
        ADManager.Instance.OpenAd("level_fail_mfzs");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "ppdfk_AD_revive");
    }

    //复活视频看完，球补满接着打
    public void ReviveGame()
    {
        timerPanel.SetActive(false);
        lose = false;
        // A loss needs zero balls left, so this restores the level's starting count.
        cannon.AddBalls(FindObjectOfType<NoOfBalls>().noOfBalls);
        cannon.start = true;
    }

    //失败
    public void PostLose()
    {
        timerPanel.SetActive(false);
        showResult(losePanel);
        ADManager.Instance.OpenAd("level_fail");
    }

    private void showResult(GameObject panel)
    {
        panel.SetActive(true);
        // Each result panel gets a native ad object, which closeYuan disposes before the scene is
        // left.
        yuan = new PpdfkYuan();
    }

    public void setBallSkin(int index)
    {
        // index comes from PlayerPrefs or the skin panel and must be a valid index into ballSkins.
        cannon.ballSkin = ballSkins[index];
    }

    //重玩和下一关
    public void retryBtnClick()
    {
        closeYuan();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void homeBtnClick()
    {
        closeYuan();
        TimeManager.Instance.GetSaveTime("ppdfk");
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");
    }

    private void closeYuan()
    {
        if (yuan != null)
        {
            yuan.dispose();
            ADManager.Instance.CloseAd("yuans");
        }
    }
}
