/*
 * Handles an exit-confirmation flow. Awake opens the banner ad, and SetExirUI either hands off to
 * the native exit dialog or shows the UI panel and freezes time. The two buttons then resume play
 * or quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class Onclick : MonoBehaviour
{

    public GameObject UI;//声明一个游戏物体
    private bool isExit = false;
    void Awake()
    {
        ADManager.Instance.OpenAd("banner");
    }

    //每一帧都在运行
    void Update()
    {
    }
    //退出游戏
    private void SetExirUI()
    {
        if (AndroidManager.IsSupportExit())
        {
            Debug.Log("支持退出游戏");
            AndroidManager.OpenExitGame();
            return;
        }
        Debug.Log("没有原生退出");
        // isExit stops a second request from reopening the ad and panel while the game is already
        // frozen.
        if (!isExit)
        {
            Debug.Log("播放退出游戏按钮广告");
            ADManager.Instance.OpenAd("exit_game");
            UI.SetActive(true);//点击退出游戏的时候激活UI界面（UI界面为初始状态）、
            //开始/结束界面
            isExit = true;
            Time.timeScale = 0;//程序运行停止
        }
       
        
    }
    //退出游戏 -- "取消"按钮----继续游戏
    public void QuxiaoBut()
    {
        print("quxiao");
        UI.SetActive(false);//让UI界面不显示、
        //此时的游戏为游戏界面
        isExit = false;
        Time.timeScale = 1;//让游戏运行恢复正常
    }
    //退出游戏 -- "确认"按钮---确认退出游戏
    public void QuerenBut()
    {
        print("queren");
        TimeManager.Instance.GetSaveTime("gxqdzz");
        // Play time is saved under this key before the application is asked to exit.
        AndroidManager.ApplicationExit();
    }
}
