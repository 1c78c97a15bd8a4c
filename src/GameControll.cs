/*
 * Runs one level. At start it resets the stored score and revive count, reads the level's
 * configuration from GameData, builds two stacked cylinder segments, and shows either the score UI
 * or the diamond layer. Each frame it copies m_score to the text, raises the stored high score,
 * redraws the progress bar and watches for the first touch drag that ends the novice guide.
 * FixedUpdate turns the main cylinder from mouse drags in the Windows editor and from touch drags
 * on iPhone or Android. MoveSign calls CreateItemsToCylinder when it recycles a segment, and
 * m_itemCount against m_targetCount limits how many items are spawned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static EggMove;
using static GameData;
using static SuperLuckyItem;

public class GameControll : MonoBehaviour
{
    private static GameControll _instance;
    /// <summary>
    /// Returns the component registered in Awake; MoveSign and ReviveLayer reach this controller
    /// through it.
    /// </summary>
    public static GameControll Instance { get { if (_instance == null) { _instance = new GameControll(); } return _instance; } }
    Text m_scoreText;
    [HideInInspector]
    public int m_score;

    GameObject m_mainCylinder;
    public GameObject[] m_prefabs;//柱体的item的集合
    public GameObject[] m_prefabsPool;//柱体的item的集合
    public GameObject m_CylinderPrefab;
    /// <summary>
    /// Seven item heights in one segment, 4 units apart from top to bottom. Each item's y adds the
    /// segment's y, so the segment at 0 holds items from 27 down to 3.
    /// </summary>
    float[] m_posY = new float[] { 27f, 23f, 19f, 15f, 11f, 7f, 3f }; //木块y坐标
    GameObject cylinder01, cylinder02;
    /// <summary>
    /// Vertical offset of the second segment built in Start. MoveSign moves a segment down by twice
    /// this, so with 28 the segment at 28 moves to -28, one step below the segment at 0.
    /// </summary>
    public float m_cylinderDistance = 28f;

    //旋转
    bool isRotating = false;

    //除存复活次数
    [HideInInspector]
    public bool m_isReviveGame;//是否复活状态
    /// <summary>
    /// ReviveLayer compares the stored revive count against this; with 1, only the first failure
    /// offers the revive panel.
    /// </summary>
    public int m_maxReviveCount = 1;//最大复活次数
    int m_hightScore;
    private void Awake()
    {
        // Awake runs before any Start, so the Start methods of other scripts already get this
        // object through Instance.
        _instance = this;
    }

    void Start()
    {
        m_scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        m_mainCylinder = GameObject.Find("GameCylinder");
        // Both keys are written as 0 before they are read back, so each scene load starts with
        // score 0 and no revives used.
        PlayerPrefs.SetInt("ReviveCount", 0);
        PlayerPrefs.SetInt("CurSorce", 0);
        m_score = PlayerPrefs.GetInt("CurSorce", 0);
        m_reviveCount = PlayerPrefs.GetInt("ReviveCount", 0);
        this.m_scoreText.text = this.m_score.ToString();

        // Must run before the level labels and the slider are set, because it loads m_level,
        // m_targetCount and the level's color id.
        ReadGameData();
        m_curLevel.text = m_level.ToString();
        m_nextLevel.text = (m_level + 1).ToString();
        RefreshSlider();


        // Only the segment at y 0 gets items now. The segment at m_cylinderDistance starts empty
        // and is filled when MoveSign recycles it.
        initPrefabsRandom(0f);
        initPrefabsRandom(m_cylinderDistance);
        // Looked up by tag after both segments exist; CreateItemsToCylinder picks its target from
        // these two references.
        cylinder01 = GameObject.FindGameObjectWithTag("Cylinder0");
        cylinder02 = GameObject.FindGameObjectWithTag("Cylinder1");

        m_hightScore = PlayerPrefs.GetInt("HightestScore", 0);

        // A stored 0 means the guide was never finished, so the guide is shown and m_isCloseGuide
        // becomes false.
        if (PlayerPrefs.GetInt("IsNoviceGuide", 0) == 0)
        {
            OpenNoviceGuide();
        }

        if (GameData.Instance.m_isShowStartLayer)
        {
            setSliderShow(false);
            DiamondLayer.Instance.DisplayDiamondLayer(true);
        }else
        {
            setSliderShow(true);
            DiamondLayer.Instance.DisplayDiamondLayer(false);
        }

        GameData.Instance.InitSkin();
        ADManager.Instance.TJCustomEvent("zltq_level", "start");
    }
    public void setSliderShow(bool isShow)
    {
        m_scoreText.gameObject.SetActive(isShow);
        m_degreeImage.gameObject.SetActive(isShow);
    }
    void Update()
    {
        m_scoreText.text = this.m_score.ToString();
        FlushHightestScore();
        RefreshSlider();
        IsCompleteNoviceGuide();
    }
    private void FixedUpdate()
    {
        // Mouse input is read only in the Windows editor and touch input only in iPhone and
        // Android players; on other platforms the cylinder does not turn.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            RotateCylinder();
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            OnTouchRotateObject();
        }

    }

    /// <summary>
    /// 通关
    /// </summary>
    public void Victory()
    {
        // Sets m_curTarget to the target so the bar shows full, then stores the next level. At
        // m_maxLevel the stored level stays the same, so the last level is played again.
        m_isVictory = true;
        m_curTarget = m_targetCount;
        int level = PlayerPrefs.GetInt("GameLevel", 1);
        if (level == m_maxLevel)
        {
            level = m_maxLevel;
            Debug.Log("congratulation! you have arrive at max level!");
        }
        else
        {
            level = level + 1;
        }

        PlayerPrefs.SetInt("GameLevel", level);
        VictoryLayer.Instance.ShowLayer();

        
    }
    //刷新 砖个数进度
    void RefreshSlider()
    {
        // Share of the target reached, capped at 1. For example, 12 of 20 fills 0.6 of the bar,
        // and 25 of 20 stays at 1.
        float percent = ((float)m_curTarget / (float)m_targetCount);
        if (percent >= 1)
        {
            percent = 1;
        }

        m_sliderImage.fillAmount = percent;
    }


    /// <summary>
    /// 这里我们手动绕y轴向左或向右旋转，我们模拟的真机，需要的预制柱体顶部是圆360度的
    /// </summary>
    void RotateCylinder()
    {
        if (GameData.Instance.m_isGameOver)
        {
            return;
        }

        // Rotation is active between mouse press and release. The horizontal mouse delta must be
        // above 0.1 in either direction, so small movements are ignored.
        float _horizontal = Input.GetAxis("Mouse X");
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
            if (_horizontal > 0.1 || _horizontal < -0.1)
            {
                // The first real drag also finishes the novice guide and stores that in
                // PlayerPrefs.
                if (!m_isCloseGuide)
                {
                    PlayerPrefs.SetInt("IsNoviceGuide", 1);//代表新手教程完成了
                    CloseNoviceGuide();
                }


                if (m_mainCylinder)
                {
                    float _xrotation = m_mainCylinder.transform.rotation.x;
                    float _zrotation = m_mainCylinder.transform.rotation.z;
                    // Combines the current rotation's y component with the negative mouse delta
                    // times m_rateMouse. Rotate adds the vector as Euler degrees on each physics
                    // step, so the cylinder turns against the drag direction.
                    float _yrotation = (m_mainCylinder.transform.rotation.y - _horizontal * GameData.Instance.m_rateMouse);



                    m_mainCylinder.transform.Rotate(new Vector3(_xrotation, _yrotation, _zrotation));
                }
            }
        }
        
    }
    /// <summary>
    /// 通过水平拖动筒子旋转
    /// </summary>
    void OnTouchRotateObject()
    {
        if (GameData.Instance.m_isGameOver)
        {
            return;
        }

        // 屏幕点FingerId为0的手指
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (m_mainCylinder)
                {
                    Vector2 deltaPos = Input.GetTouch(0).deltaPosition;
                    float _xrotation = m_mainCylinder.transform.rotation.x;
                    float _zrotation = m_mainCylinder.transform.rotation.z;
                    // The touch delta is divided by screen width, so the turn depends on the share
                    // of the screen crossed. A 100 px drag on a 1000 px screen with m_rateTouch
                    // 360 gives a y step of -36.
                    float _yrotation = -deltaPos.x * GameData.Instance.m_rateTouch / Screen.width;
                    m_mainCylinder.transform.Rotate(new Vector3(_xrotation, _yrotation, _zrotation));
                }
            }
        }
    }



    /// <summary>
    /// Creates one segment at height y as a child of the main cylinder, so it turns with it. Only
    /// the segment at y 0 is filled: its top slot gets a random safe prefab from GameData, and the
    /// other six get weighted picks from m_prefabs. Each item adds one to m_itemCount, so the count
    /// is 7 after Start.
    /// </summary>
    void initPrefabsRandom(float y)
    {
        //拷贝出两个柱子
        GameObject _cy = Instantiate(m_CylinderPrefab, new Vector3(0, y, 0), Quaternion.identity);
        _cy.transform.SetParent(m_mainCylinder.transform);

        if (y == 0)
        {

            _cy.tag = "Cylinder0";
            for (var i = 0; i < m_posY.Length; i++)
            {
                if (i == 0)
                {
                    //设置安全的槽不要显示砖块
                    int index = Random.Range(0, GameData.Instance.m_safePrefabs.Length);
                    Debug.Log(GameData.Instance.m_safePrefabs.Length + "PPPPPPPPPPPPPPPPP");
                    Debug.Log(GameData.Instance.m_safePrefabs[index] + "PPPPPPPPPPPPPPPPP111111111");
                    GameObject prefab0 = Instantiate(GameData.Instance.m_safePrefabs[index], new Vector3(0, m_posY[i] + y, 0), Quaternion.Euler(new Vector3(-90, 0, 0)));
                    prefab0.transform.SetParent(_cy.transform);
                }
                else
                {
                    int index = ItemIndexWithPrority();
                    GameObject prefab0 = Instantiate(m_prefabs[index], new Vector3(0, m_posY[i] + y, 0), Quaternion.Euler(new Vector3(-90, 0, 0)));
                    prefab0.transform.SetParent(_cy.transform);
                }
                m_itemCount++;
                
            }
        }
        else
        {
            _cy.tag = "Cylinder1";
        }
    }

    /// <summary>
    /// Refills a recycled segment; any name other than Cylinder0 selects the second segment. It
    /// destroys the old items, then places up to seven new ones at m_posY plus the segment's
    /// current y. With target 20 and count 14, five weighted items are placed, then the last
    /// m_prefabsPool entry brings the count to 20, and the seventh slot stays empty.
    /// </summary>
    public void CreateItemsToCylinder(string cylinderName)
    {
        GameObject cylinder;
        if (cylinderName == "Cylinder0")
        {
            cylinder = cylinder01;
        }
        else
        {
            cylinder = cylinder02;
        }

        if (cylinder)
        {
            for (int i = 0; i < cylinder.transform.childCount; i++)
            {
                Transform child = cylinder.transform.GetChild(i);
                // Destroy only takes effect at the end of the frame, so childCount does not change
                // during this loop and the index walk reaches each child. The cylinder meshes and
                // the moveSign marker are kept.
                if (child.name != "cylinder01" && child.name != "cylinder02" && child.name != "moveSign(Clone)")
                {
                    Destroy(child.gameObject);
                }

            }

            for (var i = 0; i < m_posY.Length; i++)
            {
                if (m_itemCount == m_targetCount)
                {
                    return;
                }
                
                //设置最后一块生成宝箱
                if (m_itemCount == m_targetCount - 1)
                {
                    GameObject prefab1 = Instantiate(m_prefabsPool[m_prefabsPool.Length - 1], new Vector3(0, m_posY[i] + cylinder.transform.position.y, 0), Quaternion.Euler(new Vector3(-90, 0, 0)));
                    prefab1.transform.SetParent(cylinder.transform);
                    // A red packet from Resources is added when the last item has a child named
                    // GameObject and the stored guanqia value is below GttqRedNum. It is placed at
                    // that child's height and is not parented to the segment.
                    if (prefab1.transform.Find("GameObject") && PlayerPrefs.GetInt("guanqia", 0) < MainManager.Instance.GttqRedNum)
                    {
                        Debug.Log(PlayerPrefs.GetInt("guanqia", 0) + "最后一块生成一个红包$" + MainManager.Instance.GttqRedNum);
                        GameObject go = (GameObject)Instantiate(Resources.Load<GameObject>("hongbao"));
                        go.transform.position = new Vector3(0.02f, prefab1.transform.Find("GameObject").transform.position.y, -3.36f);
                        go.transform.eulerAngles = new Vector3(-90, 0, 0);
                    }
                }
                else
                {
                    int index = ItemIndexWithPrority();
                    GameObject prefab1 = Instantiate(m_prefabs[index], new Vector3(0, m_posY[i] + cylinder.transform.position.y, 0), Quaternion.Euler(new Vector3(-90, 0, 0)));
                    prefab1.transform.SetParent(cylinder.transform);

                    // In the endless scene, items that have both a hongbao and a gem child show
                    // the hongbao instead of the gem.
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "EndlessScene")
                    {
                        if (prefab1.transform.Find("hongbao") && prefab1.transform.Find("gem"))
                        {
                            prefab1.transform.Find("hongbao").gameObject.SetActive(true);
                            prefab1.transform.Find("gem").gameObject.SetActive(false);
                        }
                    }

                }
                m_itemCount++;
            }
        }
    }


    public int m_reviveCount;
    /// <summary>
    /// 复活游戏
    /// </summary>
    public void ReviveGame( int diaNum, bool isLooKed)
    {
        // With isLooKed true, the score is kept in PlayerPrefs, the egg continues, and m_itemCount
        // and m_targetCount both go up by one, so the gap between them stays the same. Otherwise
        // the stored score is cleared and the settle layer opens.
        ReviveLayer.Instance.CloseReviveLayer();
        if (isLooKed)
        {

            PlayerPrefs.SetInt("CurSorce", m_score);
            EggMove.Instance.ContinueGame();
            this.m_itemCount += 1;
            m_targetCount = m_targetCount + 1;

        }
        else
        {
            PlayerPrefs.SetInt("CurSorce", 0);
            SettleLayer.Instance.ShowLayer();
            Debug.Log("复活失败");
        }
    }

    
    /// <summary>
    /// 设置游戏状态 0 暂停 1开始
    /// </summary>
    /// <param name="timeScale"></param>
    public void SetGameStatue( int timeScale)
    {
        // A scale of 0 stops deltaTime-based and physics updates; 1 restores normal speed.
        Time.timeScale = timeScale;
    }



    public int GetHightestScore()
    {
        m_hightScore = PlayerPrefs.GetInt("HightestScore", 0);
        return this.m_hightScore;
    }
    void FlushHightestScore()
    {
        // Reads the stored best each frame and overwrites it only when m_score is higher, so the
        // stored value never goes down here.
        int _hightScore = PlayerPrefs.GetInt("HightestScore", 0);
        if (m_score > _hightScore)
        {
            PlayerPrefs.SetInt("HightestScore", m_score);
        }
    }



    public GameObject m_noviceGuide;//新手引导界面
    /// <summary>
    /// True while no guide is showing. OpenNoviceGuide clears it, and both drag checks close the
    /// guide while it is false.
    /// </summary>
    bool m_isCloseGuide = true;
    void CloseNoviceGuide()
    {
        // If m_noviceGuide is not assigned, neither opening nor closing the guide changes
        // m_isCloseGuide.
        if (m_noviceGuide)
        {
            m_noviceGuide.SetActive(false);
            m_isCloseGuide = true;
        }
    }
    void OpenNoviceGuide()
    {
        if (m_noviceGuide)
        {
            m_noviceGuide.SetActive(true);
            m_isCloseGuide = false;
        }
    }
    /// <summary>
    /// 判断新手教程结束
    /// </summary>
    void IsCompleteNoviceGuide()
    {
        // The touch version of the guide check in RotateCylinder: a moving first touch while the
        // game is running marks the guide as done.
        if (!m_isCloseGuide)
        {
            if (!GameData.Instance.m_isGameOver)
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        PlayerPrefs.SetInt("IsNoviceGuide", 1);//代表新手教程完成了
                        CloseNoviceGuide();
                        m_isCloseGuide = true;
                    }
                }
            }
        }
        
    }

    [SerializeField]
    public GameObject m_flutter;

    //飘字的动画
    public void CreatFlutter(string sorce)
    {
        // Spawns a score text under the Fullter object at local (0, 20), tinted with the level's
        // sector color.
        GameObject flutter = Instantiate(m_flutter, new Vector3(0, 20, 0), Quaternion.identity);
        flutter.transform.SetParent(GameObject.Find("Fullter").transform);
        flutter.transform.localPosition = new Vector3(0, 20, 0);
        flutter.transform.localScale = new Vector3(0.5f, 0.5f, 1);

        flutter.transform.GetComponent<Text>().text = sorce;
        flutter.transform.GetComponent<Text>().color = GameData.Instance.m_colorsSector[m_dangerColorID];
        // The separate move to 350 runs at the same time as the sequence's scale from 0.5 to 1
        // over 0.3 s. The sequence then moves the text to 600 in 0.2 s and destroys it in
        // OnComplete.
        flutter.transform.DOLocalMoveY(350, 0.3f);
        DOTween.Sequence().Append(flutter.transform.DOScale(1f, 0.3f)).Append(flutter.transform.DOLocalMoveY(600f, 0.2f).
            OnComplete(delegate ()
            {
                Destroy(flutter);
            }));
    }

    [HideInInspector]
    public XmlReader.LevelData[] m_dataLD;
    [HideInInspector]
    public XmlReader.ItemData[] m_dataID;

    /// <summary>
    /// 读取游戏配置
    /// </summary>
    void ReadGameData()
    {
        m_dataLD = GameData.Instance.m_dataLD;
        m_dataID = GameData.Instance.m_dataID;
        // Levels are read from index m_level, starting at 1, so the last level is the item table's
        // last index.
        m_maxLevel = m_dataID.Length - 1; ;

        // The stored level indexes both tables directly, so it has to lie between 1 and
        // m_maxLevel.
        m_level = PlayerPrefs.GetInt("GameLevel", 1);
        // The target is twice the configured value; targetCount 10 means 20 items to spawn.
        m_targetCount = m_dataLD[m_level].targetCount*2;
        m_dangerColorID = m_dataLD[m_level].itemColorId;

        // Must run before any weighted pick, because ItemIndexWithPrority results index m_prefabs.
        InitPrefabs();
        // The color id selects matching entries from GameData's danger color, sector color and
        // background arrays.
        m_dangerMaterial.color = GameData.Instance.m_colorsDanger[this.m_dangerColorID];
        m_scoreText.color = GameData.Instance.m_colorsSector[this.m_dangerColorID];
        m_curBg.sprite = GameData.Instance.m_bgs[this.m_dangerColorID];
        m_sectorMaterial.color = GameData.Instance.m_colorsSector[this.m_dangerColorID];
    }

    public Material m_dangerMaterial;
    public Material m_cylinderMaterial;
    public Material m_sectorMaterial;



    [HideInInspector]
    public int m_level; //当前关卡数
    public Text m_curLevel; //当前关卡数
    public Text m_nextLevel; //下一关卡数
    [HideInInspector]
    public int m_targetCount; //需要鸟蛋的数量
    [HideInInspector]
    public int m_dangerColorID; //危险颜色编号
    public Image m_degreeImage;//进度图标
    public Image m_sliderImage;//进度条
    [HideInInspector]
    public int m_curTarget;//当前砖个数
    [HideInInspector]
    public bool m_isVictory;
    [HideInInspector]
    public int m_maxLevel;//最大关数
    [HideInInspector]
    public int m_itemCount;//现在木块数量

    /// <summary>
    /// Maps the level's item tags into m_prefabs, where tag n is pool entry n-1. For example, items
    /// {3, 1} set m_prefabs[0] to m_prefabsPool[2] and m_prefabs[1] to m_prefabsPool[0]. Slots
    /// beyond the level's item count keep whatever they held before.
    /// </summary>
    void InitPrefabs()
    {
        int max = m_dataID[m_level].items.Length;
        for (int i = 0; i < max; i++)
        {
            int tag = m_dataID[m_level].items[i];
            m_prefabs[i] = m_prefabsPool[tag - 1];
        }
    }

    /// <summary>
    /// 根据权重返回物体index
    /// </summary>
    /// <returns></returns>
    int ItemIndexWithPrority()
    {
        // Draws a value in [0, sum*100) and returns the first index whose cumulative weight range,
        // times 100, contains it. With weights {2, 3}, index 0 covers 0 to 200 and index 1 covers
        // 200 to 500, so a draw of 250 gives 1. Both bounds are inclusive, so exactly 200 goes to
        // 0. If no range matches, the result is 1.
        int _max = m_dataLD[m_level].sum * 100; //总和
        int _value = Random.Range(0, _max);
        int _length = m_dataLD[m_level].weights.Length; ;

        for (int i = 0; i < _length; i++)
        {
            int _min = 0; //区间最小值
            // The sum is rebuilt from zero for each i and gives the upper end of that index's
            // range.
            for (var j = 0; j <= i; j++)
            {
                _min += ProrityToInt(j);
            }
            if (_min - ProrityToInt(i) <= _value && _value <= _min)
            {
                return i;
            }
        }
        return 1;


    }   

    //权重乘100返回值
    int ProrityToInt(int index)
    {
        return m_dataLD[m_level].weights[index]*100;
    }
    /// <summary>
    /// Template for new MoveSign markers; MoveSign adds its y to the recycled segment's new y.
    /// </summary>
    public GameObject m_moveSign;
    public Image m_curBg; //当前关卡背景

    public Image m_scoreImg; //得分砖块
    public Text m_scoreTxt; //关卡砖块数量
}
