/*
 * Adds a home button over a game scene and handles leaving it. Scenes whose build index is not 4
 * get an 800 by 1600 content scale and also leave when "BackMenu" is dispatched. In scene 4 the
 * stored PayManager size is kept, and a click only dispatches "BackMenu". Leaving removes the
 * listener, disposes the button, dispatches "OnBackMenu", destroys leftover manager objects,
 * closes the banner, loads the main menu scene and opens the "game_out" ad.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnHome : BaseSprite
{
    public ReturnHome()
    {
        Input.multiTouchEnabled = true;
        Debug.Log(PayManager.heng + "1111111111111111111111111111" + PayManager.shu);
        if (SceneManager.GetActiveScene().buildIndex != 4)
        {
            PayManager.heng = 800;
            PayManager.shu = 1600;
        }
        // MatchHeight scales the UI so the design height fills the screen height.
        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu, UIContentScaler.ScreenMatchMode.MatchHeight);
        this.createUIAsync("MainScene", "ReturnHome", this.uiComplete,false,"Top", true);
    }

    private void uiComplete(object _data)
    {
        // heng can be 640 only in scene 4, since every other scene has just set it to 800; that
        // size shrinks the button to 70%.
        if (PayManager.heng == 640)
        {
            mainView.GetChild("n0").SetScale(0.7f, 0.7f);
        }

        mainView.GetChild("n0").onClick.Add(ReturnHomeClick);
        if (SceneManager.GetActiveScene().buildIndex != 4)
        {
            EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        }

        if (GameObject.Find("Stage Camera"))
        {
            // Depth 1 makes the FairyGUI stage camera render after cameras with lower depth,
            // keeping the button on top.
            GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 1;
        }
    }

    private void BackMenu(object data)
    {
        if (SceneManager.GetActiveScene().buildIndex != 4)
        {
            EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
            ReturnHomeClick();
        }
    }

    private void ReturnHomeClick()
    {

         Debug.Log("点击到了按钮");

        if (SceneManager.GetActiveScene().buildIndex == 4)
        {
            EventManager.GetInstance.DispatchEvent("BackMenu", null);
            return;
        }
        else
        {
            Debug.Log("点击到了钢琴方块返回主页");
            EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
            dispose();
            EventManager.GetInstance.DispatchEvent("OnBackMenu", null);
            ADManager.Dispose();
            Debug.Log("删除不用的物体");
            Object.Destroy(GameObject.Find("ScenesManager"));
            Object.Destroy(GameObject.Find("ProfileHelper"));
            Object.Destroy(GameObject.Find("HighScoreManager"));
            Debug.Log("删除不用的物体成功");
    
            TimeManager.Instance.GetSaveTime("gqfk");
            ADManager.Instance.CloseAd("banner");
            Object.Destroy(GameObject.Find("ADManager"));
            SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
            ADManager.Instance.OpenAd("game_out");
            Debug.Log("退出场景成功");
        }
    }

    private void loadMenu(object param)
    {
        Debug.Log("sssssssssssssssss111111111111111111111111111111");
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
    }
}
