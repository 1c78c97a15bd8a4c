/*
 * Runs one endless-mode round. Start finds the score text and the root cylinder. It picks one
 * random theme index for materials, text colour and background. It spawns two cylinder segments,
 * at y 0 and at m_cylinderDistance. Only the first segment gets items at once;
 * CreateItemsToCylinder later refills a segment with prefabs chosen by a score-weighted random
 * draw over m_dataED. Mouse drag in the Windows editor, or touch drag on Android and iOS, spins
 * the root about Y in FixedUpdate. Update refreshes the score and best-score records each frame.
 * ReviveGame either continues play or shows settlement.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndlessGameCtrl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so Instance returns the scene object once Awake has run.
    /// </summary>
    private static EndlessGameCtrl _instance;

    private Text m_scoreText;

    // 玩家当局分数
    [HideInInspector]
    public int m_score;

    private GameObject m_mainCylinder;

    // 构成圆柱体的所有元素
    public GameObject[] m_prefabsPool;

    public GameObject m_CylinderPrefab;

    private GameObject cylinder01;
    private GameObject cylinder02;

    // 记录鼠标是否按下
    private bool isRotating = false;

    // 是否是复活
    [HideInInspector]
    public bool m_isReviveGame = false;

    //最多复活一次
    public int m_maxReviveCount = 1;

    //记录用户最佳游戏得分
    private int m_hightScore;

    // 新手指引
    public GameObject m_noviceGuide;

    // 飘字
    [SerializeField]
    public GameObject m_flutter;

    // 读取本地数据
    [HideInInspector]
    public XmlReader.EndlessData[] m_dataED;

    // 圆柱体的距离
    public float m_cylinderDistance = 28;

    // 复活次数
    public int m_reviveCount;

    /// <summary>
    /// The colours of these three materials are set from the theme index in ReadGameData.
    /// </summary>
    public Material m_dangerMaterial;
    public Material m_cylinderMaterial;
    public Material m_sectorMaterial;

    // 设置出生透明
    [HideInInspector]
    public int m_clearColorID = 0;

    [HideInInspector]
    public GameObject m_failedCylinder;

    // 设置初始标识坐标
    private float[] m_posY = new float[] { 27f, 23f, 19f, 15f, 11f, 7f, 3f };

    // 鼠标移动标识
    public GameObject m_moveSign;

    // 背景图
    public Image m_curBg;

    // 记录主题色的索引
    private int m_themeColorIndex;

    /// <summary>
    /// True means the guide is not showing; OpenNoviceGuide sets it false, and only while it is
    /// false do drags close the guide.
    /// </summary>
    private bool m_isCloseGuide = true;

    public static EndlessGameCtrl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EndlessGameCtrl();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        m_scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        m_mainCylinder = GameObject.Find("GameCylinder");
        // The saved score is read before it is cleared below, so a score saved by ReviveGame
        // carries into this round; the reset to 0 means a round that saves nothing begins at 0.
        m_score = PlayerPrefs.GetInt("CurSorce", 0);
        m_scoreText.text = m_score.ToString();

        // ReadGameData must come first, because ItemIndexWithPrority reads m_dataED while the
        // first segment is filled.
        ReadGameData();
        initPrefabsRandom(0);
        initPrefabsRandom(m_cylinderDistance);
        // These tag lookups work only because initPrefabsRandom has just set the tags.
        cylinder01 = GameObject.FindGameObjectWithTag("Cylinder0");
        cylinder02 = GameObject.FindGameObjectWithTag("Cylinder1");

        // ReviveCount is zeroed and then read back, so m_reviveCount starts each round at 0.
        PlayerPrefs.SetInt("ReviveCount", 0);
        PlayerPrefs.SetInt("CurSorce", 0);
        m_hightScore = PlayerPrefs.GetInt("HightestScore", 0);
        m_reviveCount = PlayerPrefs.GetInt("ReviveCount", 0);

        if (PlayerPrefs.GetInt("IsNoviceGuide", 0) == 0)
        {
            OpenNoviceGuide();
        }

        ADManager.Instance.TJCustomEvent("zltq_unlimited", "start");

        //关闭皮肤和回复生命
        IconManager.Instance.CloseIcons();

        //初始化皮肤
        GameData.Instance.InitSkin();

    }

    void Update()
    {
        m_scoreText.text = m_score.ToString();
        FlushHightestScore();
        IsCompleteNoviceGuide();
    }

    void FixedUpdate()
    {
        RuntimePlatform platform = Application.platform;
        // Only the Windows editor uses the mouse path; any other platform apart from Android and
        // iOS gets no rotation.
        if (platform == RuntimePlatform.WindowsEditor)
        {
            RotateCylinder();
        }
        else if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
        {
            OnTouchRotateObject();
        }
    }

    void RotateCylinder()
    {
        if (GameData.Instance.m_isGameOver) return;
        float dis = Input.GetAxis("Mouse X");
        if (Input.GetMouseButtonDown(0))
        {
            isRotating = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isRotating = false;
        }
        if (isRotating)
        {
            // A dead zone of 0.1 on the Mouse X axis ignores small jitter while the button is
            // held.
            if (dis > 0.1f || dis < -0.1f)
            {
                // Mouse dragging completes the guide here; IsCompleteNoviceGuide handles the touch
                // case.
                if (!m_isCloseGuide)
                {
                    PlayerPrefs.SetInt("IsNoviceGuide", 1);
                    CloseNoviceGuide();
                }

                if (m_mainCylinder)
                {
                    float x = m_mainCylinder.transform.rotation.x;
                    float z = m_mainCylinder.transform.rotation.z;
                    // The yaw step grows with dis times m_rateMouse, so dragging right (positive
                    // dis) turns the cylinder the negative way; Rotate applies it relative to the
                    // current rotation on each physics step.
                    float y = m_mainCylinder.transform.rotation.y - dis * GameData.Instance.m_rateMouse;
                    m_mainCylinder.transform.Rotate(new Vector3(x, y, z));
                }
            }
        }
    }

    void OnTouchRotateObject()
    {
        if (GameData.Instance.m_isGameOver) return;
        if (Input.touchCount > 0)
        {
            Touch firstTouch = Input.GetTouch(0);
            if (firstTouch.phase == TouchPhase.Moved)
            {
                if (m_mainCylinder)
                {
                    Vector2 pos = Input.GetTouch(0).deltaPosition;
                    float x = m_mainCylinder.transform.rotation.x;
                    float z = m_mainCylinder.transform.rotation.z;
                    // The touch delta is divided by screen width so a swipe turns the same amount
                    // at any resolution; e.g. a 54 px delta on a 1080 px screen with rate 100
                    // gives -5.
                    float y = -pos.x * GameData.Instance.m_rateTouch / Screen.width;
                    m_mainCylinder.transform.Rotate(new Vector3(x, y, z));
                }
            }
        }
    }

    // 随机刷新元素
    void initPrefabsRandom(float y)
    {
        // 实例化两个圆柱体
        GameObject cylinder = Instantiate(m_CylinderPrefab, new Vector3(0, y, 0), Quaternion.identity) as GameObject;
        cylinder.transform.SetParent(m_mainCylinder.transform);

        // Only the segment at y 0 is filled here; the other segment is only tagged and gets no
        // items in this method.
        if (y == 0)
        {
            cylinder.tag = "Cylinder0";

            for (int i = 0; i < m_posY.Length; i++)
            {
                // The first slot in m_posY order (y 27) takes a random prefab from m_safePrefabs
                // instead of the weighted pool.
                if (i == 0)
                {
                    int index = UnityEngine.Random.Range(0, GameData.Instance.m_safePrefabs.Length);
                    GameObject prefab = Instantiate(GameData.Instance.m_safePrefabs[index], new Vector3(0, m_posY[i] + y, 0), Quaternion.Euler(new Vector3(-90, 0, 0))) as GameObject;
                    prefab.transform.SetParent(cylinder.transform);
                    continue;
                }

                int num = ItemIndexWithPrority();
                GameObject gaob = Instantiate(m_prefabsPool[num], new Vector3(0, m_posY[i] + y, 0), Quaternion.Euler(new Vector3(-90, 0, 0))) as GameObject;
                gaob.transform.SetParent(cylinder.transform);
            }
        }
        else
        {
            cylinder.tag = "Cylinder1";
        }
    }

    // 销毁圆柱体子对象，创建子对象
    public void CreateItemsToCylinder(string cylinderName)
    {
        GameObject cylider;

        // Any name other than "Cylinder0" selects the second segment.
        if (cylinderName == "Cylinder0")
        {
            cylider = cylinder01;
        }
        else
        {
            cylider = cylinder02;
        }

        if (cylider)
        {
            for (int i = 0; i < cylider.transform.childCount; i++)
            {
                Transform childTrans = cylider.transform.GetChild(i);
                // The segment's own meshes and the move sign are kept. Destroy takes effect at end
                // of frame, so childCount and the indices stay stable while this loop runs.
                if (childTrans.name == "cylinder01" || childTrans.name == "cylinder02" || childTrans.name == "moveSign(Clone)")
                    continue;
                Destroy(childTrans.gameObject);
            }

            for (int i = 0; i < m_posY.Length; i++)
            {
                int num = ItemIndexWithPrority();
                GameObject gaob;
                // Items are offset by the segment's world y so they line up with where that
                // segment now sits.
                gaob = Instantiate(m_prefabsPool[num], new Vector3(0, m_posY[i] + cylider.transform.position.y, 0), Quaternion.Euler(new Vector3(-90, 0, 0)));
                gaob.transform.SetParent(cylider.transform);

                Scene currentScene = SceneManager.GetActiveScene();
                // This applies only in the scene "EndlessScene", while PlayerPrefs "wujin" is
                // below MainManager.Instance.GttqRedNum and Level_continue is true. Items with
                // both a "hongbao" and a "gem" child show the enlarged hongbao, nudged +1 on local
                // Z over 0.1 s, and hide the gem.
                if (currentScene.name == "EndlessScene" && PlayerPrefs.GetInt("wujin", 0) < MainManager.Instance.GttqRedNum && MainManager.Instance.Level_continue)
                {
                    if (gaob.transform.Find("hongbao") && gaob.transform.Find("gem"))
                    {
                        gaob.transform.Find("hongbao").transform.localScale = new Vector3(2f, 2f, 2f);
                        gaob.transform.Find("hongbao").transform.DOLocalMoveZ(gaob.transform.Find("hongbao").transform.localPosition.z + 1, 0.1f);
                        gaob.transform.Find("hongbao").gameObject.SetActive(true);
                        gaob.transform.Find("gem").gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    // 复活游戏
    public void ReviveGame(int diaNum, bool isLooKed)
    {
        // 关闭复活确认面板
        EndlessReviveLayer.Instance.CloseReviveLayer();

        // When watched, the score is saved so the next Start restores it, and EggMove continues
        // play. Otherwise the saved score is reset and the settlement layer opens.
        if (isLooKed)
        {
            PlayerPrefs.SetInt("CurSorce", m_score);
            EggMove.Instance.ContinueGame();
        }
        else
        {
            PlayerPrefs.SetInt("CurSorce", 0);
            EndlessSettleLayer.Instance.ShowLayer();
            Debug.Log("复活失败");
        }
    }

    //设置游戏速度
    public void SetGameStatue(int timeScale)
    {
        // The int is used directly as Time.timeScale, so 0 pauses and 1 runs at normal speed.
        Time.timeScale = timeScale;
    }

    // 离开游戏
    public void QuitGame()
    {
        AndroidManager.ApplicationExit();
    }

    //获取最佳成绩
    public int GetHightestScore()
    {
        m_hightScore = PlayerPrefs.GetInt("HightestScore", 0);
        return m_hightScore;
    }

    // 更新最佳成绩
    void FlushHightestScore()
    {
        // This runs every frame and updates both best-score keys on their own, so either one is
        // raised whenever the current score beats it.
        int hightScore = PlayerPrefs.GetInt("HightestScore", 0);
        if (m_score > hightScore)
        {
            PlayerPrefs.SetInt("HightestScore", m_score);
        }

        int hightScore1 = PlayerPrefs.GetInt("HightestScoreEndless", 0);
        if (m_score > hightScore1)
        {
            PlayerPrefs.SetInt("HightestScoreEndless", m_score);
        }
    }

    // 关闭新手指引
    void CloseNoviceGuide()
    {
        if (m_noviceGuide)
        {
            m_noviceGuide.SetActive(false);
            m_isCloseGuide = true;
        }
    }

    // 打开新手指引
    void OpenNoviceGuide()
    {
        if (m_noviceGuide)
        {
            m_noviceGuide.SetActive(true);
            m_isCloseGuide = false;
        }
    }

    // 是否完成新手指引
    void IsCompleteNoviceGuide()
    {
        // Touch drags complete the guide only while it is open and the game is not over.
        if (!m_isCloseGuide && !GameData.Instance.m_isGameOver)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    PlayerPrefs.SetInt("IsNoviceGuide", 1);
                    CloseNoviceGuide();
                    m_isCloseGuide = true;
                }
            }
        }
    }

    // 飘分值
    public void CreatFlutter(string sorce)
    {
        // The spawn position is overwritten at once: the text is moved under the object "Fullter"
        // at local (0, 20, 0), in half scale and the theme colour.
        GameObject gaob = Instantiate(m_flutter, new Vector3(320.0f, 606.4f, 0f), Quaternion.identity) as GameObject;
        gaob.transform.SetParent(GameObject.Find("Fullter").transform);
        gaob.transform.localPosition = new Vector3(0, 20, 0);
        gaob.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        gaob.transform.GetComponent<Text>().text = sorce;
        gaob.transform.GetComponent<Text>().color = GameData.Instance.m_colorsSector[m_themeColorIndex];
        // This rise to 350 runs in parallel with the 0.3 s scale-up; the sequence then moves the
        // text to 500 over 0.2 s and destroys it, so it lives about 0.5 s.
        gaob.transform.DOLocalMoveY(350, 0.3f);

        Sequence jumpSequence = DOTween.Sequence();
        jumpSequence.Append(gaob.transform.DOScale(1.0f, 0.3f));
        jumpSequence.Append(gaob.transform.DOLocalMoveY(500, 0.2f).OnComplete(delegate ()
        {
            Destroy(gaob);
        }));
    }

    // 读取数据表
    void ReadGameData()
    {
        m_dataED = GameData.Instance.m_dataED;
        // One random index drives every theme array below, so each colour and background array
        // must be at least as long as m_colorsSector.
        m_themeColorIndex = UnityEngine.Random.Range(0, GameData.Instance.m_colorsSector.Length);
        m_dangerMaterial.color = GameData.Instance.m_colorsDanger[m_themeColorIndex];
        m_scoreText.color = GameData.Instance.m_colorsSector[m_themeColorIndex];
        m_curBg.sprite = GameData.Instance.m_bgs[m_themeColorIndex];
        m_sectorMaterial.color = GameData.Instance.m_colorsSector[m_themeColorIndex];
    }

    // 计算权重
    private int ItemIndexWithPrority()
    {
        // count is one less than the table length, and sum is the weight of entry count alone.
        // Entry i is returned when num lies in the range from its cumulative weight minus its own
        // weight up to its cumulative weight. Example with scaled weights 1000, 2000, 3000, 4000:
        // sum is 4000. num 500 lies in 0..1000, so 0 is returned. num 1500 lies in 1000..3000, so
        // 1 is returned. num 3500 matches no range and falls through to 0. A boundary value such
        // as 1000 matches the lower index first.
        int count = m_dataED.Length - 1;
        int sum = ProrityToInt(count);
        int num = UnityEngine.Random.Range(0, sum);
        for (int i = 0; i < count - 1; i++)
        {
            int value = 0;
            for (int j = 0; j <= i; j++)
            {
                value += ProrityToInt(j);
            }
            if ((value - ProrityToInt(i)) <= num && num <= value)
            {
                return i;
            }
        }
        return 0;
    }

    // 权重换算
    private int ProrityToInt(int index)
    {
        // Each score band picks one column of the entry's weights, times 100; e.g. score 60 uses
        // weights[2], and scores above 1500 all use weights[9]. A negative score matches no band
        // and keeps weight 1.
        int value = 1;

        if (m_score >= 0 && m_score <= 20)
        {
            value = m_dataED[index].weights[0] * 100;
        }
        else if (m_score > 20 && m_score <= 50)
        {
            value = m_dataED[index].weights[1] * 100;
        }
        else if (m_score > 50 && m_score <= 100)
        {
            value = m_dataED[index].weights[2] * 100;
        }
        else if (m_score > 100 && m_score <= 180)
        {
            value = m_dataED[index].weights[3] * 100;
        }
        else if (m_score > 180 && m_score <= 250)
        {
            value = m_dataED[index].weights[4] * 100;
        }
        else if (m_score > 250 && m_score <= 350)
        {
            value = m_dataED[index].weights[5] * 100;
        }
        else if (m_score > 350 && m_score <= 500)
        {
            value = m_dataED[index].weights[6] * 100;
        }
        else if (m_score > 500 && m_score <= 800)
        {
            value = m_dataED[index].weights[7] * 100;
        }
        else if (m_score > 800 && m_score <= 1500)
        {
            value = m_dataED[index].weights[8] * 100;
        }
        else if (m_score > 1500 && m_score <= 3000)
        {
            value = m_dataED[index].weights[9] * 100;
        }
        else if (m_score > 3000)
        {
            value = m_dataED[index].weights[9] * 100;
        }
        return value;
    }
}
