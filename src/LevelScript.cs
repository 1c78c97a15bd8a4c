/*
 * Runs a level as a sequence of towers, with i indexing the current tower and its matching ring,
 * ring materials and stops. Start and SpawnLevel enable the current tower's obstacle colliders,
 * load its counts into GameManager, and raise it with a LeanTween sequence; only after that do
 * they recolour the ring and allow play. LateUpdate polls the tower's child count and the obstacle
 * counter. A cleared tower starts MovePlayer.Move, whose end sets ReachedNext, which LateUpdate
 * consumes to advance i and spawn the next tower. Clearing the last tower marks the level complete
 * after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class LevelScript : MonoBehaviour
{
    /// <summary>
    /// Set once a non-final tower is cleared, so the move to the next tower starts only once; it is
    /// reset when ReachedNext is consumed.
    /// </summary>
    public bool Finished;
    public GameObject[] Towers;
    public PlayerController playerControl;
    public Transform[] Positions;
    public GameObject[] RotatingRings;
    public bool ReachedNext;
    /// <summary>
    /// Current tower index, shared by Towers, RotatingRings and ringMaterials; Start uses its
    /// serialized value.
    /// </summary>
    public int i;
    public int StepsInLevel;
    public MeshRenderer[] ringMaterials;
    public Color FinalColor;
    public Treasure TreasureScript;
    public GameObject ConfetiEffect;
    //可多特效
    public GameObject yanhuaEffect;

    /// <summary>
    /// Holds the stop objects of the current ring, filled and sorted by GetStops; their count goes
    /// to GameManager.ringsNum.
    /// </summary>
    public List<GameObject> objs = new List<GameObject>();

    public List<Vector2> RingToActivate = new List<Vector2>(4);
    // Use this for initialization
    void Awake()
    {
        // Every tower starts at local (0, 0.5, 0), and the spawn tweens raise it from there.
        foreach (GameObject item in Towers)
        {
            item.transform.localPosition = new Vector3(0, 0.5f, 0);
        }
    }

    void Start()
    {

        Input.multiTouchEnabled = false;
        

        for (int i = 0; i < Towers.Length; i++)
        {
            // The bound childCount - 1 skips each tower's last child, so only the obstacles before
            // it lose their colliders and cannot be hit before their tower is active.
            for (int j = 0; j < Towers[i].transform.childCount - 1; j++)
            {
                Towers[i].transform.GetChild(j).GetComponent<Collider>().enabled = false;
            }
        }

        RingToActivate.Clear();
        StepsInLevel = Towers.Length;
        // The last child is not counted: a tower with 6 children gives 5 obstacles to destroy and
        // a total of 6.
        GameManager._gameManager.CurrentObstaclestoDestroy = Towers[i].transform.childCount - 1;
        GameManager._gameManager.CurrentTotalDestroy = GameManager._gameManager.CurrentObstaclestoDestroy + 1;
        for (int j = 0; j < Towers[i].transform.childCount - 1; j++)
        {
            Towers[i].transform.GetChild(j).GetComponent<Collider>().enabled = true;
        }
        // The tower rises by its obstacle count in units over 2 seconds and the ring rises 0.006
        // over 1 second; only after both does the callback set materials 0 and 2 to FinalColor and
        // allow play and firing, so each ringMaterials entry needs at least three materials.
        LeanTween.sequence().append(LeanTween.moveY(Towers[i], Towers[i].transform.localPosition.y + Towers[i].transform.childCount - 1, 2).setEaseInSine())
            .append(LeanTween.moveLocalY(RotatingRings[i], RotatingRings[i].transform.localPosition.y + 0.006f, 1).setEaseOutQuad())
                .append(() =>
                {
                    ringMaterials[i].materials[0].color = FinalColor;
                    ringMaterials[i].materials[2].color = FinalColor;
                    GameManager._gameManager.GameStarted = true;
                    GameManager._gameManager.CanFire = true;

                    // If the player is already holding input when the tween ends, GameUI.OpenSound
                    // is started as a coroutine.
                    if (GameManager.isMouseDown)
                    {
                        StartCoroutine(GameUI._Instance.OpenSound());
                    }
                });
        StartCoroutine(getPlayerPos());

        GetStops();
        GameManager.ringsNum = objs.Count;
    }
    //获取玩家的初始位置和相机的初始位置，每次生成塔时获取
    private IEnumerator getPlayerPos()
    {
        // The lookups run half a second later; GameObject.Find returns null for a missing or
        // inactive object, and reading its transform would then throw.
        yield return new WaitForSeconds(0.5f);
        GameManager.playerPos = GameObject.Find("choosedPlayer").transform.localPosition;
        GameManager.playerCamerar = GameObject.Find("Player");
        GameManager.playerCamerarPos = GameObject.Find("Player").transform.localPosition;
    }

    void LateUpdate()
    {
        if (!GameManager._gameManager.LevelComplere)
        {
            // On the last tower, one remaining child means only the uncounted last child is left,
            // so the ring and timer image are hidden and hasPower is set; this repeats each frame
            // while the condition holds.
            if (i == FindObjectOfType<LevelScript>().StepsInLevel - 1 && Towers[i].transform.childCount == 1)
            {
                RotatingRings[i].SetActive(false);
                PlayerController._instance.TimeImage.gameObject.SetActive(false);
                GameManager.hasPower = true;

            }
            // Requires both that the tower has no children left and that the counter is at zero or
            // below; on the last tower the counter also includes the treasure's health.
            if (Towers[i].transform.childCount == 0 && !Finished && GameManager._gameManager.CurrentObstaclestoDestroy <= 0)
            {
                ringMaterials[i].materials[0].color = Color.white;
                ringMaterials[i].materials[2].color = Color.white;
                // Finished is not set in this branch, so it repeats each frame until
                // delayLevelComplere sets LevelComplere one second later.
                if (i == FindObjectOfType<LevelScript>().StepsInLevel - 1)
                {
                    if (Towers[i].transform.childCount == 0)
                    {
                        Debug.Log("Level Complete");
                        StartCoroutine(delayLevelComplere());
                        playerControl.BossLevel.SetActive(false);
                        GameManager._gameManager.GameStarted = false;
                    }
                }
                else
                {
                    // Move waits 1 second, walks the player to the next positions, and finally
                    // sets ReachedNext.
                    Finished = true;
                    if (RotatingRings[i] != null)
                    {
                        RotatingRings[i].SetActive(false);
                    }
                    StartCoroutine(FindObjectOfType<MovePlayer>().Move(1f));
                    ringMaterials[i].material.color = Color.white;
                }
            }
            if (ReachedNext)
            {
                // Consumed in one frame: the flags reset, i advances and the next tower spawns;
                // totalTowersNum becomes a 1-based count, e.g. 2 after leaving tower 0.
                ReachedNext = false;
                Finished = false;
                i++;
                SpawnLevel(i);
                GameManager.totalTowersNum = i + 1;
                

            }
        }
    }
    //获取当前塔的子物体数量，按照角度排序
    void GetStops()
    {
        objs.Clear();
        // Reads RotatingRings and i from the LevelScript that FindObjectOfType returns and
        // collects the children of that ring's second child.
        for (int index = 0; index < FindObjectOfType<LevelScript>().RotatingRings[FindObjectOfType<LevelScript>().i].transform.GetChild(1).childCount; index++)
        {
            objs.Add(FindObjectOfType<LevelScript>().RotatingRings[FindObjectOfType<LevelScript>().i].transform.GetChild(1).GetChild(index)
                .gameObject);

        }
        //排序GameObject
        objs.Sort(delegate (GameObject x, GameObject y)
        {
            Vector3 u = x.transform.localEulerAngles;
            return u.y.CompareTo(y.transform.localEulerAngles.y);
        });
    }
    //过关后1秒让游戏标记过关
    IEnumerator delayLevelComplere()
    {
        yield return new WaitForSeconds(1);
        GameManager._gameManager.LevelComplere = true;

    } void SpawnLevel(int index)
    {
        GameManager._gameManager.GameStarted = false;
        StartCoroutine(getPlayerPos());
        // Past the last tower, only the position refresh and GetStops run.
        if (index < StepsInLevel)
        {
            GameManager._gameManager.CurrentObstaclestoDestroy = Towers[index].transform.childCount - 1;
            GameManager._gameManager.CurrentTotalDestroy = GameManager._gameManager.CurrentObstaclestoDestroy + 1;
            for (int j = 0; j < Towers[index].transform.childCount - 1; j++)
            {
                Towers[index].transform.GetChild(j).GetComponent<Collider>().enabled = true;
            }

            LeanTween.sequence().append(LeanTween.moveY(Towers[index], Towers[index].transform.localPosition.y + Towers[index].transform.childCount - 1, 2).setEaseOutQuad())
                                .append(LeanTween.moveLocalY(RotatingRings[index], RotatingRings[index].transform.localPosition.y + 0.006f, 1).setEaseInSine())
                                .append(() =>
                                {
                                    // Firing comes back 0.01 seconds later through Change, since
                                    // MovePlayer.Move turned CanFire off; the callback uses i,
                                    // which LateUpdate has advanced to equal index.
                                    Invoke("Change", 0.01f);
                                    ringMaterials[i].materials[0].color = FinalColor;
                                    ringMaterials[i].materials[2].color = FinalColor;
                                    GameManager._gameManager.GameStarted = true;
                                    if (GameManager.isMouseDown)
                                    {
                                        StartCoroutine(GameUI._Instance.OpenSound());
                                    }
                                }
                );
            if (i == FindObjectOfType<LevelScript>().StepsInLevel - 1)
            {
                // On the last tower the treasure's health is added, so every treasure hit must
                // also land: 4 obstacles and a health of 3 give 7, with a total of 8.
                GameManager._gameManager.CurrentObstaclestoDestroy += TreasureScript.TreasureHealth;
                GameManager._gameManager.CurrentTotalDestroy = GameManager._gameManager.CurrentObstaclestoDestroy + 1;
            }
        }
        GetStops();
        GameManager.ringsNum = objs.Count;

    }

    void Change()
    {
        GameManager._gameManager.CanFire = true;
    }


}
