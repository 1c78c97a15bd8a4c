/*
 * Drives one level run for the player's ball. Start snapshots the pose of every collider-bearing
 * obstacle, picks a random road texture and background, locates the start, finish and camera rig,
 * and hooks EventManager events. Each frame, Update moves this object and the camera rig forward
 * by speed while a pointer drag positions the ball inside clamped bounds; progress is where the
 * ball's z falls between start and finish. The integer overGame gates the flow: 0 while playing, 1
 * while a death or finish is pending, 2 once it has resolved. A GameOver event records the death
 * point and, a second later, offers a relive or a failure; Relive uses the saved poses to rebuild
 * the track, while once-per-second Invoke timers count down the boost and sprint until SetQidian
 * cancels them.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoveScript : MonoBehaviour
{
    /// <summary>
    /// Collects every object with a MeshCollider, BoxCollider or SphereCollider into AllGame, then
    /// records each one's current world position and rotation at the same index in Standard and
    /// Standard1. SetBallPos relies on these three lists staying index-aligned.
    /// </summary>
    void GetAllMBS()
    {
        Component[] mbs = FindObjectsOfType(typeof(MeshCollider)) as MeshCollider[]; //Or any other component}
        foreach (MeshCollider mb in mbs)
        {
            // Objects with these names are left out, so SetBallPos never hides or repositions
            // them.
            if (mb.name != "Quad"&&mb.name!= "Box001"&& mb.name != "Box008")
            {
                AllGame.Add(mb.gameObject);
            }
        }

        Debug.Log(AllGame.Count+ "所有对象++++++++");
        Component[] audios = FindObjectsOfType(typeof(BoxCollider)) as BoxCollider[]; //Or any other component}
        foreach (BoxCollider mb in audios)
        {
            if (mb.name != "platform"&& mb.name != "Finish"&& mb.name != "Platfrom")
            {
                AllGame.Add(mb.gameObject);
            }
        }

        Component[] audios1 = FindObjectsOfType(typeof(SphereCollider)) as SphereCollider[]; //Or any other component}
        foreach (SphereCollider mb in audios1)
        {
            if (mb.name == "platform" || mb.name == "Finish"|| mb.name == "Platfrom")
            {
                Debug.Log(mb.name + "对象>>>>>>>>>>>>>>>>>>>>>");
            }
            else
            {
                AllGame.Add(mb.gameObject);
            }
            
        }
        Debug.Log(AllGame.Count + "所有对象++++");
        // Start calls this before anything moves, so the snapshot holds the level's initial
        // layout.
        for (int i = 0; i < AllGame.Count; i++)
        {
            Standard.Add(AllGame[i].transform.position);
            Standard1.Add(AllGame[i].transform.rotation);
        }
        Debug.Log(Standard.Count + "所有对象++++");
    }
    void Start()
    {
        if (GameObject.Find("Directional Light"))
        {
            GameObject.Find("Directional Light").transform.position = new Vector3(0, 3, 0);
            GameObject.Find("Directional Light").transform.eulerAngles = new Vector3(132, -58, -46);
        }
        // The snapshot must come first, and SetXiFuCar resets the box capsule radius to its normal
        // 0.66.
        GetAllMBS();
        SetXiFuCar(0.66f);
        SaveDataManager.Instance.ColorName = "color0";
        AndroidManager.StartLevel("shqq"+PlayerPrefs.GetInt("Level"));
               
        Debug.Log(PlayerPrefs.GetString("SkinNumber")+ "hhhhhhhhhhhhhhhhhhhhhhhhhhh");
        SaveDataManager.Instance.SkinNumber = PlayerPrefs.GetString("SkinNumber");
        // The stored values replace the SaveDataManager values only when the keys exist, since the
        // current value is passed as the fallback.
        SaveDataManager.Instance.DiamondNum = PlayerPrefs.GetInt("SaveDiamondNum", SaveDataManager.Instance.DiamondNum);
        SaveDataManager.Instance.SkinData = PlayerPrefs.GetString("SaveSkinData", SaveDataManager.Instance.SkinData);
        StartFloat = SaveDataManager.Instance.TimeDiamondUIFloat;
        StartFloatSprint =  SaveDataManager.Instance.TimeSprint;
        Debug.Log("当前关卡"+ PlayerPrefs.GetInt("Level"));
        Input.multiTouchEnabled = false;
        // The platform is looked up under the current level's root first, then under "GameObject",
        // then by bare name. Whichever is found gets a road texture here and later serves as the
        // reference frame in SetBallPos.
        plane = GameObject.Find("Level" + PlayerPrefs.GetInt("Level", 1) + "/Platfrom");
        // p selects the road texture Texture/road{p+1} and, below, which background palette is
        // used.
        int p = (int)UnityEngine.Random.Range(0f, 3f);
        if (plane != null)
        {
            plane.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (p + 1));
            
            
        }
        else if (GameObject.Find("GameObject/platform") != null)
        {
            plane = GameObject.Find("GameObject/platform");
            plane.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (p + 1));

        }
        else if (GameObject.Find("platform") != null)
        {
            plane = GameObject.Find("platform");
            plane.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (p + 1));

        }
        else
        {
            plane = GameObject.Find("Level" + PlayerPrefs.GetInt("Level", 1) + "/Platfrom");
            Debug.Log("22222222222222222222" + plane.name);
            plane.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (p + 1));
        }
        
        // Each palette entry is an "R,G,B" string in 0–255, and dividing by 255 gives Unity's 0–1
        // colour; for example, "96,176,241" becomes about (0.376, 0.690, 0.945). When p is 0, the
        // camera background is left as it is.
        if (p == 1)
        {
            int j = (int)UnityEngine.Random.Range(0f, 4f);
            string[] rang = bgArr[j].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(rang[0]) / 255, float.Parse(rang[1]) / 255, float.Parse(rang[2]) / 255);
        }
        else if (p == 2)
        {
            int j = (int)UnityEngine.Random.Range(0f, 4f);
            string[] rang = bgArr1[j].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(rang[0]) / 255, float.Parse(rang[1]) / 255, float.Parse(rang[2]) / 255);
        }
        else if (p == 3)
        {
            int j = (int)UnityEngine.Random.Range(0f, 4f);
            string[] rang = bgArr2[j].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(rang[0]) / 255, float.Parse(rang[1]) / 255, float.Parse(rang[2]) / 255);
        }
        else if (p == 4)
        {
            int j = (int)UnityEngine.Random.Range(0f, 4f);
            string[] rang = bgArr3[j].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(rang[0]) / 255, float.Parse(rang[1]) / 255, float.Parse(rang[2]) / 255);
        }

        // The start and finish markers are accepted with either capitalisation; their z positions
        // become startZ and finishZ, the two ends of the progress scale.
        if (GameObject.Find("Start") != null)
        {
            start = GameObject.Find("Start");
        }
        else
        {
            start = GameObject.Find("start");
        }
        if (GameObject.Find("Finish") != null)
        {
            finish = GameObject.Find("Finish");
        }
        else
        {
            finish = GameObject.Find("finish");
        }
        cameraParent = GameObject.Find("Camera Parent");
        GameObject.Find("LevelNo").GetComponent<TextMesh>().text = SetLanguage.Instance.Language ? "Level" + PlayerPrefs.GetInt("Level", 1) : "关卡" + PlayerPrefs.GetInt("Level", 1); ;
        // cameraParent must be found before these lines and before LoadCra, which parents an
        // effect to it.
        offsetZ = transform.position.z - cameraParent.transform.position.z;
        cameraOffset = cameraParent.transform.position;
        // ball is the Sphere child: its world z drives every progress value, and its local
        // position is what dragging moves.
        ball = this.gameObject.transform.Find("Sphere");
        startZ = start.transform.position.z;
        finishZ = finish.transform.position.z;
        // OnDestroy removes these listeners. During a run, GameOver removes its own listener and
        // Relive adds it back.
        EventManager.GetInstance.AddEventListener("GameOver", GameOver);
        EventManager.GetInstance.AddEventListener("onReLive", Relive);
        EventManager.GetInstance.AddEventListener("SetxifuAct", SetxifuAct);
        // A pending start flag from UIManager starts the run at once instead of waiting for the
        // first drag; clearing the flag makes it fire only once.
        if (UIManager.beginGame)
        {
            BeginGame();
            UIManager.beginGame = false;
        }
        LoadCra();
        EventManager.GetInstance.DispatchEvent("OpenVideo", null);
    }

    /// <summary>
    /// Instantiates the effect prefabs from Resources as inactive children, one under the camera
    /// rig and two under Sphere, and caches the trail and speed-line objects. It then rebuilds the
    /// shared SaveModel list from the children of Sphere/pifu in sibling order, which is the order
    /// that SaveModelIndex values index into.
    /// </summary>
    void LoadCra()
    {
        box = this.gameObject.transform.Find("box").gameObject;
        Debug.Log("box" + box.name);
        //方糖粒子效果
        DestinationEff = Instantiate(Resources.Load("CRA/jiesuanlizi") as GameObject, cameraParent.transform);
        DestinationEff.transform.localPosition = new Vector3(0, 6.4f, 15.2f);
        DestinationEff.SetActive(false);
        //冲刺特效
        Sprint = Instantiate(Resources.Load("CRA/chongci") as GameObject, this.gameObject.transform.Find("Sphere").gameObject.transform);
        Sprint.transform.localPosition = new Vector3(0f, 0f, 0f);
        Sprint.SetActive(false);
        //终点冲刺环绕特效
        SprintZD = Instantiate(Resources.Load("CRA/chong") as GameObject, this.gameObject.transform.Find("Sphere").gameObject.transform);
        SprintZD.transform.localPosition = new Vector3(0f, 0f, 0f);
        SprintZD.SetActive(false);
        //球球尾巴
        Trails = this.gameObject.transform.Find("Sphere").Find("Trails").gameObject;



        //加速线
        SuDuXian = GameObject.Find("suduxian");
        if (SuDuXian)
        {
            SuDuXian.SetActive(false);
        }
        //保存模型
        SaveDataManager.Instance.SaveModel.Clear();
        foreach (Transform tmp in transform.Find("Sphere/pifu").transform)
        {
            SaveDataManager.Instance.SaveModel.Add(tmp.gameObject);
        }
        // The model is applied now and again on every later "SetSaveModel" event, keeping the
        // visible skin in step with the saved data.
        SetSaveModel();
        EventManager.GetInstance.AddEventListener("SetSaveModel", SetSaveModel);

        // diamondUi is static, so every later MoveScript instance shares a single DiamondUI.
        if (diamondUi == null)
            diamondUi = new DiamondUI();
    }
    /// <summary>
    /// 设置替代模型
    /// </summary>
    void SetSaveModel(object data = null)
    {
        // Walks the saved skin states. Entries "2" or "4" show their model, record the index in
        // SaveSkinIndex and clear SaveSkin; other entries hide their model. The first non-matching
        // entry seen while SaveSkinIndex is still 10000 sets it to 100 and sets SaveSkin. A
        // SaveModelIndex of 10000 means no model and is skipped. Example: states ["1","2"] with
        // SaveModelIndex [10000, 3] give index 100, then 1; model 3 is shown and the trails are
        // hidden.
        Debug.Log("更换球球 模型");
        SaveDataManager.Instance.SaveSkinIndex = 10000;
        string[] strArrayData = SaveDataManager.Instance.GetSaveData();
        for (int i = 0; i < strArrayData.Length; i++)
        {
            if (i < strArrayData.Length)
            {
                if (strArrayData[i] == "2" || strArrayData[i] == "4")
                {
                    Debug.Log("当前加载：" + SaveDataManager.Instance.SaveName[i]+"模型"+i);
                    if (SaveDataManager.Instance.SaveModelIndex[i] != 10000)
                    {
                        SaveDataManager.Instance.SaveModel[SaveDataManager.Instance.SaveModelIndex[i]].SetActive(true);
                        SaveDataManager.Instance.SaveSkin = false;
                        SaveDataManager.Instance.SaveSkinIndex = i;
                    }
                }
                else
                {
                    
                    
                    if (SaveDataManager.Instance.SaveModelIndex[i] != 10000)
                    {
                        SaveDataManager.Instance.SaveModel[SaveDataManager.Instance.SaveModelIndex[i]].SetActive(false);
                    }
                    if (SaveDataManager.Instance.SaveSkinIndex == 10000)
                    {
                        SaveDataManager.Instance.SaveSkinIndex = 100;
                        SaveDataManager.Instance.SaveSkin = true;
                    }
                }
            }
            else
            {
                Debug.Log("当前普通皮肤");
            }
        }
        if (!SaveDataManager.Instance.SaveSkin)
        {
            Trails.SetActive(false);
        }
        else
        {
            Trails.SetActive(true);
        }
    }
    /// <summary>
    /// Used only for the UIManager start flag; a drag instead starts the run through begin after
    /// 0.2 s.
    /// </summary>
    void BeginGame()
    {
        isGame = true;
        EventManager.GetInstance.DispatchEvent("GameBegin", null);
    }

    /// <summary>
    /// Unhooks every listener this component registered, including SetSaveModel from LoadCra.
    /// </summary>
    void OnDestroy()
    {
        Debug.Log("aaaaaaaaaasssssaaaaaaaaaa");
        EventManager.GetInstance.RemoveEventListener("GameOver", GameOver);
        EventManager.GetInstance.RemoveEventListener("onReLive", Relive);
        EventManager.GetInstance.RemoveEventListener("SetSaveModel", SetSaveModel);
        EventManager.GetInstance.RemoveEventListener("SetxifuAct", SetxifuAct);
    }

    /// <summary>
    /// Returns to playing after a death: overGame goes back to 0, input is released and the posui
    /// animation is stopped. The chosen model is shown again when SaveSkinIndex is not the default
    /// 100 and its SaveModelIndex is not 10000. SetBallPos then rebuilds the track, and the
    /// GameOver listener is re-added because GameOver removed it.
    /// </summary>
    void Relive(object _data)
    {
        Gameover = false;
        Debug.Log("Relive");
        isGame = true;
        isLive = true;
        isClick = false;
        overGame = 0;
        ball.Find("posui").gameObject.GetComponent<Animation>().Play("stop");
    
        if (SaveDataManager.Instance.SaveSkinIndex != 100&& 10000 != SaveDataManager.Instance.SaveModelIndex[SaveDataManager.Instance.SaveSkinIndex])
        {
            SaveDataManager.Instance.SaveModel[SaveDataManager.Instance.SaveModelIndex[SaveDataManager.Instance.SaveSkinIndex]].SetActive(true);
        }
        SetBallPos();
        if (SaveDataManager.Instance.SaveSkin)
        {
            Trails.SetActive(true);
        }
        EventManager.GetInstance.AddEventListener("GameOver", GameOver);
    }

    /// <summary>
    /// Rebuilds the track for a relive from the Start snapshot. Objects whose saved position lies
    /// behind the death point, measured as z in the platform's local space, are hidden. This object
    /// is then placed 15 units before the death point with the camera rig 10.57 behind it. A fresh
    /// CRA/Start prefab replaces any earlier clone, 5 units before the death point.
    /// </summary>
    void SetBallPos()
    {
        Debug.Log("球的位置" + plane.transform.InverseTransformPoint(this.gameObject.transform.Find("Sphere").transform.position).z);
        for (int i = 0; i < AllGame.Count; i++)
        {
            if (plane.transform.InverseTransformPoint(Standard[i]).z < plane.transform.InverseTransformPoint(GameOverPos).z)
            {
                AllGame[i].SetActive(false);
            }
        }
        // Only active objects go back to their saved pose with zero velocity; hidden ones keep
        // their current pose.
        for (int i = 0; i < Standard.Count; i++)
        {
            if (AllGame[i].activeSelf)
            {
                AllGame[i].transform.position = Standard[i];
                AllGame[i].transform.rotation = Standard1[i];
                if (AllGame[i].GetComponent<Rigidbody>())
                {
                    AllGame[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
                }
            }
        }
        //重置cra的位置
        this.gameObject.transform.localPosition = new Vector3(0, 0, GameOverPos.z- 15);
        cameraParent.transform.localPosition = new Vector3(0, 0, this.gameObject.transform.position.z - 10.57f);
        this.gameObject.transform.Find("box").transform.localPosition = new Vector3(0, 0, 0);
        this.gameObject.transform.Find("Sphere").transform.localPosition = new Vector3(0, 0, 0);
        if (GameObject.Find("Start(Clone)"))
        {
            Destroy(GameObject.Find("Start(Clone)"));
        }
        GameObject gameObject = Instantiate(Resources.Load("CRA/Start") as GameObject);
        gameObject.transform.position = new Vector3(0, GameOverPos.y, GameOverPos.z - 5);
        MeshRenderer[] mr1 = gameObject.GetComponentsInChildren<MeshRenderer>();

        // "color0" is the default set in Start, so the new start piece is retextured and retagged
        // only after ColorName has changed.
        if (SaveDataManager.Instance.ColorName != "color0")
        {
            for (int i = 0; i < mr1.Length; i++)
            {
                mr1[i].material.mainTexture = Resources.Load<Texture>("Texture/" + SaveDataManager.Instance.ColorName);
                mr1[i].tag = SaveDataManager.Instance.ColorName;
            }
        }
        //重置摄像机的位置
        cameraParent.transform.Find("Main Camera").GetComponent<Animator>().enabled = false;
        cameraParent.transform.Find("Main Camera").transform.localPosition = new Vector3(0, 15, 6);
    }

    /// <summary>
    /// Handles each death once: overGame 1 blocks repeats, and the listener stays removed until
    /// Relive adds it back. The handler records Sphere's world position for SetBallPos, hides all
    /// skin models and the trail, and plays the posui animation. It then schedules showDieOver as a
    /// single Timers callback one second later.
    /// </summary>
    void GameOver(object _data)
    {
        if (overGame == 1)
        {
            return;
        }
        
        GameOverPos = this.gameObject.transform.Find("Sphere").transform.position;
        AndroidManager.FailLevel("shqq"+PlayerPrefs.GetInt("Level"), "");
        Debug.Log("GameOver");
        SaveBallAudio.Instance.PlayAudioSmash();
        ADManager.Instance.ShockPhone();
        for (int i = 0; i < SaveDataManager.Instance.SaveModel.Count; i++)
        {
            SaveDataManager.Instance.SaveModel[i].SetActive(false);
        }
        EventManager.GetInstance.DispatchEvent("showFightAnimation", null); 
        EventManager.GetInstance.RemoveEventListener("GameOver", GameOver);
        cameraParent.transform.Find("Main Camera").GetComponent<Animator>().enabled = true;
        overGame = 1;
        Trails = this.gameObject.transform.Find("Sphere").Find("Trails").gameObject;
        Trails.SetActive(false);
        ball.Find("posui").gameObject.GetComponent<Animation>().Play("play");
        Timers.inst.Add(1, 1, showDieOver);
    }

    /// <summary>
    /// Runs one second after GameOver. SetQidian first cancels the boost and sprint timers, and
    /// overGame 2 makes Update return before its run logic. Progress is (ball z − startZ) /
    /// (finishZ − startZ) · 100, truncated: with start 0, finish 200 and the ball at 50, it is 25.
    /// That value is sent with ShowReLive when UIManager.adArr is set; otherwise ShowFail is
    /// raised.
    /// </summary>
    void showDieOver(object param)
    {
        SetQidian();
        Debug.Log("广告准备"+ UIManager.adArr.ToString());
        overGame = 2;
        if (UIManager.adArr)
        {
            Debug.Log("<<<<" + (int)((ball.position.z - startZ) / (finishZ - startZ) * 100));
            EventManager.GetInstance.DispatchEvent("ShowReLive", (int)((ball.position.z - startZ) / (finishZ - startZ) * 100));
        }
        else
        {
            //结算界面
            EventManager.GetInstance.DispatchEvent("ShowFail", null);
        }
        // The best progress for each scene is stored under the scene name plus "Per", capped at
        // 100; it only ever increases.
        if ((int)((ball.position.z - startZ) / (finishZ - startZ) * 100) > PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "Per", 0))
        {
            if ((int)((ball.position.z - startZ) / (finishZ - startZ) * 100) > 100)
            {
                PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Per", 100);
            }
            else
            {
                PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Per", (int)((ball.position.z - startZ) / (finishZ - startZ) * 100));
            }
        }
    }

    /// <summary>
    /// Timers callback 1.5 s after the ball passes the finish. overGame 2 halts the run logic,
    /// while Gameover keeps Update moving this object forward at the current speed until onSuccess
    /// clears it two seconds later.
    /// </summary>
    void stopBall(object param)
    {
        overGame = 2;
        Gameover = true;
        Timers.inst.Add(2, 1, onSuccess);
        

    }
    /// <summary>
    /// Each frame, the box follows Sphere and pointer movement feeds Direction so the pifu child
    /// faces the drag. The run logic then advances the ball, handles the finish and maps the drag
    /// onto the ball's local position. With overGame 2 or time paused, nothing past the facing step
    /// runs; with overGame 1, the run still advances but input is ignored.
    /// </summary>
    void Update()
    {
        box.transform.position = this.gameObject.transform.Find("Sphere").gameObject.transform.position;
        Vector3 F = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z);
        Vector3 S = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(F);
        UpdateMousePosition();
        UpdateController();

        Vector3 _direction = Direction;
        _direction.x = Mathf.Abs(_direction.x) * _direction.x;
        _direction.y = Mathf.Abs(_direction.y) * _direction.y;

        if (_direction.magnitude > 0)
        {
            Quaternion _rotation = Quaternion.LookRotation(Vector3.Slerp(transform.Find("Sphere/pifu").transform.forward, _direction, 0.1f), Vector3.up);
        }
        // The pifu child looks along the accumulated drag direction.
        transform.Find("Sphere/pifu").transform.LookAt(transform.Find("Sphere/pifu").transform.position + direction);
        if (Gameover == true)
        {
            base.gameObject.transform.Translate(new Vector3(0, 0, speed));
        }
        if (overGame == 2||Time.timeScale==0)
        {
            return;
        }
        // Before the run starts, a press in the bottom band of the screen is ignored for that
        // frame, so it sets no drag start. The band scales from a 1136-pixel reference height: on
        // a 1920-pixel screen it is 234·1920/1136 = 395 pixels with four or more icons, otherwise
        // 175.
        if (!isGame && Input.GetMouseButtonDown(0))
        {
            if (AndroidManager.GetIconCount()>= 4)
            {
                if (Input.mousePosition.y < (234*Screen.height)/1136)
                {
                    return;
                }
            }
            else
            {
                if (Input.mousePosition.y < (104 * Screen.height) / 1136)
                {
                    return;
                }
            }
        }
        if (isGame)
        {
            // Progress in whole percent is broadcast every frame as "GamePer". Between 1 and 99,
            // TimeDiamod arms the boost timers, which it does only once per run.
            EventManager.GetInstance.DispatchEvent("GamePer", (int)((ball.position.z - startZ) / (finishZ - startZ) * 100));
            if ((int)((ball.position.z - startZ) / (finishZ - startZ) * 100) > 0.1f && (int)((ball.position.z - startZ) / (finishZ - startZ) * 100)<100)
            {
                TimeDiamod();
            }
            // IsFinish lets this branch run once per run. The next level is stored now: one level
            // higher, or a random level from 10 to 90 at or beyond FightUI.maxLevel (the int
            // Random.Range excludes 91). Speed rises to 0.3, and SetQidian cancels any running
            // timers, so a sprint can no longer reset the speed.
            if ((int)((ball.position.z - startZ) / (finishZ - startZ) * 100) >= 100&&!IsFinish)
            {
                Debug.Log("到达终点");
                // On Android, ADManager's GetStartAppraise is called once at level 5, and a
                // PlayerPrefs flag remembers that it has been called.
                if (Application.platform == RuntimePlatform.Android && PlayerPrefs.GetInt("Level", 1) == 5 && PlayerPrefs.GetInt("GetStartAppraise", 0) == 0)
                {
                    ADManager.Instance.GetStartAppraise();
                    PlayerPrefs.SetInt("GetStartAppraise", 1);
                }

                int curLevelNo = PlayerPrefs.GetInt("Level", 1);
                AndroidManager.FinishLevel("shqq" + PlayerPrefs.GetInt("Level"), "");
                
                if (curLevelNo < FightUI.maxLevel)
                {
                    PlayerPrefs.SetInt("Level", curLevelNo + 1);
                    curLevelNo += 1;
                }
                else
                {
                    int value = UnityEngine.Random.Range(10, 91);
                    PlayerPrefs.SetInt("Level", value);
                }
                IsFinish = true;
                DestinationEff.SetActive(true);
                SprintZD.SetActive(true);
                SaveBallAudio.Instance.PlayAudioSpeed();
                speed = 0.3f;
                SetQidian();

            }
            // speed is in units per frame, so distance travelled depends on frame rate. This
            // object and the camera rig move together, keeping their offset.
            base.gameObject.transform.Translate(new Vector3(0, 0, speed));
            cameraParent.transform.Translate(new Vector3(0, 0, speed));

            // The unrounded fraction must exceed 100, so this fires in the same frame as the
            // finish branch or later. overGame 1 then blocks input and prevents stopBall from
            // being scheduled again.
            if ((ball.position.z - startZ) / (finishZ - startZ) * 100 > 100 && overGame == 0)
            {
                overGame = 1;
                //结算
                Timers.inst.Add(1.5f, 1, stopBall);

            }
        }

        if (overGame == 1)
        {
            return;
        }
        // Once StartMove is set, any press grabs the ball immediately. offset is the ball's world
        // position minus the pointer projected to the ball's screen depth, so des + offset below
        // equals the ball's position at the moment of grabbing.
        if (Input.GetMouseButtonDown(0))
        {
            StartPos = Input.mousePosition;
            if (StartMove)
            {
                Debug.Log("{+++++++++++++++++++}");
                isClick = true;
                targetScreenPoint = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(ball.position);
                offset = ball.position - cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
                oriZ = ball.localPosition.z;
            }
        }

        if (Input.GetMouseButton(0))
        {
            Debug.Log("StartMove" + StartMove);
            Debug.Log("SaveDataManager.Instance.SaveIsSkin" + SaveDataManager.Instance.SaveIsSkin);
            FinishPos = Input.mousePosition;
            Vector3 beginmove = FinishPos - StartPos;


            // The first drag must travel more than √200 ≈ 14 pixels from the press while
            // SaveIsSkin is false. It then sets StartMove, grabs the ball and starts the run 0.2 s
            // later through begin.
            if (beginmove.sqrMagnitude > 200 && !StartMove && !SaveDataManager.Instance.SaveIsSkin)
            {
                Debug.Log("滑动");
                StartMove = true;
                Invoke("begin", 0.2f);
                isClick = true;
                targetScreenPoint = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(ball.position);
                offset = ball.position - cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
                oriZ = ball.localPosition.z;
            }
        }

        // While held, the pointer is projected at the ball's grab depth. Horizontal motion sets
        // the target x, and vertical motion, through the world y of des + offset, sets the target
        // z as oriZ + finalZ·1.5, clamped to −4.19…19.68. Each frame the ball moves 20% of the way
        // toward the target in x and 12% in z.
        if (isClick)
        {
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z);
            Vector3 des = cameraParent.transform.Find("Main Camera").GetComponent<UnityEngine.Camera>().ScreenToWorldPoint(mousePos);
            finalX = (des + offset).x;
            // The x limit is ±4.5 while the target z is positive; otherwise it narrows as z falls,
            // from 4.3 at z 0 to 4.3 − 4.19·0.65/4.5 ≈ 3.69 at −4.19. This test uses finalZ from
            // the previous frame, since finalZ is updated only afterwards.
            if (oriZ + finalZ * 1.5f > 0)
            {
                if (finalX > 4.5f)
                {
                    isOutLine = true;
                    finalX = 4.5f;
                }
                if (finalX < -4.5f)
                {
                    isOutLine = true;
                    finalX = -4.5f;
                }
            }
            else
            {
                if (finalX > 4.3f + (oriZ + finalZ * 1.5f) * 0.65f / 4.5f)
                {
                    isOutLine = true;
                    finalX = 4.3f + (oriZ + finalZ * 1.5f) * 0.65f / 4.5f;
                }
                if (finalX < -4.3f - (oriZ + finalZ * 1.5f) * 0.65f / 4.5f)
                {
                    isOutLine = true;
                    finalX = -4.3f - (oriZ + finalZ * 1.5f) * 0.65f / 4.5f;
                }
            }
            finalZ = (des + offset).y;
            movePos.x = finalX;
            movePos.y = 0;
            movePos.z = oriZ + finalZ * 1.5f;
            movePos.z = movePos.z < -4.19f ? -4.19f : movePos.z;
            movePos.z = movePos.z > 19.68f ? 19.68f : movePos.z;
            Vector3 localPosZ = Vector3.Lerp(new Vector3(0, 0, ball.transform.localPosition.z), new Vector3(0, 0, movePos.z), 0.12f);
            Vector3 localPosX = Vector3.Lerp(new Vector3(ball.transform.localPosition.x, 0, 0), new Vector3(movePos.x, 0, 0), 0.2f);
            ball.localPosition = new Vector3(localPosX.x, movePos.y, localPosZ.z);
            // After clamping, the grab is re-anchored at the ball's new position, so dragging back
            // moves the ball at once instead of first crossing the overshoot.
            if (isOutLine)
            {
                isOutLine = false;
                targetScreenPoint = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(ball.position);
                offset = ball.position - cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
                oriZ = ball.localPosition.z;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            isClick = false;
        }
    }

    /// <summary>
    /// Cancels every pending Invoke on this component: the boost and sprint timers and a pending
    /// begin. It lets TimeDiamod arm again and dispatches SetxifuAct, whose handler hides the xifu
    /// child when the Diamond count is positive.
    /// </summary>
    void SetQidian()
    {
        Debug.Log("置重新开始");
        TimeDiamondUIDao = false;
       
        EventManager.GetInstance.DispatchEvent("SetxifuAct", null);
        CancelInvoke();
    }

    /// <summary>
    /// TimeDiamondUIDao is static, so arming happens only once until SetQidian clears it, even
    /// across MoveScript instances. The counters restart from the SaveDataManager durations. A
    /// positive "Diamond" count widens the box capsule to 3.24 and starts StartTime; a positive
    /// "Sprint" count starts StartTimeSprint. Both timers tick immediately and then every second,
    /// and both counts are stored as strings read with int.Parse.
    /// </summary>
    void TimeDiamod()
    {
        if (!TimeDiamondUIDao)
        {
            StartFloat = SaveDataManager.Instance.TimeDiamondUIFloat;
            StartFloatSprint = SaveDataManager.Instance.TimeSprint;
            TimeDiamondUIDao = true;
            if (int.Parse(PlayerPrefs.GetString("Diamond", "0")) > 0) 
            {
                SetXiFuCar(3.24f);
                InvokeRepeating("StartTime", 0, 1f);
            }
            if (int.Parse(PlayerPrefs.GetString("Sprint", "0")) > 0)
            {
                InvokeRepeating("StartTimeSprint", 0, 1f);
            }
        }
    }

    /// <summary>
    /// Only exactly 3.24f selects the boosted branch, which also shows xifu. Any other radius is
    /// applied, and "SetxifuAct" is dispatched so its handler can hide xifu.
    /// </summary>
    void SetXiFuCar(float value)
    {
        if (value == 3.24f)
        {
            transform.Find("box").GetComponent<CapsuleCollider>().radius = value;
            transform.Find("box").Find("xifu").gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("关闭吸取特效m");
            transform.Find("box").GetComponent<CapsuleCollider>().radius = value;
            EventManager.GetInstance.DispatchEvent("SetxifuAct", null);
            
        }
        
    }

    /// <summary>
    /// 监听事件是否 
    /// </summary>
    void SetxifuAct(object obj)
    {
        // xifu is hidden only while the "Diamond" count is positive and the child exists;
        // otherwise the event leaves it unchanged.
        if (int.Parse(PlayerPrefs.GetString("Diamond", "0")) > 0 && transform.Find("box").Find("xifu"))
        {
            transform.Find("box").Find("xifu").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs once per second. On reaching zero it stops only its own timer, leaving the sprint timer
    /// running.
    /// </summary>
    void StartTime()
    {
        // Starting from a TimeDiamondUIFloat of 5, the first call runs at once and sends 4, then
        // 3, 2, 1 and 0. At 0 it also sends "false", and the capsule radius returns to 0.66.
        StartFloat--;
        Debug.Log(StartFloat + "<<<<<<<<<<<>>>>>>");
        EventManager.GetInstance.DispatchEvent("DiamondUITime", StartFloat);
        if (StartFloat <= 0)
        {
            EventManager.GetInstance.DispatchEvent("DiamondUITime", "false");
            CancelInvoke("StartTime");
            SetXiFuCar(0.66f);
        }
    }

    /// <summary>
    /// Each tick re-applies the sprint: invincibility, speed 0.25 and effects on. Once the counter
    /// is at or below half of TimeSprint, that tick drops the speed by 0.07 to 0.18. With
    /// TimeSprint 10, the ticks send 9, 8, 7 and 6 at 0.25 and 5 through 1 at 0.18. The tick that
    /// reaches 0 restores speed 0.07, ends the effects and invincibility, sends "false" and stops
    /// the timer.
    /// </summary>
    void StartTimeSprint()
    {
        SaveDataManager.Instance.PlayerInvincible = true;
        speed = 0.25f;
        Sprint.SetActive(true);
        if (SuDuXian)
        {
            SuDuXian.SetActive(true);
        }
        
        StartFloatSprint--;
        EventManager.GetInstance.DispatchEvent("DiamondUISprint", StartFloatSprint);
        if ((SaveDataManager.Instance.TimeSprint / 2) >= StartFloatSprint && speed>0.14f)
        {
            speed -= 0.07f;
        }
        if (StartFloatSprint <= 0)
        {
            speed = 0.07f;
            Sprint.SetActive(false);
            if (SuDuXian)
            {
                SuDuXian.SetActive(false);
            }
            SaveDataManager.Instance.PlayerInvincible = false;
            EventManager.GetInstance.DispatchEvent("DiamondUISprint", "false");
            CancelInvoke("StartTimeSprint");
        }
    }

    /// <summary>
    /// Invoked by name 0.2 s after the first drag, so SetQidian cancels it if it runs first;
    /// otherwise it has the same effect as BeginGame.
    /// </summary>
    private void begin()
    {
        isGame = true;
        EventManager.GetInstance.DispatchEvent("GameBegin", null);
    }

    /// <summary>
    /// Ends the forward drift after the finish that stopBall started.
    /// </summary>
    void onSuccess(object param)
    {
        Gameover = false;
    }

    /// <summary>
    /// Parallel lists filled by GetAllMBS: an object, its initial world position and its initial
    /// rotation share one index.
    /// </summary>
    List<GameObject> AllGame = new List<GameObject>();
    List<Vector3> Standard = new List<Vector3>();
    List<Quaternion> Standard1 = new List<Quaternion>();
    GameObject plane;
    /// <summary>
    /// World position of Sphere at the last GameOver; SetBallPos rebuilds the track relative to it.
    /// </summary>
    Vector3 GameOverPos;
    public static DiamondUI diamondUi;
    private GameObject cameraParent1;
    private Transform ball;
    private GameObject cameraParent;
    private Vector3 cameraOffset;
    private float offsetZ;
    private bool isGame;
    /// <summary>
    /// Background palettes for p values 1, 2, 3 and 4, each entry an "R,G,B" string in 0–255.
    /// </summary>
    private string[] bgArr = new string[] { "96,176,241", "236,168,72","236,104,77","128,229,198","203,87,212" };
    private string[] bgArr1 = new string[] { "96,176,241", "236,168,72", "236,104,77", "203,87,212" };
    private string[] bgArr2 = new string[] { "96,176,241", "236,168,72" };
    private string[] bgArr3 = new string[] { "236,168,72", "236,104,77", "203,87,212" };

    private Vector3 offset;
    private Vector3 targetScreenPoint;
    private bool isClick;
    private float finalZ;
    private float oriZ;
    private Vector3 movePos;
    private float startZ;
    private float finishZ;
    private float finalX;
    private bool isLive;
    /// <summary>
    /// 0 while playing; 1 once a death or finish is pending, when input and further GameOver events
    /// are ignored; 2 once resolved, when the run logic stops.
    /// </summary>
    private int overGame;
    private Vector3 startPosition;
    private GameObject start;
    private GameObject finish;
    private bool isOutLine;
    /// <summary>
    /// Forward travel per frame along local z for this object and the camera rig: 0.07 normally,
    /// 0.25 or 0.18 while sprinting, and 0.3 after the finish.
    /// </summary>
    private float speed = 0.07f;
    private bool IsFinish;
    private GameObject Sprint;
    private GameObject SprintZD;
    private GameObject DestinationEff;
    /// <summary>
    /// True only between stopBall and onSuccess, keeping this object drifting forward.
    /// </summary>
    private bool Gameover;
    private GameObject Trails;
    //滑动的
    Vector3 StartPos = Vector3.zero;
    Vector3 FinishPos = Vector3.zero;
    Vector3 startpos = Vector3.zero;
    Vector3 endpos = Vector3.zero;
    /// <summary>
    /// Set by the first qualifying drag and not cleared afterwards.
    /// </summary>
    bool StartMove;
    //计时
    
    static bool TimeDiamondUIDao;
    /// <summary>
    /// Seconds left for the boost and the sprint, reset from SaveDataManager in Start and in
    /// TimeDiamod.
    /// </summary>
    float StartFloat;
    float StartFloatSprint;
    GameObject SuDuXian;
    //吸附特效
    GameObject cu2;
    /// <summary>
    /// Scales pixel deltas into Direction: a 30-pixel drag to the right in one frame adds 0.3 to
    /// its x.
    /// </summary>
    float sensitivity = 0.01f;
    Vector3 temp = Vector3.zero;
    Vector3 direction = Vector3.zero;
    Vector3 prevPos;
    Vector3 currentPos;
    /// <summary>
    /// The setter clamps the length to 1, so accumulation saturates: (3, 0, 4) becomes (0.6, 0,
    /// 0.8).
    /// </summary>
    public Vector3 Direction { get { return direction; } protected set { direction = value; if (direction.magnitude > 1) direction = direction.normalized; } }
    GameObject box;
    /// <summary>
    /// Tracks pointer positions across frames. On a press, both positions reset to the press point;
    /// while held, prevPos takes last frame's position; on release, Direction is cleared.
    /// </summary>
    void UpdateMousePosition()
    {
        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            prevPos = currentPos;
        }
        if (Input.GetMouseButton(0))
        {
            prevPos = currentPos;
            currentPos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            prevPos = currentPos;
            Direction = Vector3.zero;
        }
    }

    /// <summary>
    /// Turns this frame's pointer delta into a ground-plane vector, mapping screen x to x and
    /// screen y to z. The local direction shadows the field, and the sum passes through the
    /// clamping Direction setter.
    /// </summary>
    void UpdateController()
    {
        // 计算方向
        Vector3 direction = currentPos - prevPos;
        direction.z = direction.y;
        direction.y = 0;
        // 累加加速度
        Direction += direction * sensitivity;
    }

}
