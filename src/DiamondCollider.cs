/*
 * When an object named "box" enters this trigger, it plays the diamond sound, spawns the "bao"
 * prefab loaded in Start at this object's position, and hides this object 0.2 seconds later. It
 * then adds one to the shared diamond count, dispatches "DiamondText" so the label refreshes, and
 * stores the new count under "SaveDiamondNum".
 */
using UnityEngine;

/// <summary>
/// 获取钻石类
/// </summary>
public class DiamondCollider : MonoBehaviour
{
    GameObject game;//粒子存储
    GameObject bao;//粒子
    private void Start()
    {
        bao= Resources.Load<GameObject>("bao");
    }
    private void OnTriggerEnter(Collider other)
    {
        //获得钻石系列
        if (other.name == "box")
        {
            SaveBallAudio.Instance.PlayAudioDiamond();
            Debug.Log("kkkkk"+other.name);
            game = gameObject;
            GameObject ga = Instantiate(bao);
            ga.transform.position = gameObject.transform.position;
            // Invoke finds the method by its name string at run time, so this text must match the
            // SetActive method below.
            Invoke("SetActive", 0.2f);
            SaveDataManager.Instance.DiamondNum++;
            EventManager.GetInstance.DispatchEvent("DiamondText", null);
            //保存
            PlayerPrefs.SetInt("SaveDiamondNum", SaveDataManager.Instance.DiamondNum);
        }
    }
    void SetActive()
    {
        game.SetActive(false);
    }
}
