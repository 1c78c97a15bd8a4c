/*
 * Raises the "Stage Camera" depth to 10, adds a CountDown component to it and shows the Tip view.
 * When EventManager fires "ChengGong", the view is disposed and the listener removed.
 */
using FairyGUI;
using UnityEngine;

public class Tips : BaseSprite
{
    GameObject game;
    public Tips()
    {
        game = GameObject.Find("Stage Camera");
        game.AddComponent<CountDown>();
        if (game)
        {
            game.GetComponent<Camera>().depth = 10;
        }
        Debug.Log("ssssssssssssssssssssssssssssssss");
        createUIAsync("MainScene", "Tip", uiComplete, false, "Sprite");

        EventManager.GetInstance.AddEventListener("ChengGong", startClick);

    }

    public void Vanish()
    {

    }


    void uiComplete(object _data)
    {
        Debug.Log("当前界面加载完成");
    }


    //关闭界面
    void startClick(object _data)
    {
        dispose();
        Debug.Log("关闭场景");
        EventManager.GetInstance.RemoveEventListener("ChengGong", startClick);
    }

}
