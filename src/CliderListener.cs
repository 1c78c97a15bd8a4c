/*
 * Reacts when the ball, a collider named "Egg", enters a ring piece. It awards 1 to 4 points by
 * the ball's m_breakForce, to GameControll in level mode or EndlessGameCtrl in endless mode. In
 * level mode a piece tagged "victory" ends the level instead. Any other hit clears every child of
 * the piece's parent ring: listed pieces are blown outward with physics, then handed to
 * DeleteChild for a short delayed removal, and unlisted children are destroyed at once. While the
 * ball's collider is not a trigger, each cleared ring raises the break force, so later rings score
 * more and get tinted.
 */
using DG.Tweening;
using UnityEngine;

public class CliderListener : MonoBehaviour
{

    private void OnTriggerEnter(Collider collider)
    {
        // After game over, touches neither score nor pieces.
        if (GameData.Instance.m_isGameOver) { return; }
        if (GameData.Instance.m_gameMode == GameData.GameMode.LevelMode)
        {//关卡的打球状态
            if (collider.name == "Egg")
            {
                //根据球的破坏力来进行点亮物理点和奖杯积分
                if (EggMove.Instance.m_breakForce == 0)
                {
                    // Points equal break force plus one, capped at 4. Force 0 gives +1, force 2
                    // gives +3, and any force of 3 or more gives +4; the floating text shows the
                    // same amount.
                    GameControll.Instance.m_score += 1;
                    GameControll.Instance.CreatFlutter("+1");
                }
                else if (EggMove.Instance.m_breakForce == 1)
                {
                    GameControll.Instance.m_score += 2;
                    GameControll.Instance.CreatFlutter("+2");
                }
                else if (EggMove.Instance.m_breakForce == 2)
                {
                    GameControll.Instance.m_score += 3;
                    GameControll.Instance.CreatFlutter("+3");
                }
                else if (EggMove.Instance.m_breakForce >= 3)
                {
                    GameControll.Instance.m_score += 4;
                    GameControll.Instance.CreatFlutter("+4");
                }

                // A "victory" piece finishes the level rather than breaking the ring.
                if (transform.tag == "victory")
                {
                    // Compares the stored level index "guanqia" (default 0) with GttqRedNum. Below
                    // it, time is frozen and a gold reward window opens. Its amount comes from the
                    // next level's config, so stored level 2 reads the entry for level 3.
                    if (PlayerPrefs.GetInt("guanqia", 0) < MainManager.Instance.GttqRedNum)
                    {
                        Time.timeScale = 0;
                        int levelNum = PlayerPrefs.GetInt("guanqia", 0);
                        Debug.Log("关卡胜利调用红包奖励" + levelNum);
                        SuperLuckyItem item = new SuperLuckyItem(SuperLuckyItemType.Gold, DataConfig1.GetLevelIns(levelNum + 1).gold1);
                        MainManager.Instance.AdState = 1;
                        new SuperLuckyAwardWin(item, true);
                        // GameObject.Find only returns active objects, so this hides the
                        // red-packet clone only if it is currently shown.
                        if (GameObject.Find("hongbao(Clone)"))
                        {
                            GameObject.Find("hongbao(Clone)").SetActive(false);
                        }

                    }
                    else
                    {
                        ADManager.Instance.ShockPhone();
                        AudioManger.Instance.OncePlay("win", 1f);
                        GameControll.Instance.Victory();
                        // An inactive object gets no more trigger callbacks, so the win runs once.
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    //将与碰撞点相同名称的Item删除
                    if (EggMove.Instance.m_breakForce >= 3)
                    {
                        // At force 3 or more the pieces are also tinted while they fly off.
                        RemoveItemsWithColor();
                    }
                    else
                    {
                        RemoveItems();
                    }
                    // Break force grows only while the ball's collider is solid. Example: three
                    // rings cleared from force 0 reach force 3, and the next ring switches to
                    // tinted removal. Level mode also advances the stage and current target
                    // counters here.
                    if (!EggMove.Instance.m_eggCollider.isTrigger)
                    {
                        EggMove.Instance.m_breakForce++;
                        GameData.Instance.m_maxStage++;
                        GameControll.Instance.m_curTarget++;
                        AudioManger.Instance.OncePlay("pass", 1f);
                    }

                }
            }
        }else if(GameData.Instance.m_gameMode == GameData.GameMode.EndlessMode)
        {
            // Endless mode scores the same way but has no victory piece and no stage or target
            // counters.
            if (collider.name == "Egg")
            { 
                if (EggMove.Instance.m_breakForce == 0)
                {
                    EndlessGameCtrl.Instance.m_score += 1;
                    EndlessGameCtrl.Instance.CreatFlutter("+1");
                }
                else if (EggMove.Instance.m_breakForce == 1)
                {
                    EndlessGameCtrl.Instance.m_score += 2;
                    EndlessGameCtrl.Instance.CreatFlutter("+2");
                }
                else if (EggMove.Instance.m_breakForce == 2)
                {
                    EndlessGameCtrl.Instance.m_score += 3;
                    EndlessGameCtrl.Instance.CreatFlutter("+3");
                }
                else if (EggMove.Instance.m_breakForce >= 3)
                {
                    EndlessGameCtrl.Instance.m_score += 4;
                    EndlessGameCtrl.Instance.CreatFlutter("+4");
                }
                //将与碰撞点相同名称的Item删除
                if (EggMove.Instance.m_breakForce >= 3)
                {
                    RemoveItemsWithColor();
                }
                else
                {
                    RemoveItems();
                }
                if (!EggMove.Instance.m_eggCollider.isTrigger)
                {
                    EggMove.Instance.m_breakForce++;
                    AudioManger.Instance.OncePlay("pass", 1f);
                }

            }

        }
    }
    /// <summary>
    /// 移除Item块
    /// </summary>
    private void RemoveItems()
    {
        // The ring's first child is the explosion centre for every piece. Destroy is deferred to
        // the end of the frame and DeleteChild reparents only after a delay, so childCount stays
        // stable during this loop.
        Transform circle = transform.parent;
        Vector3 origin = circle.GetChild(0).position;
        for (int i = 0; i < circle.childCount; i++)
        {
            Transform child = circle.GetChild(i);
            // Only these names are blown away; "snag" is a container whose own children are the
            // pieces, and the container itself is destroyed.
            if (child.name == "danger" || child.name == "sector" || child.name == "snag" || child.name == "star" || child.name == "gem")
            {
                if (child.name == "snag")
                {
                    for (int j = 0; j < child.childCount; j++)
                    {
                        Transform grandson = child.GetChild(j);
                        DeleteChild(grandson, origin);
                    }
                    Destroy(child.gameObject);
                }
                else
                {
                    DeleteChild(child, origin);
                }
            }
            else
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// 触发事件时将几何体的颜色变成与所碰撞的Item同颜色 ，然后移除相同的颜色的Item
    /// </summary>
    private void RemoveItemsWithColor()
    {
        //随机一种砖块颜色
        Color dangerColor = GameData.Instance.m_colorsDanger[Random.Range(0, GameData.Instance.m_colorsDanger.Length)];
        // One random danger color is chosen per ring, so every piece of the ring fades to the same
        // color over 0.2 s.
        Transform circle = transform.parent;
        Vector3 origin = circle.GetChild(0).position;
        for (int i = 0; i < circle.childCount; i++)
        {
            Transform child = circle.GetChild(i); 
            if (child.name == "danger" || child.name == "sector" || child.name == "snag" || child.name == "star" || child.name == "gem")
            {
                if (child.name == "snag")
                {

                    for (int j = 0; j < child.childCount; j++)
                    {
                        //color
                        Transform grandson = child.GetChild(j); 
                        grandson.GetComponent<Renderer>().material.DOColor(dangerColor, 0.2f);
                        DeleteChild(grandson, origin);
                    }
                    Destroy(child.gameObject);
                }
                else
                {
                    //color
                    child.GetComponent<Renderer>().material.DOColor(dangerColor, 0.2f);
                    DeleteChild(child, origin);
                }
            }
            else
            {
                Destroy(child.gameObject);
            }
        }
    }
    /// <summary>
    /// Pushes a piece away from the ring and schedules its removal. A Rigidbody is added if missing
    /// so the piece can take force. The explosion point is origin raised by m_breakPointY. Unity's
    /// explosion force weakens with distance and gives nothing beyond m_bounceRadius.
    /// </summary>
    private void DeleteChild(Transform child, Vector3 origin)
    {
        if (!child.GetComponent<Rigidbody>())
        {
            child.gameObject.AddComponent<Rigidbody>();
        }
        child.GetComponent<Rigidbody>().AddExplosionForce(GameData.Instance.m_bounceForce, new Vector3(origin.x
            , origin.y + GameData.Instance.m_breakPointY, origin.z), GameData.Instance.m_bounceRadius);

        // After 0.02 s the piece is moved under "GameCamera", loses collision and is destroyed 0.3
        // s later.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(0.02f).OnComplete(() =>
        {
            // The piece may already be gone by then, for example a snag's child destroyed along
            // with its parent.
            if (!child) { return; }
            Transform cameraObj = GameObject.Find("GameCamera").transform;
            if (cameraObj)
            { 
                // As a child of the camera, the piece follows the camera's movement for its last
                // 0.3 s.
                child.SetParent(cameraObj);

                child.gameObject.GetComponent<MeshCollider>().enabled = false;

                if (child.gameObject)
                {
                    Destroy(child.gameObject, 0.3f);
                }
            }

        });
    }


}
