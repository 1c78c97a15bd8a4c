/*
 * Runs one level: it styles the floor, path tiles and walls, places enemies and diamonds on random
 * path tiles away from the ball, and watches tile coverage to trigger the win. Awake picks color
 * and trail from the static skin index and sets up the floor. The Start coroutine waits briefly,
 * colors the path, records the lowest child z, starts boss-level diamond spawning, then lets
 * HandleBallSkin swap in the chosen ball. Many fields are static and shared with Enemy_IXBEDOR,
 * HandleBallSkin and the ball scripts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;

public class GameManager_IXBEDOR : MonoBehaviour
{
    public static GameManager_IXBEDOR Instance = null;
    public static bool isTestLevel;
    public int count;
    /// <summary>
    /// Path tiles of the level; their count is the win threshold and the pool from which enemies
    /// and diamonds pick spots.
    /// </summary>
    public List<Script> Gobj = new List<Script>();
    public GameObject Obj;
    public bool gamewin = false;
    public int totalAreatocover;
    public int coveredarea;
    public Vector3 pos;
    public static bool isPlaying = false;
    /// <summary>
    /// Smallest child z, truncated to int, set by GetmaxZPos; static so other scripts read it
    /// without an instance.
    /// </summary>
    public static float maxZPos = -4;
    public static int curLevel = 0;

    private float lasttime;
    UIManager_IXBEDOR uiManager;

    public Material qianbiPreb;
    public int coveredCol;
    Color[] ColorForLevel;
    public Color currentcolor;
    [HideInInspector]
    public GameObject ballTrail;
    private int ballinListIndex = 0;
    public Vector3 stopPos;
    bool isPlayedLihua;
    bool isTimer;
    public static bool isBossLevel = false;
    public static int diamondNum = 0;
    public static int stepCount = 20;
    public static int diamondNumInBossLev = 0;
    public static bool isHitGameObjEqualBall = false;
    public static bool isPlayPingPong = false;
    [HideInInspector]
    public string ballTrailName;
    //skinName当前皮肤名字
    public static string skinName = "Ball";
    //GameState皮肤状态是否购买
    public static int GameState = 2;
    public static int intCrystalBallTotal = 5;
    public static bool isLoadBall = false;
    public static int intSkinTotal = 15;
    public static bool isContinueGame = false;
    public static int remainTime = 21;
    public static bool isSpecialSkin = false;
    bool isFirstAddCol = true;
    public static int ballChild = 0;

    [HideInInspector]
    public GameObject[] pathGameObjects;
    public static bool isInitSkin = false;
    public List<GameObject> diamondList = new List<GameObject>();
    private float createDiamondInterval = 3.0f;
    /// <summary>
    /// Scene names that get the wide 80 by 120 floor; JudgeCam compares the active scene name
    /// against each entry.
    /// </summary>
    private string[] levelState1 = new string[] {
        "112","118","122",
        "130","132","136",
        "140","144","147",
    };
    private Vector3 lastPos;
    public static bool isEnemyLevel = false;
    public static int enemyCount = 1;
    public static float enemyMoveSpeed = 1.0f;
    public static bool isShowStep = false;
    private Rigidbody rb;
    /// <summary>
    /// Static lists, so they outlive a single GameManager_IXBEDOR; this class only adds to them.
    /// </summary>
    public static List<GameObject> enemyList = new List<GameObject>();
    public static List<GameObject> ballBombList = new List<GameObject>();
    private Vector3 ballPos;
    /// <summary>
    /// Skin index saved by HandleBallSkin.LoadNewBall; Awake uses it to index ColorForLevel, which
    /// has 16 entries, and ballTails.
    /// </summary>
    public static int itemClick;
    private CamState camState;
    public static GameObject player;
    /// <summary>
    /// Minimum per-axis distance from the ball for enemy and diamond spots; CreateEnemy lowers it
    /// to 2 after 200 attempts and nothing here raises it again.
    /// </summary>
    float EnemyToBallDis = 3.0f;
    int cycleCountTopLimit = 200;
    /// <summary>
    /// Counts placement attempts across all CreateEnemy calls, since this field is never reset
    /// here.
    /// </summary>
    int cycleCount;

    public static Vector3 camPrev = new Vector3();
    void Awake()
    {
        //往游戏对象上挂载脚本
        gameObject.AddComponent<HandleBallSkin>();
        Instance = this;
        uiManager = FindObjectOfType<UIManager_IXBEDOR>();
        ColorForLevel = new Color[]
        {
            new Color(   1.0711111f,   0.39215687f,   0.011764706f,   1),
            new Color(   0.7111111f,   0f,   0.8980392f,   1),
            new Color(   0.013333334f,   0.50980395f,   0.94509804f,   1),
            new Color(   0.33333334f,   0.78431374f,   0.02745098f,   1),
            new Color(   0.9822222f,   0f,   0.05882353f,   1),
            new Color(   0f,   0.23921569f,   0.8980392f,   1),
            new Color(   1.0177778f,   0.45882353f,   0,   1),
            new Color(   0.5688889f,   0.7176471f,   0.003921569f,   1),
            new Color(   0.93333334f,   0.4117647f,   0.011764706f,   1),
            new Color(   1.1111112f,   0.3764706f,   0.015686275f,   1),
            new Color(   1.1111112f,   0.3764706f,   0.015686275f,   1),
            new Color(   0.8488889f,   0.41568628f,   0f,   1),
            new Color(   0.5377778f,   0.75686276f,   0f,   1),
            new Color(   0.7822222f,   0f,   0.41960785f,   1),
            new Color(   0.013333334f,   0.50980395f,   0.94509804f,   1),
            new Color(   0.33333334f,   0.78431374f,   0.02745098f,   1)
        };
        // Awake runs before Start, where HandleBallSkin.Init reloads itemClick from PlayerPrefs,
        // so this color and trail use the value itemClick already held, 0 on first load.
        currentcolor = ColorForLevel[itemClick];
        ballTrail = FindObjectOfType<PrefabManager_IXBEDOR>().ballTails[itemClick];
        ballTrailName = ballTrail.name;
        setWallColor();
        gameObject.AddComponent<EasyTouch>();
    }

    public UIManager_IXBEDOR GetUIManager() {
        return uiManager;
    }
    void JudgeCam() {
        string name = SceneManager.GetActiveScene().name;
        for (int i = 0; i < levelState1.Length; i++) {
            if (name == levelState1[i]) {
                camState = CamState.State1;
            }
        }
    }

    void OnEnable()
    {
        // Checked first so re-enabling the object does not stack a second SwipeManager.
        if (gameObject.GetComponent<SwipeManager>() == null)
        {
            gameObject.AddComponent<SwipeManager>();
        }
        gamewin = false;
    }
    IEnumerator Start()
    {
        if (ControlManager_IXBEDOR.isTestLoad) {
            new TestLoadScene (gameObject);
            new TestLoadScene (GameObject.Find("GameObject").gameObject);
        }
        if (GameObject.Find("Stage") != null)
        {
            GameObject.Find("Stage").transform.position = -Vector3.forward * 28;
        }
        yield return new WaitForSeconds(0.01f);
        // setOriginBallcolor writes the first tile's shared material, seen by every renderer using
        // that asset; changePathColor then gives each tile its own grey material instance, so
        // tiles end grey while the shared asset stays white.
        setOriginBallcolor();
        changePathColor();
        setInnerWall();
        CreateSpotLight();
        GetmaxZPos();
        Debug.Log("GameManager_IXBEDOR");
        RepeatCreateDiamond();
        // Runs after tiles, light and diamond spawning are set up; it destroys the scene ball and
        // spawns the saved skin at the same position.
        FindObjectOfType<HandleBallSkin>().Init();

        //创建钻石生成器对象
        Instantiate(FindObjectOfType<PrefabManager_IXBEDOR>().DiamondContainer).name = "DiamondContainer";
    }

    /// <summary>
    /// Places totalCount enemies on random path tiles. A tile is rejected when it lies within
    /// EnemyToBallDis of the ball on x or on z: ball (0,0,0) and tile (4,0,1) fail because z
    /// differs by 1. After 200 attempts the limit drops to 2, and if then no tile clears both axes
    /// the current pick is accepted so the loop ends. Gobj must not be empty.
    /// </summary>
    public void CreateEnemy(int totalCount = 1)
    {
        GetBallPos();
        for (int i = 0; i < totalCount; i++)
        {
            int num = Random.Range(0, Gobj.Count);
            bool isWrongPos = true;
            while (isWrongPos)
            {
                cycleCount++;
                Debug.Log("cycleCount" + cycleCount);
                if (cycleCount > cycleCountTopLimit) {
                    EnemyToBallDis = 2.0f;
                }
                num = Random.Range(0, Gobj.Count);
                Debug.Log(ballPos.x + "ballPos.x1111111111 " + ballPos.z);
                Debug.Log(Gobj[num].transform.position.x + "enemyPos.x " + Gobj[num].transform.position.z);
                if (Mathf.Abs(ballPos.x - Gobj[num].transform.position.x) < EnemyToBallDis  ||
                    Mathf.Abs(ballPos.z - Gobj[num].transform.position.z) < EnemyToBallDis)
                {
                    isWrongPos = true;
                }
                else {
                    isWrongPos = false;
                }
                if (isWrongPos && cycleCount > cycleCountTopLimit &&
                    !Gobj.Any(g => Mathf.Abs(ballPos.x - g.transform.position.x) >= EnemyToBallDis &&
                                   Mathf.Abs(ballPos.z - g.transform.position.z) >= EnemyToBallDis))
                {
                    isWrongPos = false;
                }
                Debug.Log("isWrongPos" + isWrongPos);
            }

            var enemy = Instantiate(FindObjectOfType<PrefabManager_IXBEDOR>().monsterPrefab);
            enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = false;
            // Creating an enemy re-arms the shared flags that a previous catch or win cleared.
            Enemy_IXBEDOR.isPlayerDead = false;
            Enemy_IXBEDOR.isUpdatePos = true;
            enemyList.Add(enemy);
            Debug.Log(enemy);
            enemy.name = "Enemy";
            enemy.transform.position = Gobj[num].transform.position;
        }
    }

    public void RepeatCreateDiamond()
    {
        // Spawning runs only on a playing boss level; CreateDiamond is invoked at once and then
        // every 3 seconds until CancelInvokeCreateDiamond or CancelAllInvoke stops it.
        if (isBossLevel && isPlaying)
        {
            InvokeRepeating("CreateDiamond", 0, createDiamondInterval);
        }
    }
    public void CancelInvokeCreateDiamond()
    {
        CancelInvoke("CreateDiamond");
    }

    public void CancelAllInvoke()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Collects each direct child's negated local z truncated to int, takes the maximum and negates
    /// it back, giving the smallest z: children at -2.5, -7 and 3 give 2, 7 and -3, so maxZPos is
    /// -7. Needs at least one child, as Enumerable.Max throws on an empty array.
    /// </summary>
    void GetmaxZPos()
    {
        int[] array = new int[] { };
        foreach (Transform child in transform)
        {
            List<int> temp = array.ToList();
            temp.Add((int)-child.transform.localPosition.z);
            array = temp.ToArray();
        }
        maxZPos = -GetMax(array);
    }

    private static int GetMax(int[] array)
    {
        int m = array.Max();
        return m;
    }

    void CreateSpotLight()
    {
        Instantiate(FindObjectOfType<PrefabManager_IXBEDOR>().spotLightPreb);
    }

    /// <summary>
    /// Once coveredarea or coveredCol reaches Gobj.Count on a non-boss level, three checks run in
    /// order: stop play and freeze enemies, start fireworks and the timer once, then after 3.2
    /// seconds call BallMove.AfterWin(0) once.
    /// </summary>
    void LateUpdate()
    {
        if (coveredarea >= Gobj.Count  ||  coveredCol >= Gobj.Count)
        {
            if (!gamewin && isPlaying && !isBossLevel)
            {
                isPlaying = false;
                Enemy_IXBEDOR.isPlayerDead = true;
                Enemy_IXBEDOR.isUpdatePos = false;
                for (int i = 0; i < enemyList.Count; i++)
                {
                    enemyList[i].GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
                }
                Debug.Log("Winnnnnnnnnnnnnn");
            }
        }


        if (coveredarea >= Gobj.Count || coveredCol >= Gobj.Count)
        {
            if (!gamewin && !isTimer && !isBossLevel)
            {
                CreateLihua();
                lasttime = Time.time;
                // isTimer keeps lasttime from being reset every frame; it is set before the next
                // block reads it, so the 3.2 second wait starts on the covering frame.
                isTimer = true;
            }
        }

        if (!isBossLevel && Time.time - lasttime > 3.2f)
        {
            if (coveredarea >= Gobj.Count || coveredCol >= Gobj.Count)
            {
                if (!gamewin)
                {
                    // gamewin is set before AfterWin so the win call happens once; OnEnable clears
                    // it.
                    gamewin = true;
                    BallMove.Instance.AfterWin(0);
                }
            }
        }
    }

    void setOriginBallcolor()
    {
        Gobj[0].transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color = new Color(1, 1, 1, 1);
    }

    void changePathColor()
    {
        // pathGameObjects[i] is the visible child of Gobj[i], so both arrays share indices.
        pathGameObjects = new GameObject[Gobj.Count];
        for (int i = 0; i < Gobj.Count; i++)
        {
			Gobj[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(0.4952f, 0.615f, 0.6603f, 1f);
			pathGameObjects[i] = Gobj[i].transform.GetChild(0).gameObject;
        }
    }

    /// <summary>
    /// After a catch the ball is inactive and GameObject.Find does not return inactive objects, so
    /// the position then comes from the ballBomb effect Enemy_IXBEDOR placed at the ball's snapped
    /// spot.
    /// </summary>
    private void GetBallPos()
    {
        if (GameObject.Find(skinName) != null)
        {
            ballPos = GameObject.Find(skinName).transform.position;
        }
        else {
            ballPos = GameObject.Find("ballBomb").transform.position;
        }
    }
    /// <summary>
    /// Each free tile gets a diamond with chance 0.1 out of 0.99, about 10.1%, unless it is within
    /// EnemyToBallDis of the ball on both x and z; unlike CreateEnemy, closeness on one axis alone
    /// does not exclude a tile.
    /// </summary>
    public void CreateDiamond()
    {
        GetBallPos();
        for (int i = 0; i < Gobj.Count; i++)
        {
            if (Random.Range(0.0f, 0.99f) < 0.1f && !(Gobj[i].isHasDiamond))
            {
                if (Mathf.Abs(ballPos.x - Gobj[i].transform.position.x) < EnemyToBallDis && Mathf.Abs(ballPos.z - Gobj[i].transform.position.z) < EnemyToBallDis)
                {

                }
                else
                {
                    var obj = Instantiate(FindObjectOfType<PrefabManager_IXBEDOR>().diamondPrefab);
                    // Parented with world position kept, then moved onto the tile; isHasDiamond
                    // stops a second diamond on the same tile.
                    obj.transform.SetParent(Gobj[i].transform, true);
                    obj.name = "diamond";
                    obj.transform.position = Gobj[i].transform.position;
                    diamondList.Add(obj);
                    Gobj[i].isHasDiamond = true;
                }
            }
        }
    }

    void setWallColor()
    {
        // JudgeCam must run first because the floor scale below depends on camState.
        JudgeCam();
        if (GameObject.Find("Directional Light (1)") != null) {
            GameObject.Find("Directional Light (1)").gameObject.SetActive(false);
        }
        GameObject Stage = GameObject.Find("GameObject");
        int ran = Random.Range(0, 7);
        // Starts at 1, so only child 0, the floor, stays active.
        for (int i = 1; i < Stage.transform.childCount; i++) {
            Stage.transform.GetChild(i).gameObject.SetActive(false);
        }
        int randomFloor = UnityEngine.Random.Range(0, FindObjectOfType<PrefabManager_IXBEDOR>().floorMat.Length);
        Stage.transform.GetChild(0).GetComponent<MeshRenderer>().material = FindObjectOfType<PrefabManager_IXBEDOR>().floorMat[randomFloor];
        // The floor goes to x 0 and z 3 and drops 0.3 below its current height, so each call
        // lowers it further.
        Stage.transform.GetChild(0).transform.position = new Vector3(0, Stage.transform.GetChild(0).transform.position.y - 0.3f, 3);
        if (camState == CamState.State1) {
            Stage.transform.GetChild(0).transform.localScale = new Vector3(80, Stage.transform.GetChild(0).transform.localScale.y, 120);
        } else {
            Stage.transform.GetChild(0).transform.localScale = new Vector3(40, Stage.transform.GetChild(0).transform.localScale.y, 40);
        }
    }

    void CreateLihua()
    {
        
        // isPlayedLihua makes the sound, vibration, PrePingPong and fireworks run once per level.
        if (!isPlayedLihua)
        {
            SoundManager_IXBEDOR._soundManager.play("PlayLiHua");
            ADManager.Instance.ShockPhone();
            StartCoroutine(BallMove.Instance.PrePingPong());
            GameObject liHua = Instantiate(FindObjectOfType<PrefabManager_IXBEDOR>().liHuaPreb);
            ControlManager_IXBEDOR.IsOpenAssetBundleEff(liHua);
            GameObject mainCam = GameObject.Find("Main Camera");
            // Parented to the camera with zero local position and rotation, the effect follows the
            // camera's pose.
            liHua.transform.SetParent(mainCam.transform);
            liHua.transform.localEulerAngles = Vector3.zero;
            liHua.transform.localPosition = Vector3.zero;
            isPlayedLihua = true;
            

        }
    }

    /// <summary>
    /// Maps 0 to 6 to fixed colors given in 0 to 255 units divided by 255: case 1 gives about
    /// (0.004, 0.631, 0.090). Any other value returns the default Color, all components zero.
    /// </summary>
    Color getRanColor(int ran)
    {
        Color value = new Color();
        switch (ran)
        {
            case 0:
                value = new Color(217 / 255.0f, 92 / 255.0f, 9 / 255.0f, 255f / 255.0f);
                break;
            case 1:
                value = new Color(1 / 255.0f,161 / 255.0f, 23 / 255.0f, 255f / 255.0f);
                break;
            case 2:
                value = new Color(72 / 255.0f, 79/ 255.0f,70 / 255.0f,255 / 255.0f);
                break;
            case 3:
                value = new Color(132 / 255.0f, 0 / 255.0f, 62 / 255.0f, 255 / 255.0f);
                break;
            case 4:
                value = new Color(55/255.0f, 113/255.0f, 112 / 255.0f, 255 / 255.0f);
                break;
            case 5:
                value = new Color(118 / 255.0f, 35 / 255.0f, 111 / 255.0f, 255 / 255.0f);
                break;
            case 6:
                value = new Color(171  / 255.0f, 70 / 255.0f, 129 / 255.0f, 255 / 255.0f);
                break;
        }
       
        return value;

    }

    void setInnerWall()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Only childless children of this object are recolored; their alpha is 225/255, about
            // 0.88.
            if (transform.GetChild(i).childCount == 0)
            {
                transform.GetChild(i).transform.GetComponent<Renderer>().material.color = new Color(234 / 255f, 226 / 255f, 1.0044445f, 225.0f / 255);
            }
        }
    }

    void WinEffect()
    { 
    
    
    }

}
