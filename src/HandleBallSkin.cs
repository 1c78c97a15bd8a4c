/*
 * Swaps the scene's ball for the player's saved skin. Init fills the skin name list, then HideBall
 * records the current ball's position and destroys it, then LoadNewBall spawns the saved skin
 * prefab there, attaches BallMove and stores it in GameManager_IXBEDOR.player. LoadNewBall depends
 * on the position HideBall captured, so their order matters.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HandleBallSkin : MonoBehaviour
{
    private List<string> skinModel = new List<string>();
    private Vector3 ballPos;

    public void Init()
    {
        InitSkinModel();
        HideBall();
        LoadNewBall();
    }
    /// <summary>
    /// Appends on each call, so calling Init twice duplicates the names.
    /// </summary>
    private void InitSkinModel()
    {
        skinModel.Add("BallDefault");
        skinModel.Add("zuqiu");
        skinModel.Add("lanqiu");
        skinModel.Add("wangqiu");
        skinModel.Add("zhuoqiu");
        skinModel.Add("ji");
        skinModel.Add("yueliang");
        skinModel.Add("muxing");
        skinModel.Add("yang");
        skinModel.Add("lu");
        skinModel.Add("shuixing");
        skinModel.Add("xiong");
    }

    public void HideBall()
    {
        GameObject delBall = GameObject.Find(GameManager_IXBEDOR.skinName);

        if (delBall != null)
        {
            ballPos = delBall.transform.position;
        }
        // If no ball is found, ballPos keeps its previous value, zero on first use, and the new
        // skin appears there.
        Destroy(delBall);
    }

    public void LoadNewBall()
    {
        // Reads the saved skin index, 0 when none is stored, and uses it to index ballSkinModel.
        GameManager_IXBEDOR.itemClick = PlayerPrefs.GetInt("SkinItemClickIXBEDOR", 0);
        GameObject mesh = Instantiate(PrefabManager_IXBEDOR._Instance.ballSkinModel[GameManager_IXBEDOR.itemClick]);
        GameManager_IXBEDOR.player = mesh;
        // The name is reset to "Ball" so lookups such as Find("Ball") in Enemy_IXBEDOR find the
        // skin.
        GameManager_IXBEDOR.skinName = "Ball";
        mesh.name = GameManager_IXBEDOR.skinName;
        mesh.AddComponent<BallMove>();
        mesh.transform.position = ballPos;
        // Skins 5, 6, 7, 8, 10, 11 and 14 are turned 270 degrees about x and set isLoadBall; other
        // skins keep the prefab rotation.
        if (GameManager_IXBEDOR.itemClick == 8 || GameManager_IXBEDOR.itemClick == 5 || GameManager_IXBEDOR.itemClick == 6 || GameManager_IXBEDOR.itemClick == 7 || GameManager_IXBEDOR.itemClick == 10 || GameManager_IXBEDOR.itemClick == 11 || GameManager_IXBEDOR.itemClick == 14)
        {
            mesh.transform.localEulerAngles = new Vector3(270, 0, 0);
            GameManager_IXBEDOR.isLoadBall = true;
        }
    }
}
