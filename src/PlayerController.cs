/*
 * Drives the player's shooting: it spawns the selectable shooter models, fires normal bullets
 * against a cooldown gauge, and runs a two-stage charged attack with camera shake and a burst of
 * super bullets. CreateBullet starts the charge by setting xuliFlag. Update counts the charge up
 * to xuliEndTime, then sets GameManager.isDestroyXuli, which makes Update fire super bullets on a
 * 0.1 s tick for about 2.8 s while two coroutines place and remove a platform effect. LateUpdate
 * can end the burst early once GameManager._gameManager.CurrentTotalDestroy drops to zero. Most
 * shared state sits in static GameManager fields such as CanFire, isDestroyXuli,
 * isPlaySuperBulletEff, SuperCollisionType and coolDownSpeed, which RotateScript also reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;


public class PlayerController : MonoBehaviour {

	public Transform ShootPosition;//原定的从中心点发射的位置
    public Transform xuliPosition;//蓄力出现的位置!!!!!!!!!!!
	public float ShootDelay;//发射间隔
	public GameObject BulletPrefab;//原本的发射物体
	public GameObject superBulletPrefab;//超级物体
	public GameObject chongjiPrefab;//冲击粒子!!!!!!!!!
	private GameObject chongjiObj;
	public GameObject xuli;//蓄力小球（已经移到别处去了）!!!!!!
	public GameObject ObstacleToDestroy;
	public UnityEngine.UI.Text CurrentObstacleToDestroytext;
	/// <summary>
	/// Assigned in Awake, so if several controllers exist, the one that woke last is the one
	/// reached through it.
	/// </summary>
	public static PlayerController _instance;
    /// <summary>
    /// Seconds of charge needed; Update compares the accumulated xuliTimer against it, so at the
    /// default 2 the burst starts about two seconds after CreateBullet.
    /// </summary>
    private float xuliEndTime = 2;//蓄力结束时间
    private float superBulletNum = 12;//发射子弹数量
    private bool xuliFlag; //蓄力标记
    private Vector3 tankPos;
    private GameObject tank,player,canvas;
    /// <summary>
    /// Seven shooter models, all named choosedPlayer and parented under Player; HuoPao holds
    /// whichever one chooseplayerCube activated, and stays null when no case matched.
    /// </summary>
    private GameObject HuoPao, HuoPao1, HuoPao2, HuoPao3, HuoPao4, HuoPao5, HuoPao6,HuoPao7,createdXuli;
    private float xuliTimer;
    private GameObject mainCamera;
    private GameObject douDongCamera;
    public GameObject choosePlayer;
    public GameObject
        jianshePrefab,
        yanhuaEffect,
        suoEffect,
        daJiEffect,
        xiaXueEffect; //jianshePrefab建设Prefab, 
    private GameObject platformEffect,bossWord;
    public Image TimeImage;
    /// <summary>
    /// Minimum seconds between normal shots; Start and show overwrite the inspector value with 0.1
    /// or 0.06, so 0.06 allows roughly 16 shots a second against 10 at 0.1, frame rate permitting.
    /// </summary>
    public float fireRate = 0f;
    private float nextFire = 0f;
    public float force;
	void Awake() {
        Debug.Log("aaaaObstacleAwake000");

        _instance = this;

    }

    /// <summary>
    /// Stores the current time in GameManager.CurStartTime and the span since
    /// GameManager.LastEndTime in GameManager.delaTime; Start reads that span to choose the fire
    /// rate.
    /// </summary>
    void getDelaTime() {
        Debug.Log("aaaaObstaclegetDelaTime000");
        GameManager.CurStartTime = System.DateTime.Now; //记录此刻的时间
        GameManager.delaTime = GameManager.CurStartTime - GameManager.LastEndTime; //算出时间间隔
    }
    /// <summary>
    /// The cameras and the Cube object are looked up before being deactivated, because
    /// GameObject.Find only returns active objects and could not find them afterwards.
    /// </summary>
    void Start() {
        Debug.Log("aaaaObstacleStart000");
        bossWord = GameObject.Find("Boss");
        bossWord.GetComponent<Text>().text ="大师\n级别";
        mainCamera = GameObject.Find("Main Camera");
        douDongCamera = GameObject.Find("DouDongCamera");
        douDongCamera.gameObject.SetActive(false);

        tank = GameObject.Find("Cube");
        tank.SetActive(false);
        Debug.Log("aaaaObstacleStart111");
        player = GameObject.Find("Player");//寻找user
        // Each model is loaded from Resources, instantiated at this object's position with its own
        // rotation, renamed choosedPlayer and parented under Player; only HuoPao1 is left active,
        // so it is the default when no selection applies.
        HuoPao1 = Resources.Load<GameObject>("cube1");
        HuoPao1 = Instantiate(HuoPao1, transform.position, Quaternion.Euler(new Vector3(90, 0, 180))) as GameObject;
        HuoPao1.transform.name = "choosedPlayer";
        HuoPao1.gameObject.transform.SetParent(player.transform);



        //---------------------
        HuoPao2 = Resources.Load<GameObject>("cube2");
        // This model is placed 1.15 units higher than the others.
        HuoPao2 = Instantiate(HuoPao2, new Vector3(transform.position.x, transform.position.y + 1.15f, transform.position.z),
                                Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
        HuoPao2.transform.name = "choosedPlayer";
        HuoPao2.gameObject.transform.SetParent(player.transform);
        HuoPao2.SetActive(false);
        //------------------
        HuoPao3 = Resources.Load<GameObject>("cube3");
        HuoPao3 = Instantiate(HuoPao3, transform.position, Quaternion.Euler(new Vector3(155, 0, 170))) as GameObject;
        HuoPao3.transform.name = "choosedPlayer";
        HuoPao3.gameObject.transform.SetParent(player.transform);
        HuoPao3.SetActive(false);
        //----------------
        HuoPao5 = Resources.Load<GameObject>("cube5");
        HuoPao5 = Instantiate(HuoPao5, transform.position, Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
        HuoPao5.transform.name = "choosedPlayer";
        HuoPao5.gameObject.transform.SetParent(player.transform);
        HuoPao5.SetActive(false);
        //-----------------
        HuoPao4 = Resources.Load<GameObject>("cube4");
        HuoPao4 = Instantiate(HuoPao4, transform.position, Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
        HuoPao4.transform.name = "choosedPlayer";
        HuoPao4.gameObject.transform.SetParent(player.transform);
        HuoPao4.SetActive(false);
        //------------------
        HuoPao6 = Resources.Load<GameObject>("cube6");
        HuoPao6 = Instantiate(HuoPao6, transform.position, Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
        HuoPao6.transform.name = "choosedPlayer";
        HuoPao6.gameObject.transform.SetParent(player.transform);
        HuoPao6.SetActive(false);
        HuoPao7 = Resources.Load<GameObject>("cube7");
        HuoPao7 = Instantiate(HuoPao7, transform.position, Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
        HuoPao7.transform.name = "choosedPlayer";
        HuoPao7.gameObject.transform.SetParent(player.transform);
        HuoPao7.SetActive(false);
        Debug.Log("aaaaObstacleStart222");
        canvas = gameObject.transform.Find("Canvas").gameObject;
        if (canvas != null) {
            canvas.gameObject.SetActive(false);
        }
        Debug.Log("GameManager.isChoosed" + GameManager.isChoosed);

        Debug.Log("aaaaObstacleStart333");



        // The chosen model is activated only when a choice has been made; otherwise HuoPao1 stays
        // the visible one.
        if (GameManager.isChoosed == true) {
            chooseplayerCube();
        }
        Debug.Log("aaaaObstacleStart4444");
        getDelaTime();
        // With WinTime at 0 or 1 (PlayerPrefs gives 0 for a missing key) the rate is 0.1. Later it
        // is 0.1 only if more than 180 s passed since GameManager.LastEndTime: 200 s gives 0.1, 90
        // s gives 0.06.
        if (PlayerPrefs.GetInt("WinTime") <= 1) {
            Debug.Log("aaaaObstacleStart555");
            fireRate = 0.1f; //如果是第一次进入随便射什么都行
        } else {
            Debug.Log("aaaaObstacleStart6666");
            Debug.Log("kkddddddddd" + GameManager.delaTime.TotalSeconds);
            print(GameManager.delaTime.TotalSeconds);
            if (GameManager.delaTime.TotalSeconds > 180) {
                Debug.Log("aaaaObstacleStart7777");
                this.fireRate = 0.1f;
            } else {
                Debug.Log("aaaaObstacleStart8888");
                fireRate = 0.06f;
            }
        }

        // Every model shares the name choosedPlayer and GameObject.Find skips inactive objects, so
        // this picks up the active model, which the recoil and shake tweens then move.
        choosePlayer = GameObject.Find("choosedPlayer");
        Debug.Log("aaaaObstacleStart9999");


    }


    /// <summary>
    /// Repeats Start's setup for re-entry, with null-guarded camera and Cube lookups. The Boss text
    /// is not set and the fire rate is fixed at 0.06 without the time check. Each call instantiates
    /// another seven models under Player.
    /// </summary>
    public void show() {
        Debug.Log("aaaaObstacleShow000");
        mainCamera = GameObject.Find("Main Camera");
        if (douDongCamera == null)
            douDongCamera = GameObject.Find("DouDongCamera");
        if(douDongCamera != null)
             douDongCamera.gameObject.SetActive(false);

        if (tank == null)
            tank = GameObject.Find("Cube");
        if (tank != null)
            tank.SetActive(false);
        player = GameObject.Find("Player");//寻找user
        HuoPao1 = Resources.Load<GameObject>("cube1");
        HuoPao1 = Instantiate(HuoPao1, transform.position, Quaternion.Euler(new Vector3(90, 0, 180))) as GameObject;
        HuoPao1.transform.name = "choosedPlayer";
        HuoPao1.gameObject.transform.SetParent(player.transform);

        //---------------------
        HuoPao2 = Resources.Load<GameObject>("cube2");
        HuoPao2 = Instantiate(HuoPao2, new Vector3(transform.position.x, transform.position.y + 1.15f, transform.position.z),
                                Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
        HuoPao2.transform.name = "choosedPlayer";
        HuoPao2.gameObject.transform.SetParent(player.transform);
        HuoPao2.SetActive(false);
        //------------------
        HuoPao3 = Resources.Load<GameObject>("cube3");
        HuoPao3 = Instantiate(HuoPao3, transform.position, Quaternion.Euler(new Vector3(155, 0, 170))) as GameObject;
        HuoPao3.transform.name = "choosedPlayer";
        HuoPao3.gameObject.transform.SetParent(player.transform);
        HuoPao3.SetActive(false);
        //----------------
        HuoPao5 = Resources.Load<GameObject>("cube5");
        HuoPao5 = Instantiate(HuoPao5, transform.position, Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
        HuoPao5.transform.name = "choosedPlayer";
        HuoPao5.gameObject.transform.SetParent(player.transform);
        HuoPao5.SetActive(false);
        //-----------------
        HuoPao4 = Resources.Load<GameObject>("cube4");
        HuoPao4 = Instantiate(HuoPao4, transform.position, Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
        HuoPao4.transform.name = "choosedPlayer";
        HuoPao4.gameObject.transform.SetParent(player.transform);
        HuoPao4.SetActive(false);
        //------------------
        HuoPao6 = Resources.Load<GameObject>("cube6");
        HuoPao6 = Instantiate(HuoPao6, transform.position, Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
        HuoPao6.transform.name = "choosedPlayer";
        HuoPao6.gameObject.transform.SetParent(player.transform);
        HuoPao6.SetActive(false);
        HuoPao7 = Resources.Load<GameObject>("cube7");
        HuoPao7 = Instantiate(HuoPao7, transform.position, Quaternion.Euler(new Vector3(270, 0, 0))) as GameObject;
        HuoPao7.transform.name = "choosedPlayer";
        HuoPao7.gameObject.transform.SetParent(player.transform);
        HuoPao7.SetActive(false);
        canvas = gameObject.transform.Find("Canvas").gameObject;
        if (canvas != null) {
            canvas.gameObject.SetActive(false);
        }
        if (GameManager.isChoosed == true) {
            chooseplayerCube();
        }
        Debug.Log("aaaaObstacleShow111");
        fireRate = 0.06f;
        choosePlayer = GameObject.Find("choosedPlayer");
    }
    /// <summary>
    /// Looks the model up by name under Player; Transform.Find, unlike GameObject.Find, also
    /// matches inactive children.
    /// </summary>
    void hidePlayer() {
        GameObject temp;
        temp = player.transform.Find("choosedPlayer").gameObject;
        if (temp) {
            temp.SetActive(false);
        }
    }




	/// <summary>
	/// Reloads the level matching the saved win count: WinTime 3 loads scene Level3.
	/// </summary>
	public void ReActiveStart(){
        Debug.Log("aaaaObstacleReActiveStart000");
        SceneManager.LoadScene("Level" + PlayerPrefs.GetInt("WinTime"));
    }
	void Update(){
        // Charge phase: every 0.1 s of game time, a two-step tween nudges the model 0.1 back and
        // then forward along local Z around GameManager.playerPos.z, taking 0.025 s per step, so
        // the model shakes.
        if (xuliFlag) { //按下蓄力标记
            Debug.Log("aaaaObstaclUpdate000");
            xuliTimer += Time.deltaTime;
            if (Time.time > nextCamMove) {
                Debug.Log("aaaaObstaclUpdate111");
                nextCamMove = Time.time + 0.1f;
                LTSeq camSet = LeanTween.sequence();
                camSet.append(LeanTween.moveLocalZ(choosePlayer, GameManager.playerPos.z - 0.1f, 0.025f).setEase(LeanTweenType.linear));
                camSet.append(LeanTween.moveLocalZ(choosePlayer, GameManager.playerPos.z + 0.1f, 0.025f).setEase(LeanTweenType.linear));

            }
           // When the charge completes with createdXuli still present, endCreateBullte is reset to
           // 0 to mark the burst as not started. Setting isDestroyXuli hands control to the burst
           // block below in the same frame. The normal camera comes back, and coolDownSpeed
           // returns to 1, the factor RotateScript applies to its spin.
           if (xuliTimer >= xuliEndTime) { //如果按下蓄力标记并且长按时间大于指定的时间
                Debug.Log("aaaaObstaclUpdate222");
                xuliTimer = 0;
                xuliFlag = false;
                //熄火效果
                if (createdXuli != null) {
                    Destroy(createdXuli);
                    GameManager.isDestroyXuli = true;
                    endCreateBullte = 0;
                    Debug.Log("aaaaObstaclUpdate333");
                    //清理原本的物体并重新建一个
                    mainCamera.SetActive(true);
                    douDongCamera.SetActive(false);
                    GameManager.coolDownSpeed = 1f;
                }

            }
        }
        // Burst phase: one super bullet per tick on the 0.1 s nextCamMove timer. On the first tick
        // endCreateBullte is at or below 0.01, so it becomes now + 2.8 and the impact effect
        // spawns once. The burst ends on the first tick past that time, after roughly 28 bullets;
        // firing is then re-enabled and the platform effect is removed after its delay.
        if (GameManager.isDestroyXuli) { //没有冲破障碍物就继续发射大子弹
            Debug.Log("aaaaObstaclUpdate4444");
            GameManager.isPlaySuperBulletEff = true;
            if (Time.time > nextCamMove) {
                nextCamMove = Time.time + 0.1f;
                CreateBullet1();
                if (endCreateBullte <= 0.01f) {
                    Debug.Log("aaaaObstaclUpdate555");
                    endCreateBullte = Time.time + 2.8f;
                    CreatechongjiObj(); //仅在第一次创建的时候播放蓄力效果
                }

                if (Time.time > endCreateBullte) {
                    Debug.Log("aaaaObstaclUpdate666");
                    GameManager.isDestroyXuli = false;
                    Destroy(chongjiObj);
                    StartCoroutine(destrPlatformeff());
                    GameManager.isPlaySuperBulletEff = false;
                    GameManager._gameManager.CanFire = true;
                }
            }
        }
        // While the gauge is not full it regains 0.1 per frame, capped at 83, so the recovery
        // speed depends on frame rate.
        if (!GameManager.isCdFull) {
            GameUI._Instance.mask.y += 0.1f;
            if (GameUI._Instance.mask.y >= 83) {
                GameUI._Instance.mask.y = 83;
            }
        }
        // Normal fire needs the button held, the player standing still, the game started and
        // CanFire set; the charge and the burst keep CanFire false.
        if (GameManager.cdNotfullbtn && !IsMoving && GameManager._gameManager.GameStarted && GameManager._gameManager.CanFire) {//按下屏幕没有移动
            Debug.Log("aaaaObstaclUpdate888");
            if (GameManager.cdNotfullbtn && Time.time > nextFire ) {
                if (!GameManager.isCdFull) {
                    // Each shot drains 4 from the gauge. Starting from 83 and ignoring the
                    // per-frame regain, 22 shots reach 83 - 88 = -5, and cdFull is called at that
                    // point.
                    GameUI._Instance.mask.y -= 4f;

                }
                
                if (GameUI._Instance.mask.y <= -5f && !GameManager.isCdFull) {
                    GameUI._Instance.cdFull();
                }
                // The next shot is allowed fireRate seconds from now: at 0.06, a shot at 10.00 s
                // lets the next come at 10.06 s at the earliest.
                nextFire = Time.time + fireRate;

                playerPos = player.transform.position;

                // Recoil: before the bullet spawns, the model eases 0.1 back and then forward
                // along local Z, taking 0.03 s per step.
                LTSeq move = LeanTween.sequence();
                move.append(LeanTween.moveLocalZ(choosePlayer, GameManager.playerPos.z - 0.1f, 0.03f).setEase(LeanTweenType.easeInSine));
                move.append(LeanTween.moveLocalZ(choosePlayer, GameManager.playerPos.z + 0.1f, 0.03f).setEase(LeanTweenType.easeInSine));
                createNomalBullet();

            }


        } else {
            // While not firing, timefirfire grows toward maxTime. The check comes before the add,
            // so it can finish one frame's delta above the cap: with maxTime 1, 0.99 plus 0.02
            // gives 1.01.
            if (timefirfire < maxTime) {
                timefirfire += Time.deltaTime;
            }

        }
        // The obstacle counter panel is hidden while moving. When the player is still, BossLevel
        // shows only on the level's final step, e.g. i equal to 4 when StepsInLevel is 5.
        if (IsMoving) {
            CurrentObstacleToDestroytext.transform.parent.gameObject.SetActive(false);
        } else {
            if (FindObjectOfType<LevelScript>().i == FindObjectOfType<LevelScript>().StepsInLevel - 1){  //只有在最后一个关卡的时候才显示boss级别
                BossLevel.SetActive(true);
            } else {
                BossLevel.SetActive(false);
            }
            CurrentObstacleToDestroytext.transform.parent.gameObject.SetActive(true);
        }
		// The counter text is refreshed every frame, whether or not its panel is visible.
		CurrentObstacleToDestroytext.text = GameManager._gameManager.CurrentObstaclestoDestroy.ToString ();
	}

    public float maxTime;
    public float timefirfire;

    public Transform Player;//人物
    public MovePlayer movePlayer;//移动
    public bool IsMoving = false;
    public GameObject BossLevel;//Boss级别提示

    public Vector3 playerPos;

    /// <summary>
    /// Maps GameManager.itemClick plus one to a model: values 2 to 7 activate HuoPao2 to HuoPao7,
    /// deactivate the rest and store the pick in HuoPao, so itemClick 3 gives case 4 and HuoPao4.
    /// Any other value, including itemClick 0, matches no case and leaves HuoPao1 active.
    /// </summary>
    public void chooseplayerCube() {

        Debug.Log("aaaaObstaclechooseplayerCube000");
        switch (GameManager.itemClick + 1) {
            case 7: {
                    HuoPao1.SetActive(false);
                    HuoPao2.SetActive(false);
                    HuoPao3.SetActive(false);
                    HuoPao4.SetActive(false);
                    HuoPao5.SetActive(false);
                    HuoPao6.SetActive(false);
                    HuoPao7.SetActive(true);
                    HuoPao = HuoPao7;
                    break;
                }


            case 2: {
                    HuoPao1.SetActive(false);
                    HuoPao3.SetActive(false);
                    HuoPao4.SetActive(false);
                    HuoPao5.SetActive(false);
                    HuoPao6.SetActive(false);
                    HuoPao7.SetActive(false);
                    HuoPao2.SetActive(true);
                    HuoPao = HuoPao2;
                    break;
                }

            case 3: {
                    HuoPao1.SetActive(false);
                    HuoPao2.SetActive(false);
                    HuoPao4.SetActive(false);
                    HuoPao5.SetActive(false);
                    HuoPao6.SetActive(false);
                    HuoPao7.SetActive(false);
                    HuoPao3.SetActive(true);
                    HuoPao = HuoPao3;
                    break;
                }

            case 4: {
                    HuoPao1.SetActive(false);
                    HuoPao2.SetActive(false);
                    HuoPao3.SetActive(false);
                    HuoPao5.SetActive(false);
                    HuoPao6.SetActive(false);
                    HuoPao7.SetActive(false);
                    HuoPao4.SetActive(true);
                    HuoPao = HuoPao4;
                    break;
                }
            case 5: {
                    HuoPao1.SetActive(false);
                    HuoPao2.SetActive(false);
                    HuoPao3.SetActive(false);
                    HuoPao4.SetActive(false);
                    HuoPao6.SetActive(false);
                    HuoPao7.SetActive(false);
                    HuoPao5.SetActive(true);
                    HuoPao = HuoPao5;
                    break;
                }


            case 6: {
                    HuoPao1.SetActive(false);
                    HuoPao2.SetActive(false);
                    HuoPao3.SetActive(false);
                    HuoPao4.SetActive(false);
                    HuoPao5.SetActive(false);
                    HuoPao7.SetActive(false);
                    HuoPao6.SetActive(true);
                    HuoPao = HuoPao6;
                    break;
                }

        }

    }
    /// <summary>
    /// Starts the charge. CanFire blocks normal fire, the view switches to the shake camera, and
    /// PrefabManagerFall's charge object is spawned at xuliPosition and parented to it so it
    /// follows. Update then times the charge through xuliFlag.
    /// </summary>
    public void CreateBullet() { //创建子弹   
        Debug.Log("aaaaObstacleCreateBullet000");
        GameManager._gameManager.CanFire = false;
        mainCamera.SetActive(false);
        douDongCamera.SetActive(true);
        Debug.Log("aaaaObstacleCreateBullet1111");
        createdXuli = Instantiate(FindObjectOfType<PrefabManagerFall>().xuli,xuliPosition.position, 
            Quaternion.Euler(new Vector3(90,0,0)));
        createdXuli.transform.SetParent(xuliPosition);
        xuliFlag = true;
        Debug.Log("aaaaObstacleCreateBullet2222");
    }
    /// <summary>
    /// Spawns a super bullet at ShootPosition with twice the normal speed (force 10 gives 20 along
    /// ShootPosition.forward) and sets isSuperBullet on its BulletScript.
    /// </summary>
    public void CreateBullet1() { //创建子弹   
        Debug.Log("aaaaObstacleCreateBullet1ttt000");
        //生成原始子弹同时应用其速度和方向   
        GameObject bullet = Instantiate(superBulletPrefab, ShootPosition.position, ShootPosition.rotation) as GameObject;
        Debug.Log("aaaaObstacleCreateBullet1ttt111");
        bullet.GetComponent<Rigidbody>().velocity = force * 2 * ShootPosition.forward;
        bullet.GetComponent<BulletScript>().isSuperBullet = true;
        Debug.Log("aaaaObstacleCreateBullet1ttt2222");
    }

    /// <summary>
    /// Spawns PrefabManagerFall's impact effect one unit above ShootPosition, then starts the
    /// coroutine that places the platform effect half a second later.
    /// </summary>
    public void CreatechongjiObj() {
        Debug.Log("aaaaObstacleCreatechongjiObj000");
        chongjiObj = Instantiate(FindObjectOfType<PrefabManagerFall>().chongjiPrefab,
                new Vector3(ShootPosition.position.x, ShootPosition.position.y + 1, ShootPosition.position.z), ShootPosition.rotation) as GameObject;
        StartCoroutine(createPlatformeff());
        Debug.Log("aaaaObstacleCreatechongjiObj111");
    }

    /// <summary>
    /// Waits 0.5 s, then resets SuperCollisionType to 1 and removes the current platform effect;
    /// both the normal burst end and LateUpdate's early end start it.
    /// </summary>
    IEnumerator destrPlatformeff() { //销毁平台的特效
        Debug.Log("aaaaObstacledestrPlatformeff111");
        yield return new WaitForSeconds(0.5f);

        GameManager.SuperCollisionType = 1;
        Destroy(platformEffect);
        Debug.Log("aaaaObstacledestrPlatformeff222");
    }

    /// <summary>
    /// After 0.5 s, picks suoEffect for SuperCollisionType 1 or daJiEffect for 2. It places the
    /// effect on LevelScript's current tower, at that tower's x and z and a height of 0.5.
    /// </summary>
    IEnumerator createPlatformeff() { //创建平台的特效
        Debug.Log("aaaaObstaclcreatePlatformeff000");
        yield return new WaitForSeconds(0.5f);
        if (GameManager.SuperCollisionType == 1) {
            Debug.Log("aaaaObstaclcreatePlatformeff111");
            platformEffect = Instantiate(FindObjectOfType<PrefabManagerFall>().suoEffect);
        }
        if (GameManager.SuperCollisionType == 2) {
            Debug.Log("aaaaObstaclcreatePlatformeff2222");
            platformEffect = Instantiate(FindObjectOfType<PrefabManagerFall>().daJiEffect);
        }
        Vector3 platformPos = FindObjectOfType<LevelScript>().Towers[FindObjectOfType<LevelScript>().i].transform.position;
        platformEffect.transform.position = new Vector3(platformPos.x, .5f, platformPos.z);
        Debug.Log("aaaaObstaclcreatePlatformeff333");
    }


    /// <summary>
    /// Spawns a normal bullet from the same point as the super bullet, moving at force times
    /// forward, with no super flag.
    /// </summary>
    void createNomalBullet() {//创建一般的子弹
        Debug.Log("aaaaObstaclcreateNomalBullet0000");
        GameObject temBullet = Instantiate(BulletPrefab, ShootPosition.position, ShootPosition.rotation);
        Debug.Log("aaaaObstaclcreateNomalBullet222");
        temBullet.GetComponent<Rigidbody>().velocity = force * ShootPosition.forward;
        Debug.Log("aaaaObstaclcreateNomalBullet1111");
    }

    /// <summary>
    /// Absolute Time.time at which the burst ends; 0 means the burst has not started.
    /// </summary>
    float endCreateBullte = 0;


    /// <summary>
    /// Shared tick for the charge shake and the burst firing; each block pushes it 0.1 s ahead.
    /// </summary>
    float nextCamMove = 0;
    /// <summary>
    /// Runs after every Update of the frame. If the burst is active and CurrentTotalDestroy has
    /// reached 0 or less, it ends the burst early with the same cleanup as Update. It also stops
    /// the BulletFire sound when a SoundManager exists.
    /// </summary>
    void LateUpdate() {
        if (GameManager.isPlaySuperBulletEff && GameManager._gameManager.CurrentTotalDestroy <= 0) {
            GameManager.isDestroyXuli = false;
            Debug.Log("aaaaObstaclLateUpdate000");
            Destroy(chongjiObj);
            StartCoroutine(destrPlatformeff());

            Debug.Log("aaaaObstaclLateUpdate111");
            GameManager.isPlaySuperBulletEff = false;
            GameManager._gameManager.CanFire = true;
            Debug.Log("aaaaObstaclLateUpdate2222");
            if (SoundManager._soundManager) {
                SoundManager._soundManager.stop("BulletFire");
            }
        }
    }
}
