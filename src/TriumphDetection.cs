/*
 * Detects the level finish. On a player collision it marks the level won, stops the rolling sound
 * and plays the win audio and effect. It then moves the ball and the screen into Settlement and
 * sends a LevelSuccess analytics event. Finally it asks again whether the ads are ready and
 * dispatches TimeConsume with HoleTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// This script is used for detecting if the level is completed.
/// </summary>
public class TriumphDetection : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        // This check runs before the tag test, so the displayed level text is copied into Customs
        // on every collision, not only the player's.
        if (GameObject.Find("UICanvas/InGameMenu/Content/Level/Level").GetComponent<Text>())
        {
            Debug.Log("{}{}{}{}胜利关卡"+GameObject.Find("UICanvas/InGameMenu/Content/Level/Level").GetComponent<Text>().text);
            ADInstance.Instance.Customs =GameObject.Find("UICanvas/InGameMenu/Content/Level/Level").GetComponent<Text>().text;
        }
        
        Debug.Log("ffffffffffffffff"+collision.collider.name);
        if (collision.transform.tag == "Player")
        {
            ADInstance.Instance.IsWin = true;
            ADInstance.Instance.Isaccomplish = true;
            InGameController.Instance.settleMentViewModel.WinOrLose = true;
            InGameController.Instance.ballMoveController.ClearTrialEffect();
			GameAudioManager.Instance.FadeOutBgm ();
            InGameController.Instance.IsShowBackButton = false;
            GameAudioManager.Instance.StopSingleAudio("rolling");
            GameAudioManager.Instance.PlaySingleAudio("level_win");
            InGameController.Instance.PlayTriumphEffect();
            InGameController.Instance.ballMoveController.currentState = BallState.Settlement;
            InGameController.Instance.CurrentScreenState = ScreenState.Settlement;
            //显示关卡胜利
            LevelSuccess levelSuccess = new LevelSuccess
            {
                levelID = "" + BagManager.Instance.StateMsg.ChooseLevelID
            };
            AnalyticsManager.Instance.SendEvent(levelSuccess);

            //设置每关视频是否存在
            ADManager.Instance.IsAdReady("pass_mfzs");
            ADManager.Instance.IsAdReady("skin");

            ADManager.Instance.IsAdReady("double_fail_mfzs");
            Debug.Log("胜利.");
            // HoleTime is copied into TimeNum only when TimeNum is empty, so an existing value is
            // never overwritten here.
            if (ADInstance.Instance.TimeNum == "")
            {
                ADInstance.Instance.TimeNum = ADInstance.Instance.HoleTime;
            }
            //完成了该级,把该级的时间发送   id号"TimeConsume";
            EventManager.GetInstance.DispatchEvent("TimeConsume", ADInstance.Instance.HoleTime);
    
        }
    }

   
    
}
