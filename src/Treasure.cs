/*
 * Opens a treasure chest once its TreasureHealth, which is lowered elsewhere, reaches zero or
 * below. Update starts the FinalAct coroutine a single time, guarded by Complete. The coroutine
 * lifts and drops the chest, plays sounds and fireworks, opens TrunkDoor, turns the chest toward
 * the player and swaps DiamondObj2 for DiamondObj. handlerWin then updates the win count and
 * diamonds in PlayerPrefs and shows either FreeCardUI or WinUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ScoreManager = GameManager;

public class Treasure : MonoBehaviour
{
    public int TreasureHealth;
    bool Complete;
    public int DiamondToEarn;
    public GameObject DiamondObj;
    public GameObject DiamondObj2;
    public GameObject TrunkDoor;

    void Start()
    {
        DiamondObj.SetActive(false);
        DiamondObj2.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Complete stops the coroutine from starting again on later frames while health stays at
        // or below zero.
        if (!Complete && TreasureHealth <= 0)
        {
            Complete = true;
            // Detaching first means any later movement of the former parent no longer carries the
            // chest during the animations.
            transform.parent = null;
            StartCoroutine(FinalAct());
        }
    }

    void CreateLiHua()
    {
        GameObject _fatherObje = GameObject.Find("Treasure");
        GameObject _yanhua = Instantiate(FindObjectOfType<PrefabManagerFall>().yanhuaEffect);
        _yanhua.transform.position = _fatherObje.transform.position;

        if (SoundManager._soundManager)
        {
             SoundManager._soundManager.play("CaiDai");
        }
    }
    IEnumerator FinalAct()
    {
        Debug.Log("kk11111");
        if (SoundManager._soundManager)
        {
            SoundManager._soundManager.play("XiangZi");
        }
         
        Debug.Log("kk222222");
        FindObjectOfType<LevelScript>().ringMaterials[FindObjectOfType<LevelScript>().ringMaterials.Length - 1].material.color = Color.white;
        LeanTween.moveLocalY(transform.gameObject, transform.localPosition.y + 10f, 1);
        yield return new WaitForSeconds(1);
        if (SoundManager._soundManager)
        {
            SoundManager._soundManager.play("Win");
        }
        LeanTween.moveLocalY(transform.gameObject, transform.localPosition.y - 10f, 0.2f).setEaseInQuad();
        yield return new WaitForSeconds(0.2f);
        Debug.Log("kk33333");
        CreateLiHua();
        LeanTween.rotateX(TrunkDoor, transform.localEulerAngles.x - 90, 1);
        Quaternion newRotation = Quaternion.LookRotation(FindObjectOfType<PlayerController>().transform.position - transform.position);
        // Slerp with t = 1 returns newRotation, so the chest snaps to face the player at once.
        transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 1);

        yield return new WaitForSeconds(1);

        DiamondObj.SetActive(true);
        DiamondObj2.SetActive(false);
        Debug.Log("kk444444");

        yield return new WaitForSeconds(2);
        Debug.Log("kk555555");
        handlerWin();
        Debug.Log("kk666666");

        GameManager.hasPower = false;
    }
    void handlerWin() {
        GameManager.LastEndTime = System.DateTime.Now;
        // Once WinTime reaches 200, neither the win count nor the diamonds increase any further.
        if (PlayerPrefs.GetInt("WinTime") < 200)
        {
            PlayerPrefs.SetInt("WinTime", PlayerPrefs.GetInt("WinTime") + 1);
            // The reward grows every ten wins. WinTime 9 gives (0+1)*4 = 4 diamonds, and WinTime
            // 10 gives (1+1)*4 = 8. Integer division happens before FloorToInt.
            int m_wintimeDiamond_helper = (Mathf.FloorToInt(PlayerPrefs.GetInt("WinTime") / 10) + 1) * 4;
            PlayerPrefs.SetInt("diamondNum", PlayerPrefs.GetInt("diamondNum") + m_wintimeDiamond_helper);
            GameUI._Instance.showDiamondNum();
        }

        Debug.Log("kk777777");
        int ran = DW.MathUtil.GetRandomInt(0, 9);
        Debug.Log("ran" + ran);
        Debug.Log("kk888888");
        // A ran below 4 picks the free card screen, but only if isCdReadey is set. In both
        // branches ran is stored in GameManager.freeCardUIran.
        if (GameManager.isCdReadey && ran < 4) {
            Debug.Log("kk999999");
            GameManager.freeCardUIran = ran;
            FreeCardUI._Instance.show();
        } else {
            Debug.Log("kk000");
            GameManager.freeCardUIran = ran;
            WinUI._Instance.show();
        }
        
    }

}
