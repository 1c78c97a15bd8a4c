/*
 * Moves a floor collider up and down to keep a fixed height gap below the player, and turns a
 * touch by the player into a lost level. Start records the gap, and Update reapplies it only while
 * the ball is colliding with something and is neither falling after a failure nor settling. When
 * the player collides with the floor, it marks the round as lost in the shared singletons and
 * switches InGameController to the settlement screen, whose setter runs the loss flow. A listener
 * on the revive-video-ready event opens the revive box.
 */
using Gravity.ColorRoad;
using Gravity;
using UnityEngine;
using UnityEngine.UI;

public class FailedDetection : MonoBehaviour
{
    public float offset;
    private Vector3 eulerAngles = Vector3.zero;

    private Vector3 previousPos = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        previousPos = transform.localPosition;
        //记录当前地面和玩家的落差
        this.offset = InGameController.Instance.player.transform.position.y - this.transform.position.y;
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", level_fail_mfzs_ready_success);
    }

    void Update()
    {
        var ballState = InGameController.Instance.ballMoveController.currentState;
        if (ballState == BallState.FailedFalling || ballState==BallState.Settlement)
        {
            return;
        }

        if(!InGameController.Instance.ballMoveController.isCollideSomething)
        {
            return;
        }

        float playerCurrentY = InGameController.Instance.player.transform.position.y;
        //保持落差前提下使地面跟随玩家
        this.transform.position = new Vector3(transform.position.x, playerCurrentY - this.offset, transform.position.z);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Copies the level label's text into ADInstance.Customs on every collision, whichever
        // object hit the floor.
        if(GameObject.Find("UICanvas/InGameMenu/Content/Level/Level").GetComponent<UnityEngine.UI.Text>()!=null)
        {
            Debug.Log("{}{}{}{}失败关卡"+GameObject.Find("UICanvas/InGameMenu/Content/Level/Level").GetComponent<UnityEngine.UI.Text>().text);
            ADInstance.Instance.Customs=GameObject.Find("UICanvas/InGameMenu/Content/Level/Level").GetComponent<UnityEngine.UI.Text>().text;
        }
        if (collision.transform.tag == "Player")
        {

            
            ADInstance.Instance.IsWin = false;
            ADInstance.Instance.Isaccomplish = false;
            // WinOrLose must be false before CurrentScreenState is set below, because that setter
            // reads it to choose the loss branch.
            InGameController.Instance.settleMentViewModel.WinOrLose = false;
            
            InGameController.Instance.ballMoveController.ClearTrialEffect();
            GameAudioManager.Instance.FadeOutBgm();
            GameAudioManager.Instance.PlaySingleAudio("level_lose");
            // The Settlement ball state also makes Update stop moving the floor.
            InGameController.Instance.ballMoveController.currentState = BallState.Settlement;
            InGameController.Instance.CurrentScreenState = ScreenState.Settlement;
            //传入玩家挑战关卡次数数据
            LevelFailed lf = default(LevelFailed);
            lf.levelID = BagManager.Instance.StateMsg.ChooseLevelID+"";
            AnalyticsManager.Instance.SendEvent(lf);
            ADManager.Instance.IsAdReady("pass_mfzs");
            ADManager.Instance.IsAdReady("skin");
            ADManager.Instance.IsAdReady("double_fail_mfzs");
            Debug.Log("失败.");
        }
    }
    private void OnDestroy()
    {
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_ready_success", level_fail_mfzs_ready_success);
    }
     private void level_fail_mfzs_ready_success(object ob)
    {
        ADManager.Instance.TJCustomEvent("onVideoShow", "yqrd_AD_revive");
        Debug.Log("@复活视频准备成功");
        // The countdown coroutine is started on the settlement view model, so it runs on that
        // component rather than on this floor.
        ScreenManagerEx.Instance.OpenPanel("ReviveMessageBox");
        //复活面板倒计时为10
        InGameController.Instance.settleMentViewModel.timeCounter = 9;
        //开启协程经行复活倒计时
        InGameController.Instance.settleMentViewModel.StartCoroutine(InGameController.Instance.settleMentViewModel.RevivePanelCount());
    }
    /// <summary>
    /// 地板复位.
    /// </summary>
    public void  ResetStage()
    {
        // Restores the local position captured in Start and clears rotation, undoing the vertical
        // follow done in Update.
        transform.localPosition = this.previousPos;
        transform.localEulerAngles = Vector3.zero;
    }
    
}
