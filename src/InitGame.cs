/*
 * Runs one round of the ball-runner scene. It builds a coloured road from plane prefabs, spawns
 * the player's ball and rival balls, and keeps recycling planes ahead of the camera while a run
 * lasts. Start maps event names to handlers, so starting, dying, reviving, ad readiness, skins and
 * the return to the menu all arrive as dispatched events. initModel destroys every spawned object
 * and rebuilds the camera, road and car, and it serves the first build, replays and revives.
 * Update does work only after BeginGame sets isBegin, and it turns the player's speed into a
 * distance score that drives difficulty, speeds and box colours.
 */
using DG.Tweening;
using FairyGUI;
using Game.RunBall.Scripts;
using Game.RunBall.Scripts.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitGame : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the menu track played by initUI, and BeginGame picks index 1 or 2, so at least
    /// three clips must be assigned.
    /// </summary>
    public AudioClip[] audios;
    /// <summary>
    /// Spawned planes in road order, oldest first; Update's recycling test reads index 1 and
    /// destroys index 0.
    /// </summary>
    List<GameObject> planeList = new List<GameObject>();
    /// <summary>
    /// Every live ball, with the player's car first after initCar and rivals after it; AddPlayer
    /// limits spawning by this count.
    /// </summary>
    List<GameObject> ballList = new List<GameObject>();
    /// <summary>
    /// Objects from the Export/qiqiu6 prefab, oldest first, removed from the front once they are
    /// behind the camera.
    /// </summary>
    List<GameObject> qiqiuList = new List<GameObject>();
    /// <summary>
    /// Plane transforms the balls follow; initCar and the rival spawns pass this same list
    /// instance, and Update clears it and refills it with only the newest plane's points.
    /// </summary>
    ArrayList pathPoint = new ArrayList();
    //默认连续生成的板子数为5
    private int step = 5;
    /// <summary>
    /// Z spacing between plane slots; a slot sits at distance * step, e.g. slot 5 is at z = 315.
    /// </summary>
    private int distance = 63;
    //选择颜色 1 表示红色，2表示黄色，3表示绿色，4表示蓝色，5表示黑色，6表示紫色
    private int colorIndex = 1;
    /// <summary>
    /// Box material index, cycled from 1 to 4 by ChangeAllBoxColor and read by SetAllBoxColor for
    /// newly spawned planes.
    /// </summary>
    private int cubeColorIndex = 1;
    /// <summary>
    /// Prefab path of the last plane picked; it is left out of the next pick, so the same layout
    /// never appears twice in a row.
    /// </summary>
    private string lastPlaneName = "";
    /// <summary>
    /// Update raises this to 15, 17 or 19 as the distance grows, which widens the pool of
    /// Export/PlaneN prefabs.
    /// </summary>
    private int allPlaneNum = 13;//默认可以生成的板子数目
    private SimpleMoney simplemoney;
    private GameObject mainCamera;
    private GameObject planeParent;
    private GameObject myCar;
    private bool isBegin;
    private Material colorMatObj;
    private LoginUI login;
    private Game.RunBall.Scripts.UI.FightUI fight;
    private HuhuoUI fuhuo;
    private Game.RunBall.Scripts.UI.FailUI fail;
    /// <summary>
    /// Counts the 50-unit distance marks that have already triggered a box colour change.
    /// </summary>
    private int colorCount;
    //初始速度控制
    int topSpeed = 80;
    /// <summary>
    /// Score text captured at game over and passed to the revive and fail screens.
    /// </summary>
    string lastPoint = "";
    void Start()
    {

        Input.multiTouchEnabled = false;
        mainCamera = GameObject.Find("Main Camera");
        planeParent = GameObject.Find("planeParent");
        // The money widget must exist before initUI runs, because LoginUI receives it.
        simplemoney = new SimpleMoney(0);
        initUI();
        initModel();
        simplemoney.setTop();

        ADManager.Instance.OpenAd("banner");

        // Several flows continue only through these events; after a death, for example, the
        // revive-ad readiness reply decides which screen opens.
        EventManager.GetInstance.AddEventListener("RunGame", BeginGame);
        EventManager.GetInstance.AddEventListener("RemoveItem", RemoveItem);
        EventManager.GetInstance.AddEventListener("RunGame", BeginGame);
        EventManager.GetInstance.AddEventListener("GameOver", GameOver);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", addFHUI);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", addFailUI);
        EventManager.GetInstance.AddEventListener("GameFuhuo", GameFuhuo);
        EventManager.GetInstance.AddEventListener("showFailUI", addFailUI);
        EventManager.GetInstance.AddEventListener("GameReplay", GameReplay);
        EventManager.GetInstance.AddEventListener("PlayEffect", PlayEffect);
        EventManager.GetInstance.AddEventListener("StopEffect", StopEffect);
        EventManager.GetInstance.AddEventListener("skin_ready_success", setSkinAd);
        EventManager.GetInstance.AddEventListener("rotary_mfzs_ready_success", setRotaryAd);
        EventManager.GetInstance.AddEventListener("skin_video_success", getSkin);
        EventManager.GetInstance.AddEventListener("selectSkin", selectSkin);
        EventManager.GetInstance.AddEventListener("setWudi", setMyWudi);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);

        Debug.Log("sssssssssssssssssssssssss");

        // The answers come back as skin_ready_success and rotary_mfzs_ready_success, which set the
        // flags that gate the gift screens after a failed run.
        ADManager.Instance.IsAdReady("skin");
        ADManager.Instance.IsAdReady("rotary_mfzs");
    }

    void BackMenu(object _data)
    {
        // Notifies listeners first, then releases the ad manager and banner, leaves for the main
        // scene and disposes the screens this component created.
        EventManager.GetInstance.DispatchEvent("OnBackMenu", null);       
        ADManager.Dispose();
        AndroidManager.FinishLevel("qqkp", "");
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/MainScene");
        Destroy(GameObject.Find("ADManager"));
        simplemoney.removeSelf();
        if (login != null)
        {
            login.dispose();
        }
        if (fail != null)
        {
            fail.dispose();
        }
        if (fuhuo != null)
        {
            fuhuo.dispose();
        }
    }

    void setMyWudi(object _data)
    {
        // The Unity null check is false once GameOver has destroyed the car, so the call is
        // skipped in that case.
        if (myCar)
        {
            myCar.GetComponent<My>().setWudi();
        }
    }

    void getSkin(object _data)
    {
        UserManager.GetInst().setSkin(UserManager.GetInst().seeVideoSkinId);
        ShowGetGiftUI showget = new ShowGetGiftUI(0);
    }

    void selectSkin(object _data)
    {
        // Skin 1 is the plain look: no texture and a _power of 1.97. Any other skin N loads
        // Texture/skin_(N-1) with _power 2.45, e.g. skin 3 loads Texture/skin_2.
        if (myCar && UserManager.GetInst().currentSkin != 1)
        {
            myCar.transform.Find("GameObject").Find("Sphere").GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture2D>("Texture/skin_" + (UserManager.GetInst().currentSkin - 1)));
            myCar.transform.Find("GameObject").Find("Sphere").GetComponent<MeshRenderer>().material.SetFloat("_power", 2.45f);
        }
        else if (myCar)
        {


            myCar.transform.Find("GameObject").Find("Sphere").GetComponent<MeshRenderer>().material.mainTexture = null;
            myCar.transform.Find("GameObject").Find("Sphere").GetComponent<MeshRenderer>().material.SetFloat("_power", 1.97f);
        }
    }


    void setSkinAd(object _data)
    {
        isSkinAD = true;
    }

    void setRotaryAd(object _data)
    {
        Debug.Log("fuzhi");
        isRotaryAd = true;
    }

    void BeginGame(object _data)
    {
        // Integer Random.Range excludes the upper bound, so the in-game track is audios[1] or
        // audios[2].
        this.GetComponent<AudioSource>().clip = audios[UnityEngine.Random.Range(1, 3)];
        this.GetComponent<AudioSource>().Play();

        // login comes from initUI, which both the first build and a revive run before this.
        login.dispose();

        fight = new Game.RunBall.Scripts.UI.FightUI();

        Debug.Log("fffffffffffffffffffffffffff");
        // isBegin turns on Update's scoring and makes InitPlayer remove its timer on the next
        // tick.
        isBegin = true;
        myCar.GetComponent<My>().BeginGame();

    }
    void initModel()
    {

        // Clears the planes, balls and qiqiu objects first, so a replay or revive never stacks a
        // second road.
        DestroyAll();
        // Range(0, 6) yields 0 to 5, so colorIndex is 1 to 6; the same index picks the background
        // sprite here and the road material in initPlane.
        colorIndex = UnityEngine.Random.Range(0, 6)+1;
        GameObject.Find("Camera/BG").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Texture/" + colorIndex.ToString());
        Debug.Log(colorIndex);
        initCamera();            /*初始化相机*/
        initPlane();
        initCar();
    }

    void GameReplay(object _data)
    {
        // Distance restarts at zero for a replay; step and pathPoint are reset inside initPlane.
        totalLen = 0;
        currentPoint = totalLen;
        initUI();
        initModel();
    }

    void PlayEffect(object _data)
    {
        if (fight != null)
        {
            // Controller c1 at index 1 together with transition t1 shows the speed effect;
            // StopEffect sets index 0 and stops t1. Both do nothing while no fight screen exists.
            fight.mainView.GetController("c1").selectedIndex = 1;
            fight.mainView.GetTransition("t1").Play();
            AudioClip speed = Resources.Load("Sound/speed") as AudioClip;
            GetComponent<AudioSource>().PlayOneShot(speed);
        }

    }

    void StopEffect(object _data)
    {
        if (fight != null)
        {
            fight.mainView.GetController("c1").selectedIndex = 0;
            fight.mainView.GetTransition("t1").Stop();
        }
    }
    void addFHUI(object _data)
    {
        // Receives the score captured by GameOver; the fight screen is disposed only after the
        // revive screen has opened.
        fuhuo = new HuhuoUI(lastPoint);
        if (fight != null)
        {
            fight.dispose();
            fight = null;
        }
    }
    void addFailUI(object _data)
    {
        // Clearing isFuhuo lets the first death of the next run offer a revive again.
        isFuhuo = false;
        ADManager.Instance.OpenAd("game_fail");
        if (fuhuo != null)
        {
            fuhuo.dispose();
            fuhuo = null;
        }
        fail = new Game.RunBall.Scripts.UI.FailUI(lastPoint);
        if (fight != null)
        {
            fight.dispose();
            fight = null;
        }
        Debug.Log("=========::" + isRotaryAd);
        // The check runs before playCount is incremented, so counts 0, 3, 6 and so on qualify. The
        // skin gift takes priority over the rotary gift.
        if (UserManager.GetInst().playCount % 3 == 0 && UserManager.GetInst().hasCanGetSkin() != "" && isSkinAD)
        {
            Debug.Log("aaaaaaaaaaaa");
            SkinGiftUI skinGift = new SkinGiftUI();
        }
        else
        {
            if (isRotaryAd)
            {
                Debug.Log("bbbbbbbbb");
                GiftUI gift = new GiftUI();
            }
        }

        UserManager.GetInst().playCount++;
    }

    void GameFuhuo(object _data)
    {
        // Rebuilds the road and car and starts at once; totalLen is not reset, so the score
        // carries on from where the run ended.
        initUI();
        initModel();
        BeginGame(null);
        myCar.GetComponent<My>().setWudi();
    }
    void GameOver(object item)
    {
        // Must run while fight still exists; the revive and fail handlers dispose it later.
        lastPoint = fight.mainView.GetChild("pointTxt").text;
        isBegin = false;
        // The explosion is placed at the car's child object, which is read before DestroyBall
        // removes the car.
        boomEffect = GameObject.Instantiate<GameObject>(Resources.Load("Export/boom") as GameObject);
        boomEffect.transform.position = myCar.transform.Find("GameObject").transform.position;
        AudioClip boom = Resources.Load("Sound/hit") as AudioClip;
        GetComponent<AudioSource>().PlayOneShot(boom);
        DestroyBall();
        Debug.Log("Over");
        // The one-second delay lets the explosion play before the revive or fail screen appears.
        Invoke("onGameReset", 1);
    }

    void onGameReset()
    {
        // In the Windows editor no ad is queried, so every death goes straight to the fail screen.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            addFailUI(null);
        }
        else
        {
            // On the first death of a run, the revive ad is queried, and its ready_success or
            // ready_fail event then opens the revive or fail screen. A death after a revive finds
            // isFuhuo still true and fails directly.
            if (!isFuhuo)
            {
                Debug.Log("isFuhuo false");
                isFuhuo = true;
                ADManager.Instance.IsAdReady("level_fail_mfzs");
            }
            else
            {
                Debug.Log("isFuhuo true");
                addFailUI(null);
            }
        }
    }

    void RemoveItem(object item)
    {
        // Removing the ball from ballList stops Update from setting its speed and frees a place
        // under AddPlayer's limit.
        GameObject itempos = (GameObject)item;
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i] == itempos)
            {
                ballList.RemoveAt(i);
            }
        }
        Destroy(itempos);
    }

    //---------------------------------------
    /*界面初始化方法*/
    //---------------------------------------
    void initUI()
    {
        // initUI runs before every build, so the menu track restarts on replays and revives too.
        this.GetComponent<AudioSource>().clip = audios[0];
        this.GetComponent<AudioSource>().Play();
        // isSkinAD is passed as it is at this moment; on the first build skin_ready_success cannot
        // have set it yet, because Start sends that query later.
        login = new LoginUI(simplemoney, isSkinAD);
        simplemoney.setTop();
    }
    //---------------------------------------
    /*模型生成方法*/
    //---------------------------------------
    void initCar()
    {
        // The player's car spawns at the origin, becomes ballList[0] and receives the camera and
        // the shared pathPoint list.
        myCar = GameObject.Instantiate<GameObject>(Resources.Load("Export/Car") as GameObject);
        myCar.transform.position = new Vector3(0, 0, 0);
        myCar.AddComponent<My>();
        myCar.GetComponent<My>().setEffectHide();
        // Uses the same skin rule as selectSkin, applied to each freshly spawned car.
        if (myCar && UserManager.GetInst().currentSkin != 1)
        {
            Debug.Log("cccccccccccccccccccccccccccc");
            myCar.transform.Find("GameObject").Find("Sphere").GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture2D>("Texture/skin_" + (UserManager.GetInst().currentSkin - 1)));
            myCar.transform.Find("GameObject").Find("Sphere").GetComponent<MeshRenderer>().material.SetFloat("_power", 2.45f);
        }
        else if (myCar)
        {
            Debug.Log("ffffffffffffffffffffffffffffff");
            myCar.transform.Find("GameObject").Find("Sphere").GetComponent<MeshRenderer>().material.mainTexture = null;
            myCar.transform.Find("GameObject").Find("Sphere").GetComponent<MeshRenderer>().material.SetFloat("_power", 1.97f);
        }
        myCar.GetComponent<My>().SetCamera(mainCamera);
        myCar.GetComponent<My>().SetPathPoint(pathPoint);
        ballList.Add(myCar);


        // The float Range gives an interval of 1.5 to 3.5 seconds.
        Timers.inst.Add(1.5f + UnityEngine.Random.Range(0f, 2f), -1, InitPlayer);
    }

    void InitPlayer(object param)
    {
        if (!isBegin)
        {
            // A count of 1 means only the player's car exists, so at most one rival is added
            // before the start.
            if (ballList.Count == 1)
            {
                GameObject car2 = GameObject.Instantiate<GameObject>(Resources.Load("Export/OtherCar") as GameObject);
                car2.transform.position = new Vector3(0, 0, -5);
                // Integer Range(0, 6) gives lateral offsets from -3 to 2.
                car2.transform.Find("GameObject").transform.localPosition = new Vector3(-3 + UnityEngine.Random.Range(0, 6), 0, 0);
                car2.AddComponent<Player>();
                car2.GetComponent<Player>().SetPathPoint(pathPoint);
                car2.GetComponent<Player>().BeginGame();
                car2.GetComponent<Player>().initRole(myCar);
                ballList.Add(car2);
            }
        }
        else
        {

            Timers.inst.Remove(InitPlayer);
        }

    }

    //---------------------------------------
    /*相机初始化方法*/
    //---------------------------------------
    void initCamera()
    {
        mainCamera.transform.position = new Vector3(0, 1.7f, -10);
        mainCamera.transform.eulerAngles = new Vector3(0, 0, 0);
        mainCamera.GetComponent<Camera>().fieldOfView = 60;
    }
    //---------------------------------------
    /*平面初始化方法*/
    //---------------------------------------
    void initPlane()
    {
        // step returns to 5 because this method fills slots 0 to 4 (z = 0 to 252), and Update
        // places the next plane in slot 5.
        pathPoint.Clear();
        step = 5;
        colorMatObj = Resources.Load<Material>("Material/road" + colorIndex.ToString());
        GameObject item;
        // The first two slots use the plain Export/Plane prefab, and their root transforms become
        // path points.
        for (int i = 0; i < 2; i++)
        {
            item = GameObject.Instantiate<GameObject>(Resources.Load("Export/Plane") as GameObject);
            item.transform.position = new Vector3(0, 0, distance * i);
            item.name = "plane";
            item.transform.parent = planeParent.transform;
            pathPoint.Add(item.transform);
            planeList.Add(item);
            item.transform.Find("Plane").gameObject.GetComponent<MeshRenderer>().material = colorMatObj;
        }
        // Slots 2 to 4 get random layouts; only children named Plane become path points and take
        // the road material.
        for (int i = 0; i < step - 2; i++)
        {
            item = GameObject.Instantiate<GameObject>(Resources.Load(GetCreatePlaneName()) as GameObject);
            item.name = item.name.Replace("(Clone)", "");
            item.transform.position = new Vector3(0, 0, distance * (i + 2));
            item.AddComponent<CubeMove>();
            item.GetComponent<CubeMove>().initMove();
            item.transform.parent = planeParent.transform;
            SetAllBoxColor(item);
            for (int j = 0; j < item.transform.childCount; j++)
            {
                if (item.transform.GetChild(j).name == "Plane")
                {
                    pathPoint.Add(item.transform.GetChild(j).transform);
                    item.transform.GetChild(j).GetComponent<MeshRenderer>().material = colorMatObj;
                }
            }
            planeList.Add(item);
        }
    }
    //改变指定平面模型的颜色
    void SetAllBoxColor(GameObject sp)
    {
        // The index comes from cubeColorIndex, so planes spawned after a colour change already
        // match the current box colour.
        Material mtrBox = Resources.Load<Material>("Material/mat" + cubeColorIndex.ToString());
        GameObject boxParObj = null;
        // Only the first child matching Cube is painted; a plane without such a child is left as
        // it is.
        for (int i = 0; i < sp.transform.childCount; i++)
        {
            if (RegUtil.IsMatch(sp.transform.GetChild(i).name, "Cube"))
            {
                boxParObj = sp.transform.GetChild(i).gameObject;
                break;
            }
        }
        if (boxParObj != null)
        {
            for (int i = 0; i < boxParObj.transform.childCount; i++)
            {
                boxParObj.transform.GetChild(i).GetComponent<MeshRenderer>().material = mtrBox;
            }
        }

    }
    /// <summary>
    /// 获取创建的板子的名称
    /// </summary>
    /// <returns></returns>
    string GetCreatePlaneName()
    {
        // Lists Export/Plane1 to Export/PlaneN for the current allPlaneNum; with 13 and a last
        // pick of Plane4, one of the other 12 is chosen.
        ArrayList list = new ArrayList();
        for (int i = 1; i <= allPlaneNum; i++)
        {
            list.Add("Export/Plane" + i);
        }
        if (lastPlaneName != "")
        {
            int index = list.IndexOf(lastPlaneName);
            // The last name is missing from the list when it came from a larger pool; in that case
            // nothing is removed.
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }
        lastPlaneName = list[UnityEngine.Random.Range(0, list.Count)].ToString();
        return lastPlaneName;
    }
    //---------------------------------------
    /*初始化方法*/
    //---------------------------------------
    void DestroyAll()
    {
        // Each helper destroys its objects and then empties its list.
        DestroyPlane();
        DestroyBall();
        DestroyQiqiu();
    }
    void DestroyQiqiu()
    {
        foreach (GameObject qiqiu in qiqiuList)
        {
            Destroy(qiqiu);
        }
        qiqiuList.Clear();
    }
    void DestroyBall()
    {
        foreach (GameObject ball in ballList)
        {
            Destroy(ball);
        }
        ballList.Clear();
    }
    void DestroyPlane()
    {
        foreach (GameObject plane in planeList)
        {
            Destroy(plane);
        }
        planeList.Clear();
    }
    float totalLen;
    float currentPoint;
    GameObject boomEffect;
    bool isSkinAD;
    bool isRotaryAd;
    bool isFuhuo;
    void Update()
    {
        // While time is paused, scoring, recycling and speed changes are all skipped.
        if (Time.timeScale == 0)
        {
            return;
        }
        if (isBegin)
        {

            // Distance thresholds set the pool of plane prefabs: 13 below 500, then 15, then 17,
            // and 19 past 2000.
            if (currentPoint > 2000)
            {
                allPlaneNum = 19;

            }
            else if (currentPoint > 1000)
            {
                allPlaneNum = 17;
            }
            else if (currentPoint > 500)
            {
                allPlaneNum = 15;
            }
            else
            {
                allPlaneNum = 13;
            }
            //2 计算车子移动长度
            totalLen += 0.001f * myCar.GetComponent<My>().myBallV;
            // Distance grows each frame by a thousandth of the player's speed, e.g. a speed of 80
            // adds 0.08 per frame.
            currentPoint = totalLen;
            fight.mainView.GetChild("pointTxt").text = currentPoint.ToString("f1");
            // One colour change fires per 50 units; crossing 150 makes the floor 3, which exceeds
            // a count of 2, so the count rises to 3 and the boxes change.
            if (Math.Floor(currentPoint / 50) > colorCount)
            {
                colorCount++;
                
                ChangeAllBoxColor();
            }
            float dot = 0;
            if (planeList.Count > 1)
            {
                // A dot product below zero means the plane lies behind the camera. The test uses
                // the second plane, so the oldest plane goes only after the plane after it has
                // also passed.
                Vector3 dir = planeList[1].transform.position - mainCamera.transform.position;
                dir = dir.normalized;
                dot = Vector3.Dot(mainCamera.transform.forward, dir);
            }
            if (planeList.Count > 1 && dot < 0)
            {
                Destroy(planeList[0]);
                planeList.RemoveAt(0);
                // The new plane goes into slot step, e.g. z = 315 when step is 5, one slot beyond
                // the farthest plane.
                GameObject item = GameObject.Instantiate<GameObject>(Resources.Load(GetCreatePlaneName()) as GameObject);
                item.name = item.name.Replace("(Clone)", "");
                item.transform.position = new Vector3(0, 0, distance * step);
                item.AddComponent<CubeMove>();
                item.GetComponent<CubeMove>().initMove();
                item.transform.parent = planeParent.transform;
                SetAllBoxColor(item);
                planeList.Add(item);
                // The shared list then holds only the new plane's points; the existing balls
                // receive those points through AddPathPoint below.
                pathPoint.Clear();
                // A qiqiu object is placed near the new slot, and a rival near the previous slot,
                // e.g. at z = 262 when step is 5.
                CreateQiqiu(distance * step);
                AddPlayer(new Vector3(0, 0, 10 + distance * (step - 1)));
                for (int j = 0; j < item.transform.childCount; j++)
                {
                    if (item.transform.GetChild(j).name == "Plane")
                    {
                        pathPoint.Add(item.transform.GetChild(j).transform);
                        item.transform.GetChild(j).GetComponent<MeshRenderer>().material = colorMatObj;
                        // This loop also reaches a rival that AddPlayer has just added.
                        foreach (GameObject ball in ballList)
                        {
                            if (ball.GetComponent<My>() != null)
                            {
                                ball.GetComponent<My>().AddPathPoint(item.transform.GetChild(j).transform);//获取当前area的transform，用来判断玩家在area上
                            }
                            else if (ball.GetComponent<Player>() != null)
                            {
                                ball.GetComponent<Player>().AddPathPoint(item.transform.GetChild(j).transform);//获取当前area的transform，用来判断玩家在area上
                            }
                        }
                    }
                }
                step++;
            }
            // With fewer than two qiqiu objects, dot keeps the value from the plane test, but the
            // count check below still prevents removal.
            if (qiqiuList.Count > 1)
            {
                Vector3 dir1 = qiqiuList[0].transform.position - mainCamera.transform.position;
                dir1 = dir1.normalized;
                dot = Vector3.Dot(mainCamera.transform.forward, dir1);
            }
            if (qiqiuList.Count > 1 && dot < 0)
            {
                Destroy(qiqiuList[0]);
                qiqiuList.RemoveAt(0);
            }

            // Below 200 units this loop sets no speeds.
            foreach (GameObject ball in ballList)
            {
                if (ball.GetComponent<My>() != null)
                {
                    if (currentPoint >= 200)
                    {
                        // Player speed rises by 5 per 100 units from 200 onward. At 300 the call
                        // is setSpeed(70, 80). From 600 it stays at setSpeed(80, 90).
                        if (Mathf.Floor((currentPoint - 100) / 100) * 5 + 60 <= topSpeed)
                        {
                            ball.GetComponent<My>().setSpeed((int)(Mathf.Floor((currentPoint - 100) / 100) * 5 + 60), (int)(Mathf.Floor(((currentPoint - 100) / 100)) * 5 + 70));
                        }
                        else
                        {
                            ball.GetComponent<My>().setSpeed(topSpeed, topSpeed + 10);
                        }
                    }
                }
                else if (ball.GetComponent<Player>() != null)
                {
                    if (currentPoint >= 200)
                    {
                        // Rivals follow the same steps as the player but 10 lower, capped at
                        // topSpeed - 10. At 300 they get setSpeed(60, 70), and from 500 on they
                        // get setSpeed(70, 80).
                        if (Mathf.Floor((currentPoint - 100) / 100) * 5 + 50 <= topSpeed - 10)
                        {
                            ball.GetComponent<Player>().setSpeed((int)(Mathf.Floor((currentPoint - 100) / 100) * 5 + 50), (int)(Mathf.Floor((currentPoint - 100) / 100) * 5 + 60));
                        }
                        else
                        {
                            ball.GetComponent<Player>().setSpeed(topSpeed - 10, topSpeed);
                        }
                    }
                }

            }
        }

    }
    void AddPlayer(Vector3 pos)
    {
        // A rival spawns only while ballList holds five balls or fewer, so the player and rivals
        // never exceed six.
        if (ballList.Count <= 5)
        {
            GameObject car2 = GameObject.Instantiate<GameObject>(Resources.Load("Export/OtherCar") as GameObject);
            car2.transform.position = pos;
            car2.transform.Find("GameObject").transform.localPosition = new Vector3(-3 + UnityEngine.Random.Range(0, 6), 0, 0);
            car2.AddComponent<Player>();
            car2.GetComponent<Player>().SetPathPoint(pathPoint);
            car2.GetComponent<Player>().BeginGame();
            car2.GetComponent<Player>().initRole(myCar);
            ballList.Add(car2);
        }
    }
    void CreateQiqiu(float posZ)//创建
    {
        GameObject qiqiu1 = GameObject.Instantiate<GameObject>(Resources.Load("Export/qiqiu6") as GameObject);
        // X ranges from -15 to 14 and z from posZ - 5 to posZ + 4; the integer Range(0, 1) always
        // returns 0, so y is always 10.
        qiqiu1.transform.position = new Vector3(-15 + UnityEngine.Random.Range(0, 30), 10 + UnityEngine.Random.Range(0, 1), posZ - 5 + UnityEngine.Random.Range(0, 10));
        qiqiuList.Add(qiqiu1);
    }
    /// <summary>
    /// 改变板子的颜色
    /// </summary>
    void ChangeAllBoxColor()
    {
        // Cycles through 1, 2, 3 and 4, then back to 1.
        cubeColorIndex++;
        if (cubeColorIndex > 4)
        {
            cubeColorIndex = 1;
        }
        Material mtrBox = Resources.Load<Material>("Material/mat" + cubeColorIndex.ToString());
        foreach (GameObject plane1 in planeList)
        {
            GameObject boxParObj = null;
            for (int i = 0; i < plane1.transform.childCount; i++)
            {
                // The box container is the first child whose name, matched against the
                // letters-only pattern, gives Cube.
                if (RegUtil.Match(plane1.transform.GetChild(i).name, "[a-zA-Z]*") == "Cube")
                {
                    boxParObj = plane1.transform.GetChild(i).gameObject;
                    break;
                }
            }
            if (boxParObj != null)
            {
                for (int j = 0; j < boxParObj.transform.childCount; j++)
                {
                    // The old colour is read first and put back on the new material, so the swap
                    // shows no jump and DOColor then fades to the new material's colour over 0.5
                    // seconds.
                    Color oldColor = boxParObj.transform.GetChild(j).gameObject.GetComponent<MeshRenderer>().material.GetColor("_Color");
                    boxParObj.transform.GetChild(j).gameObject.GetComponent<MeshRenderer>().material = mtrBox;
                    // Reading material after the assignment returns the renderer's own instance,
                    // so SetColor and the tween change only this box and not the shared mtrBox
                    // asset.
                    boxParObj.transform.GetChild(j).gameObject.GetComponent<MeshRenderer>().material.SetColor("_Color", oldColor);
                    Color changeColor = mtrBox.GetColor("_Color");
                    boxParObj.transform.GetChild(j).gameObject.GetComponent<MeshRenderer>().material.DOColor(changeColor, 0.5f);
                }
            }
        }
    }
}
