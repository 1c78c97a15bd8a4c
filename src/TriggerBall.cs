/*
 * Handles the player ball's trigger contacts. Start loads the prefabs CRA/color1 to CRA/color8,
 * creates each as a hidden child at the local origin and keys it by name. An "Enemy" tag ends the
 * game unless the player is invincible. A name containing "color" takes that color: it plays the
 * sound, records colorTag and ColorName, retextures the ball and the selected model, and shows the
 * matching effect. Other contacts end the game when a color has been taken and it differs from the
 * object's tag, apart from the listed exceptions.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// 物体触发类
/// </summary>
public class TriggerBall : MonoBehaviour
{
    Dictionary<string, GameObject> Eff = new Dictionary<string, GameObject>();
    //本次碰撞到的颜色
    public string colorTag = "color0";

    private List<string> color=new List<string>();

    private void Start()
    {
        // Runs i from 1 to 8, so Eff holds the keys color1 through color8.
        for (int i = 1; i < 9; i++)
        {
            string colorIndex = "color" + i;
            var effCol = Resources.Load("CRA/" + colorIndex) as GameObject;
            var effBob = Instantiate(effCol, gameObject.transform);
            effBob.transform.localPosition = new Vector3(0, 0, 0);
            effBob.SetActive(false);
            Eff.Add(colorIndex, effBob);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.tag+ "{{{{{{{{{{{{{");
        //截取色块
        Regex regex = new Regex("color");
        //如果碰到了建筑
        if (other.tag=="Enemy")
        {
            // Invincibility ignores the contact entirely; PlayAudioSpeed is one place that clears
            // this flag.
            if (SaveDataManager.Instance.PlayerInvincible)
            {
                return;
            }
            EventManager.GetInstance.DispatchEvent("GameOver", null);
            return;
        }
        //其次是颜色.并且不一样换肤
        if (regex.IsMatch(other.name))
        {
            SaveBallAudio.Instance.PlayAudioColor();
            Debug.Log(other.name + "<<<<<<<<<<<<<<<<<<<<<<<");
            colorTag = other.name;
            SaveDataManager.Instance.ColorName = colorTag;
            //获取颜料池
            int numMax = gameObject.transform.Find("posui").childCount;
            for (int i = 0; i < numMax; i++)
            {
                // Every child of "posui" gets the texture at "Texture/" plus the trigger's name,
                // e.g. "Texture/color3".
                gameObject.transform.Find("posui").GetChild(i).GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/"+ other.name);
            }
            if (SaveDataManager.Instance.SaveSkinIndex<100)
            {
                // A SaveSkinIndex under 100 selects a model through SaveModelIndex and retextures
                // it too; 100 or more skips this.
                Debug.Log(SaveDataManager.Instance.SaveModel[SaveDataManager.Instance.SaveModelIndex[SaveDataManager.Instance.SaveSkinIndex]].name+"<<<<<984545154845611");
                SaveDataManager.Instance.SaveModel[SaveDataManager.Instance.SaveModelIndex[SaveDataManager.Instance.SaveSkinIndex]].GetComponent<MeshRenderer>().material.mainTexture= Resources.Load<Texture>("Texture/" + other.name);
            }
            // An empty list shows this color's effect straight away.
            if (color.Count <= 0)
            {
                Eff[other.name].SetActive(true);
            }
            else
            {
                for (int i = 0; i < color.Count; i++)
                {
                    if (color[i] == other.name)
                    {
                        continue;
                    }
                    else
                    {
                        if (i == color.Count - 1)
                        {
                            Eff[other.name].SetActive(true);
                        }
                    }
                }
            }
        }
        //如果碰到的是除颜色收集点和陷阱以外的所有东西
        else
        {
            // colorTag "color0" means no color has been taken yet, so nothing here can end the
            // game. After taking color2, an object tagged color3 ends the game, but one tagged
            // color2 does not. Objects with the listed names and the "Zuanshi" tag are always
            // passed through.
            if (other.name!= "Finish" && other.name != "finish" && other.name!= "line" && other.name != "Quad" && other.name != "Platfrom" && colorTag!= "color0" && colorTag!=other.tag&& other.tag != "Zuanshi"&& other.name != "box")
            {
                Debug.Log(other.name + "<<<<<<<<<<<<<<"+ SaveDataManager.Instance.PlayerInvincible.ToString());
                if (SaveDataManager.Instance.PlayerInvincible)
                {
                    return;
                }
                EventManager.GetInstance.DispatchEvent("GameOver", null);
            }
        }
    }
}
