/*
 * Central store of game state. Awake puts the scene's instance in the static _gameManager field,
 * through which bullets, levels and movement read and change per-level counters and flags such as
 * GameStarted and CanFire. Most other settings are static fields, which keep their values across
 * scene loads unless code resets them. Update clamps the obstacle counter at zero every frame,
 * since bullet hits decrement it with no lower limit.
 */
using UnityEngine;
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Has ordinals 0, 1 and 2; BulletScript writes 1 and 2 into the int SuperCollisionType rather
    /// than using this enum.
    /// </summary>
    public enum SuperCollision
    {
        NUll,
        Obstacle,
        STOP
    }
    #region old
    public static GameManager _gameManager;
    public int ObstaclesDestroyed = 0;
    public bool GameStarted = false;
    /// <summary>
    /// LevelScript sets this per tower to the tower's obstacle count, adding TreasureHealth on the
    /// last tower, and treats a value of 0 or less as cleared.
    /// </summary>
    public int CurrentObstaclestoDestroy = 0;
    [HideInInspector]
    public int CurrentTotalDestroy = 0;
    public bool CanFire = false;
    public bool LevelComplere = false;
    public Shader TochangeShader;
    public GameObject RedYelloBox;
    public GameObject jianshePrefab;
    public int CurrentStep;
    public static bool isMouseDown = false;
    public static bool canRotato = false;
    public static GameObject playerCamerar;
    /// <summary>
    /// When true, a Stop hit queries the ad manager instead of showing the fail UI.
    /// </summary>
    public static bool CanRebirth = true;
    public static bool isEnterStop = false;
    public static System.DateTime CurStartTime;
    public static System.DateTime LastEndTime;
    public static System.TimeSpan delaTime;
    [HideInInspector]
    public static int ringsNum;
    #endregion
    #region
    public static int levelNum = 1;

    public static bool isExitGame = true;
    //是否显示界面
    public static bool isGameUI = true;
    //cd是否满了
    public static bool isCdFull = false;
    //是否为超级子弹
    public static bool isSuperBullet = false;

    //是否开始执行数据刷新
    public static bool updateFlag = false;
    //判断刷新是否到头了
    public static bool hasPower = false;

    //检测满级按钮是否可以下拉
    public static bool cdNotfullbtn = false;
    //暂时检测是否是类型选择
    public static bool isChoosed = false;
    //当前局 分数
    public static int score = 0;
    //当前局 钻石数
    public static int diamondNum = 0;
    //特效是否需要打点
    public static int itemClick = 0;
    //打碎物体增加cd的倍数
    public static float coolDownSpeed = 1;
    //value值  与 rewardNums 同步使用
    public static int winStateNum = 1;

    //激励视频获得钻石的数量
    public static int diamondWatchVDNum = 5;
    //通关获得钻石的数量
    public static int winTotaldiamondNum = 5;

    //打乱奖励数
    public static int rewardNumIndex = 0;
    //奖励数量
    public static int[] rewardNums = new int[]{ 5,3,2 };

    //游戏加速是否重置
    public static bool isCoolDownCDFull = false;
    //超级子弹数是否满了
    public static int CDTYPE = 0;
    public static Vector3 collisionBulletPos = new Vector3(0, 0, 0);
    public static Vector3 playerCamerarPos;
    public static Vector3 playerPos = new Vector3(0, 0, 0);

    //打点的时候用到
    public static bool isDestroyXuli = false;
    public static int freeCardUIran = 10;

    //添加看完广告后重置cd栏操作
    public static bool isCdReadey = false;
    //记录皮肤数量
    public static int skinTotalNum = 7;

    //判断当前是塔数
    public static int totalTowersNum = 0;

    //判断超级子弹碰撞的物体是停止位置，还是障碍物
    public static int SuperCollisionType = 1;
    //判断是否允许播放碰到的是障碍物还是停止板
    public static bool  isPlaySuperBulletEff = false;



    #endregion
    void Awake()
    {
        // Awake runs before any Start, so LevelScript.Start can already use _gameManager; a second
        // GameManager would overwrite it.
        _gameManager = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // For example, a counter of 1 hit twice in one frame reads -1 and is reset to 0 here.
        if (CurrentObstaclestoDestroy <= 0)
        {
            CurrentObstaclestoDestroy = 0;
        }
    }
}
