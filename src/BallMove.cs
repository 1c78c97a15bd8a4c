/*
 * Drives a ball that slides across a tile grid. Each of the four direction methods starts the
 * Move1 coroutine, which casts a ray to find the blocking object and paints the tiles it passes
 * through changeColor and JudegeUsed. It then tweens the ball to the cell before the blocker with
 * DOTween and counts one step. When the ball has held still for reachTime, Update starts
 * PrePingPong, a looping squash-and-bounce that later hides the trail; the next move calls
 * CancelBallPingPong, which clears every DOTween tween. State is shared through the static
 * Instance and static fields on GameManager_IXBEDOR and GameUI_IXBEDOR (GameState, itemClick,
 * ballChild, stepCount, isBossLevel). Ad readiness events set isRebirthReady, which StepDetection
 * reads when steps run out to choose between the rebirth screen and AfterWin(1). The button
 * methods pause, resume and show result screens, moving the "CameraParent" object to framing
 * positions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;

public class BallMove : MonoBehaviour
{
    #region 变量
    float hitScale = 0.7f;
    /// <summary>
    /// Scale used on the squashed axis in PrePingPong's looping tweens, so that squash goes down to
    /// 0.7 while the other axes swell to ballOriScale + 0.2 = 1.1.
    /// </summary>
    float hitScaleZ = .7f;
    /// <summary>
    /// Length of each of the four steps in TouchWall's sequences, so one full wall bounce lasts 4 ×
    /// 0.12 = 0.48 s.
    /// </summary>
    float hitTimeInterval = 0.12f;
    /// <summary>
    /// Only index 0 is read. Its value is the prefix of the four event names registered in
    /// initEvent, and it is the name passed to IsAdReady.
    /// </summary>
    private string[] AdNames = new string[] { "level_fail_mfzs" };
    float executeBallStayTime = 50f;
    /// <summary>
    /// Written by TouchWall with the direction of the last wall hit. It starts as up, which none of
    /// the four move directions produce.
    /// </summary>
    Vector3 lastMovePos = Vector3.up;
    float reachTime = 0.3f;//小球停下多长时间开始运动
    /// <summary>
    /// Also the duration of the upward leg of the bounce and of each half of the looping squash.
    /// </summary>
    float ballScaleUp = 0.3f;//小球膨胀的时间

    /// <summary>
    /// Copied once in Start. Painting in JudegeUsed and btn_Tip reads
    /// GameManager_IXBEDOR.currentcolor directly instead.
    /// </summary>
    public Color currnetcolor;

    /// <summary>
    /// Uniform resting scale that Start, Update (while moving) and CancelBallPingPong restore the
    /// ball to.
    /// </summary>
    float ballOriScale = 0.9f;
    #endregion
    /// <summary>
    /// Pause before each tile in changeColor, so tiles are painted one after another across
    /// coroutine resumptions rather than all within one call.
    /// </summary>
    float colorDelay = 0.0000002f;
    /// <summary>
    /// Scene names for which JudgeCam sets camState to State1. On screens that are not tall, that
    /// state gives pause and win screens a fixed high camera and the wider 80 × 120 floor scale.
    /// </summary>
    private string[] levelState1 = new string[]
    {
        "112","118","122","130","132","136","140","144","147"
    };
 
    /// <summary>
    /// Set in Awake. StepDetection and JudegeUsed call back through it.
    /// </summary>
    public static BallMove Instance;

    /// <summary>
    /// Kinematic and without gravity, so only tweens and MovePosition place the ball.
    /// </summary>
    private Rigidbody rb;

    /// <summary>
    /// Units per second. A move's duration is distacem / ballSpeed, so a 6-unit ray hit takes 6 /
    /// 40 = 0.15 s.
    /// </summary>
    public int ballSpeed = 40;

    /// <summary>
    /// Trail instance created in Start and parented to the ball, so it follows every move and
    /// bounce.
    /// </summary>
    private GameObject ballTail;

    /// <summary>
    /// Stays true from the moment Update starts PrePingPong until CancelBallPingPong. This keeps
    /// Update from stacking a second bounce while the first is still running.
    /// </summary>
    private bool isPlayPingPong;
    private float ballStayTimer;
    private bool isTouchWall;
    /// <summary>
    /// Output of btn_Tip1: the cell one step before the object its ray hit, rounded to whole x and
    /// z with y 0.
    /// </summary>
    public Vector3 hitGameObjPos;
    [HideInInspector]
    public bool ismoving;
    /// <summary>
    /// Distance from the ball to the hit object's own position, not to the stopping cell. Move1
    /// divides it by ballSpeed to get the tween time.
    /// </summary>
    public float distacem;
    /// <summary>
    /// lastMousePos and curMousePos hold the ball's position on the previous and current frame.
    /// stayTimer compares them to detect standing still.
    /// </summary>
    private Vector3 lastMousePos;
    private Vector3 curMousePos;
    /// <summary>
    /// Kept so JudegeUsed can stop the running Move1 once the last tile is painted.
    /// </summary>
    private IEnumerator moveCor;
    /// <summary>
    /// Set only by the ad ready handlers. When steps run out, StepDetection reads it to choose the
    /// rebirth screen over the fail screen.
    /// </summary>
    private bool isRebirthReady;
    /// <summary>
    /// Only ever assigned State1, in JudgeCam. Once a listed scene has matched, it stays State1 for
    /// this component.
    /// </summary>
    private CamState camState;
    /// <summary>
    /// Stopping cell computed by Move1: the hit position minus the move direction, rounded to whole
    /// x and z at y 0.
    /// </summary>
    public Vector3 m;
    [HideInInspector]
    public Tweener tweener;
    /// <summary>
    /// Position of the one tile still unpainted when coveredarea reaches Gobj.Count - 1. The ball
    /// is snapped there when the board completes.
    /// </summary>
    private Vector3 lastPos;
    /// <summary>
    /// Nothing is kept from this call. isRebirthReady changes only in the ready success and fail
    /// handlers below.
    /// </summary>
    void IsAdready(object para)
    {
        ADManager.Instance.IsAdReady(AdNames[0]);
    }
    /// <summary>
    /// Registers the four ad callbacks, with names built from AdNames[0] plus a suffix. removeEvent
    /// must pass the same method groups to detach them.
    /// </summary>
    public void initEvent()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);
    }
    /// <summary>
    /// Called by StepDetection once the ball has run out of steps with the board unfinished, so
    /// later ad results no longer reach this ball.
    /// </summary>
    public void removeEvent()
    {
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);
    }
    /// <summary>
    /// Marks rebirth as available, so an out-of-steps result opens the rebirth screen instead of
    /// AfterWin(1), and logs a custom analytics event through ADManager.
    /// </summary>
    void home_mfzs_check_success(object _data)
    {
        Debug.Log("aaaaaaaaaaaaaaahome_mfzs_check_success");
        this.isRebirthReady = true;
        ADManager.Instance.TJCustomEvent("onVideoShow", "ixbedor_AD_revive");
    }
    /// <summary>
    /// Clears availability, so running out of steps goes straight to the fail path.
    /// </summary>
    void home_mfzs_check_fail(object _data)
    {
        Debug.Log("aaaaaaaaaaaaaaahome_mfzs_check_fail");
        this.isRebirthReady = false;
    }
    /// <summary>
    /// Adds one to the persisted counter "watchAwardNum". GetInt returns 0 when the key is missing,
    /// so the first success stores 1. Two completion events are then logged.
    /// </summary>
    void home_mfzs_watch_success(object _data)
    {
        PlayerPrefs.SetInt("watchAwardNum", PlayerPrefs.GetInt("watchAwardNum", 0) + 1);
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "ixbedor_AD_revive");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_revive");
    }
    /// <summary>
    /// Static, so it touches no ball state. It only logs the finish event.
    /// </summary>
    static void home_mfzs_watch_fail(object _data)
    {
        Debug.Log("watchFun4");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_revive");
    }

    /// <summary>
    /// Instance is assigned here, before any Start runs. The Rigidbody is added at runtime and
    /// configured before anything moves the ball.
    /// </summary>
    void Awake()
    {
        Instance = this;
        this.gameObject.AddComponent<Rigidbody>();
        rb = this.gameObject.GetComponent<Rigidbody>();
        // Kinematic with gravity off, so physics neither pushes nor drops the ball; DOMove and
        // MovePosition set its place directly.
        rb.isKinematic = true;
        rb.useGravity = false;

        
    }
    /// <summary>
    /// Gives the ball a 1 × 1 × 1 trigger volume. Trigger contacts register but do not stop the
    /// tweens.
    /// </summary>
    void AddBoxCollider()
    {
        this.gameObject.AddComponent<BoxCollider>();
        BoxCollider boxCol = this.gameObject.GetComponent<BoxCollider>();
        boxCol.size = Vector3.one;
        boxCol.isTrigger = true;
    }
    /// <summary>
    /// Sets up the scene after every Awake has run, so GameManager_IXBEDOR and the trail prefab can
    /// be found. It then registers ad events and asks for ad readiness.
    /// </summary>
    void Start()
    {
        AddBoxCollider();
        //CameraParent
        GameObject camera = GameObject.Find("CameraParent");
        // Keeps the camera rig's x and places it at height 1.5 and z -0.2.
        camera.transform.position = new UnityEngine.Vector3(camera.transform.position.x, 1.5f, -.2f);
        currnetcolor = FindObjectOfType<GameManager_IXBEDOR>().currentcolor;
        ballTail = Instantiate(FindObjectOfType<GameManager_IXBEDOR>().ballTrail);
        ballTail.transform.SetParent(transform);
        ballTail.transform.localPosition = Vector3.zero;


        // Seeds the position history so stayTimer's first comparison works from the start
        // position.
        lastMousePos = this.gameObject.transform.position;
        // In test-load mode, the ball and its trail are also handed to TestLoadScene.
        if (ControlManager_IXBEDOR.isTestLoad)
        {
            new TestLoadScene(this.gameObject);
            new TestLoadScene(ballTail);
        }
        this.gameObject.transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        // Unity names instantiated copies with a "(Clone)" suffix, so this lookup finds the trail
        // spawned above by name and scales it to match the ball.
        if (GameObject.Find(FindObjectOfType<GameManager_IXBEDOR>().ballTrailName + "(Clone)") != null)
        {
            GameObject.Find(FindObjectOfType<GameManager_IXBEDOR>().ballTrailName + "(Clone)").transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        }
        // Listeners are registered before the readiness query, so a ready result raised during or
        // after IsAdready is caught.
        initEvent();
        IsAdready(null);
    }
    /// <summary>
    /// Ignored while a move is running or when GameState is not LOADMAP. The pitch is 270 when
    /// itemClick ≥ intCrystalBallTotal and 0 otherwise. A yaw of 270 faces the ball toward negative
    /// x.
    /// </summary>
    public void LeftMove()
    {
        if (!this.ismoving)
        {
            if (GameManager_IXBEDOR.GameState == ResultState_IXBEDOR.LOADMAP)
            {

                if (GameManager_IXBEDOR.itemClick > GameManager_IXBEDOR.intCrystalBallTotal - 1)
                {
                    transform.localEulerAngles = new Vector3(270, 270, 0);
                }
                else
                {
                    transform.localEulerAngles = new Vector3(0, 270, 0);
                }
                // Any running bounce is removed before the slide, so the ball starts from rest
                // height and scale. This also clears every other DOTween tween.
                CancelBallPingPong();

                // The coroutine is stored before it starts so JudegeUsed can stop this exact move.
                moveCor = Move1(Vector3.left);  //向左移动
                StartCoroutine(moveCor);
            }
        }
    }
    /// <summary>
    /// Same gate and pitch rule as LeftMove. A yaw of 90 faces positive x.
    /// </summary>
    public void RightMove()
    {
        if (!this.ismoving)
        {
            if (GameManager_IXBEDOR.GameState == ResultState_IXBEDOR.LOADMAP)
            {

                if (GameManager_IXBEDOR.itemClick > GameManager_IXBEDOR.intCrystalBallTotal - 1)
                {
                    transform.localEulerAngles = new Vector3(270, 90, 0);
                }
                else
                {
                    transform.localEulerAngles = new Vector3(0, 90, 0);
                }
                CancelBallPingPong();

                moveCor = Move1(Vector3.right);  //向右移动
                StartCoroutine(moveCor);
            }
        }
    }
    /// <summary>
    /// When LevelIXBEDOR is 0 or not yet stored, the guide UI is closed first, even if the move
    /// itself is then refused. Yaw 0 faces positive z.
    /// </summary>
    public void UpMove()
    {
        if (PlayerPrefs.GetInt("LevelIXBEDOR") == 0)
        {
            GuideUI_IXBEDOR.Instance().Close();
        }
        if (!this.ismoving)
        {
            if (GameManager_IXBEDOR.GameState == ResultState_IXBEDOR.LOADMAP)
            {

                if (GameManager_IXBEDOR.itemClick > GameManager_IXBEDOR.intCrystalBallTotal - 1)
                {
                    transform.localEulerAngles = new Vector3(270, 0, 0);
                }
                else
                {
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                }
                CancelBallPingPong();

                moveCor = Move1(Vector3.forward);  //向上移动
                StartCoroutine(moveCor);
            }
        }
    }
    /// <summary>
    /// Same gate and pitch rule. A yaw of 180 faces negative z.
    /// </summary>
    public void DownMove()
    {
        if (!this.ismoving)
        {
            if (GameManager_IXBEDOR.GameState == ResultState_IXBEDOR.LOADMAP)
            {

                if (GameManager_IXBEDOR.itemClick > GameManager_IXBEDOR.intCrystalBallTotal - 1)
                {
                    transform.localEulerAngles = new Vector3(270, 180, 0);
                }
                else
                {
                    transform.localEulerAngles = new Vector3(0, 180, 0);
                }
                CancelBallPingPong();

                moveCor = Move1(Vector3.back);  //向下移动
                StartCoroutine(moveCor);
            }
        }
    }

    /// <summary>
    /// 取消小球的乒乓跳动，使小球恢复原状，打开拖尾效果
    /// </summary>
    void CancelBallPingPong()
    {
        OpenOrCloseTrail(true);
        // Kills every DOTween tween in the game, not only this ball's. Passing true also resets
        // DOTween's global settings, which is why autokill is set again right after.
        DOTween.Clear(true);    //跳动取消
        DOTween.defaultAutoKill = true;

        GameObject ball = this.gameObject;
        // Puts the ball back at y 0.25 from wherever the bounce left it. Once Move1 sets ismoving,
        // Update pins it to y 0.
        ball.transform.position = new Vector3(ball.transform.position.x, 0.25f, ball.transform.position.z);
        ball.transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        isPlayPingPong = false;
    }
    float stayTime;
    bool isCanPingPong;
    /// <summary>
    /// Runs every frame. While the position exactly equals last frame's, it adds deltaTime; at 60
    /// fps the 0.3 s reachTime is reached after about 18 still frames. Any change, even a bounce
    /// moving y, resets both the timer and the flag.
    /// </summary>
    void stayTimer()
    {
        lastMousePos = curMousePos;
        curMousePos = this.gameObject.transform.position;
        if (curMousePos == lastMousePos)
        {
            stayTime += Time.deltaTime;
            if (stayTime >= reachTime)
            {
                isCanPingPong = true;
            }
        }
        else
        {
            stayTime = 0;
            isCanPingPong = false;
        }
    }
    CapsuleCollider capsuleCollider;
    int num;//经过的小块的个数
    /// <summary>
    /// Marks as hited each tile within 0.95 units of the ball that is not hited yet, counting it in
    /// num. With 10 tiles, the ninth mark reaches Gobj.Count - 1 and calls GetLastNotCol.
    /// </summary>
    void checkPathCube()
    {
        for (int i = 0; i < FindObjectOfType<GameManager_IXBEDOR>().Gobj.Count; i++)
        {
            if (Vector3.Distance(this.transform.position, FindObjectOfType<GameManager_IXBEDOR>().Gobj[i].transform.position) < 0.95f && FindObjectOfType<GameManager_IXBEDOR>().Gobj[i].gameObject.GetComponent<Script>().hited == false)
            {
                FindObjectOfType<GameManager_IXBEDOR>().Gobj[i].gameObject.GetComponent<Script>().hited = true;
                num++;
                if (num >= FindObjectOfType<GameManager_IXBEDOR>().Gobj.Count - 1)
                {

                    GetLastNotCol();
                }
            }
        }
    }
    /// <summary>
    /// Gives each path object whose parent's Script is not hited a 1 × 2 × 1 trigger collider. The
    /// loop runs to Gobj.Count while indexing pathGameObjects, so it expects that array to be at
    /// least as long.
    /// </summary>
    void GetLastNotCol()
    {
        for (int j = 0; j < FindObjectOfType<GameManager_IXBEDOR>().Gobj.Count; j++)
        {
            if (FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[j].transform.parent.GetComponent<Script>().hited == false)
            {
                FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[j].AddComponent<BoxCollider>();
                BoxCollider boxCollider = FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[j].GetComponent<BoxCollider>();
                boxCollider.size = new Vector3(1, 2, 1);
                boxCollider.isTrigger = true;
            }
        }
    }
    #region 小球一阶段处理
    /// <summary>
    /// Order matters here. Height and scale are pinned before stayTimer samples the position, and
    /// the bounce check runs after the timer has updated isCanPingPong.
    /// </summary>
    void Update()
    {


        if (this.ismoving)
        {
            this.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z);
            this.transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        }
        #region 小球停止小球执行乒乓球运动
        //小球停止小球执行乒乓球运动
        stayTimer();
        // Starts the bounce once per standstill. isPlayPingPong stays true until the next move
        // cancels it, even though the bounce itself makes stayTimer clear isCanPingPong.
        if (isPlayPingPong == false && isCanPingPong == true)
        {
            isPlayPingPong = true;
            StartCoroutine(PrePingPong());
        }

        #endregion
        #region 小球旋转
        // For itemClick 5, 6, 7, 8, 10, 11 or 14, child 0 turns one degree per frame on x and y,
        // about 60° a second at 60 fps. It keeps the ball's own z angle.
        if (GameManager_IXBEDOR.itemClick == 8 || GameManager_IXBEDOR.itemClick == 5 || GameManager_IXBEDOR.itemClick == 6
            || GameManager_IXBEDOR.itemClick == 7 || GameManager_IXBEDOR.itemClick == 10 || GameManager_IXBEDOR.itemClick == 11
            || GameManager_IXBEDOR.itemClick == 14)
        {
            localAngX++;
            localAngY++;
            transform.GetChild(0).transform.localEulerAngles = new Vector3(localAngX, localAngY, transform.localEulerAngles.z);
        }
        #endregion
    }

    void judegeScriptState()
    {
        int iii = FindObjectOfType<GameManager_IXBEDOR>().Gobj.Count;
    }
    #endregion
    #region 方向键控制小球的移动和路径表以及小球的状态检查
    /// <summary>
    /// Camera rig position saved by GamePause. GameContinue and ShowGameUI move the rig back to it.
    /// </summary>
    Vector3 camCurPos;
    /// <summary>
    /// Frame-counted angles for the child spin in Update.
    /// </summary>
    float localAngX;
    float localAngY;
    float localAngZ;

    /// <summary>
    /// Moves through Rigidbody.MovePosition along a straight lerp. With seconds 0.5, at 0.25 s
    /// elapsed the fraction is 0.5, halfway. The last call lands exactly on end; with seconds ≤ 0
    /// the loop is skipped and it goes there at once. The object needs a Rigidbody.
    /// </summary>
    public IEnumerator MoveOverSeconds(GameObject objectToMove, Vector3 end, float seconds)
    {
        float elapsedTime = 0;
        Vector3 startingPos = objectToMove.transform.position;
        while (elapsedTime < seconds)
        {
            objectToMove.transform.GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(startingPos, end, (elapsedTime / seconds)));
            elapsedTime += Time.deltaTime;

            // One lerp step per rendered frame.
            yield return new WaitForEndOfFrame();
        }
        objectToMove.transform.GetComponent<Rigidbody>().MovePosition(end);
    }

    #region 小球碰撞方盒的效果
    /// <summary>
    /// 小球碰到四面的白墙
    /// </summary>
    /// <param name="dir"></param>
    public void TouchWall(Vector3 dir)
    {
        isTouchWall = true;
        lastMovePos = dir;
        Sequence mySet = DOTween.Sequence();
        Sequence mySet1 = DOTween.Sequence();
        Sequence mySet2 = DOTween.Sequence();
        // Captured before any tween starts, so every recoil offset is measured from the cell Move1
        // placed the ball in.
        Vector3 curPos = this.gameObject.transform.position;
        if (dir == Vector3.left)
        {
            if (GameManager_IXBEDOR.itemClick == 8 || GameManager_IXBEDOR.itemClick == 5 || GameManager_IXBEDOR.itemClick == 6
            || GameManager_IXBEDOR.itemClick == 7 || GameManager_IXBEDOR.itemClick == 10 || GameManager_IXBEDOR.itemClick == 11
            || GameManager_IXBEDOR.itemClick == 14)
            {
                // ballChild chooses which child is squashed: 1 for the listed itemClick values and
                // 0 otherwise. It is stored on GameManager_IXBEDOR, where other code can see it.
                GameManager_IXBEDOR.ballChild = 1;
            }
            else
            {
                GameManager_IXBEDOR.ballChild = 0;
            }
            // The whole ball flattens z to 0.5, recovers, flattens to 0.8, then recovers, in 0.48
            // s.
            mySet.Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.5f), hitTimeInterval))
            .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
            .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, .8f), hitTimeInterval))
            .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));

            // ballChild picks the child: 1 for the listed itemClick values, 0 otherwise. It is
            // squashed along x for horizontal hits.
            mySet1.Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(0.5f, ballOriScale, ballOriScale), hitTimeInterval))
            .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
            .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(.8f, ballOriScale, ballOriScale), hitTimeInterval))
            .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));

            // Recoil for a left hit from x 4: 3.68, back to 4, 3.92, back to 4.
            mySet2.Append(this.gameObject.transform.DOLocalMoveX(curPos.x - 0.32000002f, hitTimeInterval))
              .Append(this.gameObject.transform.DOLocalMoveX(curPos.x, hitTimeInterval))
             .Append(this.gameObject.transform.DOLocalMoveX(curPos.x - 0.080000006f, hitTimeInterval))
             .Append(this.gameObject.transform.DOLocalMoveX(curPos.x, hitTimeInterval));
        }
        else if (dir == Vector3.right)
        {
            if (GameManager_IXBEDOR.itemClick == 8 || GameManager_IXBEDOR.itemClick == 5 || GameManager_IXBEDOR.itemClick == 6
             || GameManager_IXBEDOR.itemClick == 7 || GameManager_IXBEDOR.itemClick == 10 || GameManager_IXBEDOR.itemClick == 11
             || GameManager_IXBEDOR.itemClick == 14)
            {
                GameManager_IXBEDOR.ballChild = 1;
            }
            else
            {
                GameManager_IXBEDOR.ballChild = 0;
            }
            mySet.Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.5f), hitTimeInterval))
             .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
             .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, .8f), hitTimeInterval))
             .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));

            mySet1.Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(0.5f, ballOriScale, ballOriScale), hitTimeInterval))
         .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
         .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(.8f, ballOriScale, ballOriScale), hitTimeInterval))
         .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(1, 1, 1), hitTimeInterval));

            // Recoil for a right hit from x 4: 4.4, back to 4, 4.08, back to 4.
            mySet2.Append(this.gameObject.transform.DOLocalMoveX(curPos.x + 0.4f, hitTimeInterval))
        .Append(this.gameObject.transform.DOLocalMoveX(curPos.x, hitTimeInterval))
       .Append(this.gameObject.transform.DOLocalMoveX(curPos.x + 0.080000006f, hitTimeInterval))
       .Append(this.gameObject.transform.DOLocalMoveX(curPos.x, hitTimeInterval));
        }

        else if (dir == Vector3.forward)
        {
            if (GameManager_IXBEDOR.itemClick == 8 || GameManager_IXBEDOR.itemClick == 5 || GameManager_IXBEDOR.itemClick == 6
            || GameManager_IXBEDOR.itemClick == 7 || GameManager_IXBEDOR.itemClick == 10 || GameManager_IXBEDOR.itemClick == 11
            || GameManager_IXBEDOR.itemClick == 14)
            {
                GameManager_IXBEDOR.ballChild = 1;
            }
            else
            {
                GameManager_IXBEDOR.ballChild = 0;
            }
            mySet.Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.5f), hitTimeInterval))
             .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
             .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, .8f), hitTimeInterval))
             .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));

            // For hits along z, the child squashes along y instead of x.
            mySet1.Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, 0.5f, ballOriScale), hitTimeInterval))
         .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
         .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, .8f, ballOriScale), hitTimeInterval))
         .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));

            // Recoil for a forward hit from z 2: 2.4, 2, 2.08, 2.
            mySet2.Append(this.gameObject.transform.DOLocalMoveZ(curPos.z + 0.4f, hitTimeInterval))
       .Append(this.gameObject.transform.DOLocalMoveZ(curPos.z, hitTimeInterval))
      .Append(this.gameObject.transform.DOLocalMoveZ(curPos.z + 0.080000006f, hitTimeInterval))
      .Append(this.gameObject.transform.DOLocalMoveZ(curPos.z, hitTimeInterval));
        }
        else if (dir == Vector3.back)
        {
            if (GameManager_IXBEDOR.itemClick == 8 || GameManager_IXBEDOR.itemClick == 5 || GameManager_IXBEDOR.itemClick == 6
             || GameManager_IXBEDOR.itemClick == 7 || GameManager_IXBEDOR.itemClick == 10 || GameManager_IXBEDOR.itemClick == 11
             || GameManager_IXBEDOR.itemClick == 14)
            {
                GameManager_IXBEDOR.ballChild = 1;
            }
            else
            {
                GameManager_IXBEDOR.ballChild = 0;
            }
            mySet.Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.5f), hitTimeInterval))
             .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
             .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, .8f), hitTimeInterval))
             .Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));

            mySet1.Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, 0.5f, ballOriScale), hitTimeInterval))
         .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
         .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, .8f, ballOriScale), hitTimeInterval))
         .Append(this.gameObject.transform.GetChild(GameManager_IXBEDOR.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));

            // Recoil for a back hit from z 2: 1.68, 2, 1.92, 2.
            mySet2.Append(this.gameObject.transform.DOLocalMoveZ(curPos.z - 0.32000002f, hitTimeInterval))

              .Append(this.gameObject.transform.DOLocalMoveZ(curPos.z, hitTimeInterval))
             .Append(this.gameObject.transform.DOLocalMoveZ(curPos.z - 0.080000006f, hitTimeInterval))
             .Append(this.gameObject.transform.DOLocalMoveZ(curPos.z, hitTimeInterval));
        }
    }

    #endregion
    #endregion
    #region 小球二阶段处理

    /// <summary>
    /// 小球在指定的地方停顿后执行一段时间后，小球执行乒乓球运动+拖尾开关
    /// </summary>
    /// <returns></returns>
    public IEnumerator PrePingPong()
    {

        //小球停下后必须等小球真正停止后，再过一定的时间（reachTime）后执行乒乓球运动
        yield return new WaitForSeconds(0.1f);
        if (this.ismoving)
        {
            yield break;
        }

        Debug.Log("PrePingPongPrePingPongPrePingPongPrePingPongPrePingPongPrePingPongPrePingPong");
        Sequence mySet = DOTween.Sequence();
        Sequence mySet1 = DOTween.Sequence();
        // With itemClick ≥ intCrystalBallTotal, only the listed itemClick values get squash loops.
        // Any other value in that range bounces without squashing.
        if (GameManager_IXBEDOR.itemClick > GameManager_IXBEDOR.intCrystalBallTotal - 1)
        {

            if (GameManager_IXBEDOR.itemClick == 8 || GameManager_IXBEDOR.itemClick == 5 || GameManager_IXBEDOR.itemClick == 6
            || GameManager_IXBEDOR.itemClick == 7 || GameManager_IXBEDOR.itemClick == 10 || GameManager_IXBEDOR.itemClick == 11
            || GameManager_IXBEDOR.itemClick == 14)
            {
                // Each loop alternates 0.3 s toward (1.1, 1.1, 0.7) and 0.3 s toward (0.8, 0.8,
                // 1.1), squashing the ball and child 1 along z.
                mySet.Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, hitScaleZ), ballScaleUp))
              .Append(this.gameObject.transform.DOScale(new Vector3(.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);
                mySet1.Append(this.gameObject.transform.GetChild(1).transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, hitScaleZ), ballScaleUp))
              .Append(this.gameObject.transform.GetChild(1).transform.DOScale(new Vector3(.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);

            }

        }
        else
        {
            // Below intCrystalBallTotal, the ball squashes along y (1.1, 0.7, 1.1) while child 0
            // squashes along z.
            mySet.Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale + 0.2f, hitScaleZ, ballOriScale + 0.2f), ballScaleUp))
              .Append(this.gameObject.transform.DOScale(new Vector3(.8f, ballOriScale + 0.2f, .8f), ballScaleUp)).SetLoops(-1);
            mySet1.Append(this.gameObject.transform.GetChild(0).transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, hitScaleZ), ballScaleUp))
             .Append(this.gameObject.transform.GetChild(0).transform.DOScale(new Vector3(.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);
        }




        // Rises to world y 0.9 in 0.3 s, then drops to -0.25 in 0.3 s, so one bounce lasts 0.6 s.
        DOTween.Sequence()
            .Append(this.gameObject.transform.DOMoveY(0.9f, ballScaleUp))
            .Append(this.gameObject.transform.DOMoveY(-0.25f, 0.3f))
            .SetLoops(-1).SetEase(Ease.Linear);
        // Unity refuses to start a coroutine on an inactive object, so the trail hide is only
        // scheduled while the ball is active.
        if (this.gameObject.activeSelf == true)
        {
            StartCoroutine(EOpenOrCloseTrail(false));
        }
    }
    #endregion
 
    #region 小球运动时是否打开或者关闭拖尾效果
    /// <summary>
    /// After the delay, sets the active state of the trail children "tuowei", "tuowei (1)" and
    /// "di". Each child is touched only if it exists.
    /// </summary>
    public IEnumerator EOpenOrCloseTrail(bool isOpen)
    {
        // WaitForSeconds runs on scaled time, so while GamePause holds timeScale at 0 this delay
        // does not elapse.
        yield return new WaitForSeconds(1);
        Transform ballTrail = GameObject.Find(FindObjectOfType<GameManager_IXBEDOR>().ballTrailName + "(Clone)").transform;
        if (ballTrail != null)
        {
            if (ballTrail.Find("tuowei") != null)
            {
                ballTrail.Find("tuowei").gameObject.SetActive(isOpen);
            }
            if (ballTrail.Find("tuowei (1)") != null)
            {
                ballTrail.Find("tuowei (1)").gameObject.SetActive(isOpen);
            }
            if (ballTrail.Find("di") != null)
            {
                ballTrail.Find("di").gameObject.SetActive(isOpen);
            }

        }
    }
    /// <summary>
    /// 打开或关闭拖尾
    /// </summary>
    /// <param name="isOpen"></param>
    public void OpenOrCloseTrail(bool isOpen)
    {

        if (GameObject.Find(FindObjectOfType<GameManager_IXBEDOR>().ballTrailName + "(Clone)") != null)
        {
            Transform ballTrail = GameObject.Find(FindObjectOfType<GameManager_IXBEDOR>().ballTrailName + "(Clone)").transform;
            if (ballTrail != null)
            {
                if (ballTrail.Find("tuowei") != null)
                {
                    ballTrail.Find("tuowei").gameObject.SetActive(isOpen);
                }
                if (ballTrail.Find("tuowei (1)") != null)
                {
                    ballTrail.Find("tuowei (1)").gameObject.SetActive(isOpen);
                }
                if (ballTrail.Find("di") != null)
                {
                    ballTrail.Find("di").gameObject.SetActive(isOpen);
                }
            }
        }

    }
    //球跳动开关
    public void PingPongBall()
    {
        Sequence mySet = DOTween.Sequence();
        Sequence mySet1 = DOTween.Sequence();
        Debug.Log("GameManager_IXBEDOR.itemClick 11111111111111" + GameManager_IXBEDOR.itemClick);
        if (GameManager_IXBEDOR.itemClick > GameManager_IXBEDOR.intCrystalBallTotal - 1)
        {
            if (GameManager_IXBEDOR.itemClick == 8 || GameManager_IXBEDOR.itemClick == 5 || GameManager_IXBEDOR.itemClick == 6
          || GameManager_IXBEDOR.itemClick == 7 || GameManager_IXBEDOR.itemClick == 10 || GameManager_IXBEDOR.itemClick == 11
          || GameManager_IXBEDOR.itemClick == 14)
            {
                mySet.Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp))
              .Append(this.gameObject.transform.DOScale(new Vector3(.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);
                mySet1.Append(this.gameObject.transform.GetChild(1).transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp))
              .Append(this.gameObject.transform.GetChild(1).transform.DOScale(new Vector3(.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);

            }
        }
        else
        {
            mySet.Append(this.gameObject.transform.DOScale(new Vector3(ballOriScale + 0.2f, 0.5f, ballOriScale + 0.2f), ballScaleUp))
              .Append(this.gameObject.transform.DOScale(new Vector3(.8f, ballOriScale + 0.2f, .8f), ballScaleUp)).SetLoops(-1);
            mySet1.Append(this.gameObject.transform.GetChild(0).transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp))
             .Append(this.gameObject.transform.GetChild(0).transform.DOScale(new Vector3(.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);
        }



        //小球跳动开始
        DOTween.Sequence()
            .Append(this.gameObject.transform.DOMoveY(0.9f, ballScaleUp))
            .Append(this.gameObject.transform.DOMoveY(-0.25f, 0.3f))
            .SetLoops(-1).SetEase(Ease.Linear);
        //小球跳动结束


        if (this.gameObject.activeSelf == true)
        {
            StartCoroutine(EOpenOrCloseTrail(false));
        }

    }
    #endregion
 
    #region 按钮功能
    /// <summary>
    /// Restores time, shows the game UI, reinitialises the step data with true, and unlocks input.
    /// </summary>
    public void GameContinueAndAddFiveStep()
    {
        Time.timeScale = 1;
        UIManager_IXBEDOR uiManagerTemp = FindObjectOfType<UIManager_IXBEDOR>();
        uiManagerTemp.showGameUI();
        uiManagerTemp.GetGameUI().InitStepDataAndShow(true);
        ismoving = false;
    }

    /// <summary>
    /// Closes the named ad, restores time and the saved camera position, refreshes the step data,
    /// then has the game UI reload the scene.
    /// </summary>
    public void ShowGameUI()
    {
        ADManager.Instance.CloseAd("yuans");
        Time.timeScale = 1;
        GameObject ball = GameObject.Find("CameraParent");
        ball.transform.position = camCurPos;
        UIManager_IXBEDOR uiManagerTemp = FindObjectOfType<UIManager_IXBEDOR>();
        uiManagerTemp.GetGameUI().InitStepDataAndShow();
        uiManagerTemp.GetGameUI().ReLoadScene();
        ismoving = false;
    }
    /// <summary>
    /// Restores time and replaces every open UI with the rebirth screen. ismoving is left as it
    /// was.
    /// </summary>
    public void ShowRebirthUI()
    {
        Time.timeScale = 1;
        UIManager_IXBEDOR uiManagerTemp = FindObjectOfType<UIManager_IXBEDOR>();
        uiManagerTemp.disposeAll();
        uiManagerTemp.showRebirthUI();
    }
    /// <summary>
    /// Restores time and replaces every open UI with the main screen, then unlocks input.
    /// </summary>
    public void ReturnMain()
    {
        Time.timeScale = 1;
        UIManager_IXBEDOR uiManagerTemp = FindObjectOfType<UIManager_IXBEDOR>();
        uiManagerTemp.disposeAll();
        uiManagerTemp.showMainUI();
        ismoving = false;
    }
    /// <summary>
    /// Undoes GamePause. It restores time, sets the floor scale back to 50 × 100, returns the
    /// camera to camCurPos, hides the game UI with showGameUI(false) and unlocks input.
    /// </summary>
    public void GameContinue()
    {
        Time.timeScale = 1;
        GameObject camera = GameObject.Find("GameObject");
        // Child 0 of the object named "GameObject" is scaled to 50 × 100 on x and z as the
        // default. Only the State1 framing widens it.
        camera.transform.GetChild(0).transform.localScale = new Vector3(50, camera.transform.GetChild(0).transform.localScale.y, 100);
        GameObject ball = GameObject.Find("CameraParent");
        ball.transform.position = camCurPos;
        FindObjectOfType<UIManager_IXBEDOR>().showGameUI(false);
        ismoving = false;
    }
    /// <summary>
    /// Freezes scaled time, which also halts DOTween's default tweens and WaitForSeconds. It saves
    /// the camera rig position and frames the whole board, opens the pause UI and sets ismoving to
    /// block moves.
    /// </summary>
    public void GamePause()
    {
        if (PlayerPrefs.GetInt("LevelIXBEDOR") == 0)
        {
            GuideUI_IXBEDOR.Instance().Close();
        }
        Time.timeScale = 0;
        GameObject camera = GameObject.Find("GameObject");
        camera.transform.GetChild(0).transform.localScale = new Vector3(50, camera.transform.GetChild(0).transform.localScale.y, 100);
        GameObject ball = GameObject.Find("CameraParent");
        camCurPos = ball.transform.position;
        JudgeCam();
        // Integer division. A 2340 × 1080 screen gives 2 and takes the tall branch; 1920 × 1080
        // gives 1 and takes the other.
        if (Screen.height / Screen.width >= 2)
        {
            if (SceneManager.GetActiveScene().name == "82")
            {
                ball.transform.position = new Vector3(ball.transform.position.x, 20, -18.5f);
            }
            else if (SceneManager.GetActiveScene().name == "83")
            {
                ball.transform.position = new Vector3(ball.transform.position.x, 20, -16.8f);
            }
            else
            {
                // With maxZPos -13, the rig goes to y 36.1 and z -27.5, further back than the
                // non-tall framing.
                ball.transform.position = new Vector3(ball.transform.position.x, (-GameManager_IXBEDOR.maxZPos * 36 / 13 + 0.1f), GameManager_IXBEDOR.maxZPos * 27.5f / 13);
            }
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "82")
            {
                ball.transform.position = new Vector3(ball.transform.position.x, 20, -15);
            }
            else if (SceneManager.GetActiveScene().name == "83")
            {
                ball.transform.position = new Vector3(ball.transform.position.x, 20, -12.7f);
            }
            else if (camState == CamState.State1)
            {
                // State1 scenes use a fixed height of 55 and z -25 and widen the floor to 80 ×
                // 120.
                ball.transform.position = new Vector3(ball.transform.position.x, 55, -25);

                camera.transform.GetChild(0).transform.localScale = new Vector3(80, camera.transform.GetChild(0).transform.localScale.y, 120);
            }
            else
            {
                // With maxZPos -13, the rig goes to y 26.1 and z -16.5.
                ball.transform.position = new Vector3(ball.transform.position.x, (-GameManager_IXBEDOR.maxZPos * 2 + 0.1f), GameManager_IXBEDOR.maxZPos * 16.5f / 13);
            }
        }
        UIManager_IXBEDOR uiManagerTemp = FindObjectOfType<UIManager_IXBEDOR>();
        uiManagerTemp.disposeAll();
        uiManagerTemp.showPauseUI();
        ismoving = true;
    }
    /// <summary>
    /// Compares the active scene name with every entry in levelState1 and sets State1 on a match.
    /// </summary>
    void JudgeCam()
    {
        string level = SceneManager.GetActiveScene().name;
        for (int i = 0; i < levelState1.Length; i++)
        {
            if (level == levelState1[i])
            {
                camState = CamState.State1;
            }
        }

    }

    /// <summary>
    /// Uses the same camera framing as GamePause but keeps time running and does not save
    /// camCurPos. It shows the result screen for _selectIndex, blocks input and ends play.
    /// StepDetection calls it with 1 for a failed level.
    /// </summary>
    public void AfterWin(int _selectIndex)
    {

        GameObject camera = GameObject.Find("GameObject");
        camera.transform.GetChild(0).transform.localScale = new Vector3(50, camera.transform.GetChild(0).transform.localScale.y, 100);
        JudgeCam();
        GameObject ball = GameObject.Find("CameraParent");
        if (Screen.height / Screen.width >= 2)
        {
            if (SceneManager.GetActiveScene().name == "82")
            {
                ball.transform.position = new Vector3(ball.transform.position.x, 20, -18.5f);
            }
            else if (SceneManager.GetActiveScene().name == "83")
            {
                ball.transform.position = new Vector3(ball.transform.position.x, 20, -16.8f);
            }
            else
            {
                ball.transform.position = new Vector3(ball.transform.position.x, (-GameManager_IXBEDOR.maxZPos * 36 / 13 + 0.1f), GameManager_IXBEDOR.maxZPos * 27.5f / 13);
            }
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "82")
            {
                ball.transform.position = new Vector3(ball.transform.position.x, 20, -15);
            }
            else if (SceneManager.GetActiveScene().name == "83")
            {
                ball.transform.position = new Vector3(ball.transform.position.x, 20, -12.7f);
            }
            else if (camState == CamState.State1)
            {

                ball.transform.position = new Vector3(ball.transform.position.x, 55, -25);

                camera.transform.GetChild(0).transform.localScale = new Vector3(80, camera.transform.GetChild(0).transform.localScale.y, 120);
            }
            else
            {

                ball.transform.position = new Vector3(ball.transform.position.x, (-GameManager_IXBEDOR.maxZPos * 2 + 0.1f), GameManager_IXBEDOR.maxZPos * 16.5f / 13);
            }
        }
        UIManager_IXBEDOR uiManagerTemp = FindObjectOfType<UIManager_IXBEDOR>();
        uiManagerTemp.disposeAll();
        uiManagerTemp.showWinUI(_selectIndex);
        ismoving = true;
        GameManager_IXBEDOR.isPlaying = false;
    }
    /// <summary>
    /// Paints child 0 of every tile with the current colour and adds one to coveredarea per tile,
    /// so 20 tiles add 20. Used flags are left unchanged.
    /// </summary>
    public void btn_Tip()
    {

        for (int i = 0; i < FindObjectOfType<GameManager_IXBEDOR>().Gobj.Count; i++)
        {
            FindObjectOfType<GameManager_IXBEDOR>().Gobj[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.color =
                FindObjectOfType<GameManager_IXBEDOR>().currentcolor;
            FindObjectOfType<GameManager_IXBEDOR>().coveredarea++;
        }

    }
    /// <summary>
    /// A direction is picked at random. The ray uses world axes, the same as the offset below.
    /// If the hit object is exactly one cell away, every tile is painted
    /// through btn_Tip.
    /// </summary>
    public void btn_Tip1()
    {
        Vector3 dir = Vector3.forward;
        // The integer overload excludes its upper bound, so ii is 0 to 3 and each of the four
        // cases can occur.
        int ii = UnityEngine.Random.Range(0, 4);
        switch (ii)
        {
            case 0:
                dir = Vector3.forward;
                break;
            case 1:
                dir = Vector3.back;
                break;
            case 2:
                dir = Vector3.left;
                break;
            case 3:
                dir = Vector3.right;
                break;
        }
        RaycastHit hit;
        if (Physics.Raycast(transform.position, dir, out hit, Mathf.Infinity))
        {
            hitGameObjPos = hit.transform.position - dir;
            // Exact vector equality, so btn_Tip runs only when the hit object sits exactly one
            // unit along dir from the ball.
            if (hit.transform.position - transform.position - dir == Vector3.zero)
            {
                btn_Tip();
            }

            distacem = Vector3.Distance(hit.transform.position, transform.position);
        }
        // With no ray hit, the previous hitGameObjPos is rounded again.
        hitGameObjPos = new Vector3(Mathf.RoundToInt(hitGameObjPos.x), 0, Mathf.RoundToInt(hitGameObjPos.z));
    }

    /// <summary>
    /// Skipped on boss levels. Otherwise one step is spent per move. At 5 or fewer steps left, a
    /// warning transition plays. At 0, if both coveredarea and coveredCol are below the tile count,
    /// the rebirth or fail path opens and the ad listeners are detached.
    /// </summary>
    void StepDetection()
    {

        if (GameManager_IXBEDOR.isBossLevel == false)
        {
            UIManager_IXBEDOR uiManagerTemp = GameManager_IXBEDOR.Instance.GetUIManager();
            GameUI_IXBEDOR.stepCount--;
            uiManagerTemp.GetGameUI().HandleStepCountText();
            if (GameUI_IXBEDOR.stepCount <= 5)
            {
                GameUI_IXBEDOR.Tran1Play();
            }
            if (GameUI_IXBEDOR.stepCount <= 0)
            {
                GameManager_IXBEDOR gameManager = FindObjectOfType<GameManager_IXBEDOR>();

                // A finished board at zero steps matches neither branch, so nothing opens here.
                // For example, 18 of 20 tiles covered at zero steps goes on to rebirth or fail.
                if (gameManager.coveredarea < gameManager.Gobj.Count && gameManager.coveredCol < gameManager.Gobj.Count)
                {
                    if (isRebirthReady == true)
                    {
                        ShowRebirthUI();
                    }
                    else
                    {
                        GameManager_IXBEDOR.isPlaying = false;
                        Debug.Log("ResultState_IXBEDOR.FAIL11111111111111111111111111111111");
                        // With no rebirth offer, the fail result goes through the same screen path
                        // as a win, using index 1.
                        Instance.AfterWin(1);
                    }
                    removeEvent();
                }
            }
        }


    }
    #endregion
    /// <summary>
    /// Toggles the BoxCollider on every enemy in GameManager_IXBEDOR.enemyList. Each one needs that
    /// component.
    /// </summary>
    public void ShowOrHideEnemyBoxCol(bool isShow)
    {
        for (int i = 0; i < GameManager_IXBEDOR.enemyList.Count; i++)
        {
            GameManager_IXBEDOR.enemyList[i].gameObject.GetComponent<BoxCollider>().enabled = isShow;
        }
    }
    /// <summary>
    /// If the hit lies in line with the object named "Enemy" within 0.1 units, the stopping cell is
    /// placed on the enemy's rounded coordinate on the other axis; otherwise one cell before the
    /// hit. Either way it restarts changeColor and recomputes m and distacem. Move1 sets dirType 1
    /// and 2 for z-axis moves and 3 and 4 for x-axis moves.
    /// </summary>
    void GetEnemyPos(RaycastHit hit, Vector3 dir)
    {
        //左右
        if (dirType == 1 || dirType == 2)
        {
            if (Mathf.Abs(hitObjPos.x - Mathf.RoundToInt(GameObject.Find("Enemy").transform.position.x)) <= 0.1f)
            {
                Debug.Log("555555555555");
                hitObjPos = new Vector3(hit.transform.position.x, hit.transform.position.y, Mathf.RoundToInt(GameObject.Find("Enemy").transform.position.z));
                StartCoroutine(changeColor());
                m = new Vector3(hit.transform.position.x, hit.transform.position.y, Mathf.RoundToInt(GameObject.Find("Enemy").transform.position.z));
                distacem = Vector3.Distance(new Vector3(hit.transform.position.x, hit.transform.position.y,

                    Mathf.RoundToInt(GameObject.Find("Enemy").transform.position.z)), this.transform.position);
            }
            else
            {
                StartCoroutine(changeColor());
                m = hit.transform.position - dir;
                distacem = Vector3.Distance(hit.transform.position, transform.position);
            }
        }
        if (dirType == 3 || dirType == 4)
        {
            //上下
            if (Mathf.Abs(hitObjPos.z - Mathf.RoundToInt(GameObject.Find("Enemy").transform.position.z)) <= 0.1f)
            {
                hitObjPos = new Vector3(Mathf.RoundToInt(GameObject.Find("Enemy").transform.position.x), hit.transform.position.y, hit.transform.position.z);
                StartCoroutine(changeColor());
                m = hitObjPos;
                distacem = Vector3.Distance(m, this.transform.position);
            }
            else
            {
                StartCoroutine(changeColor());
                m = hit.transform.position - dir;
                distacem = Vector3.Distance(hit.transform.position, transform.position);
            }
        }
    }
    /// <summary>
    /// Move1 maps forward to 1, back to 2, left to 3 and right to 4. Any other vector leaves the
    /// previous value.
    /// </summary>
    int dirType;
    /// <summary>
    /// Position of the object Move1's ray hit. changeColor uses it as the exclusive far end of the
    /// painted segment.
    /// </summary>
    Vector3 hitObjPos;
    /// <summary>
    /// Locks input, casts a ray along dir to find the blocker, and starts painting. It then tweens
    /// to the cell before the blocker, triggers the wall bounce on arrival, waits the tween time,
    /// snaps into place and counts a step.
    /// </summary>
    IEnumerator Move1(Vector3 dir)
    {
        if (dir.x == 0 && dir.z == 1)
        {
            dirType = 1;
        }
        else if (dir.x == 0 && dir.z == -1)
        {
            dirType = 2;
        }
        else if (dir.x == 1 && dir.z == 0)
        {
            dirType = 4;
        }
        else if (dir.x == -1 && dir.z == 0)
        {
            dirType = 3;
        }
        ismoving = true;
        // Enemy colliders are switched off only for the raycast, so the ray passes through enemies
        // and stops at the next wall or block.
        ShowOrHideEnemyBoxCol(false);
        RaycastHit hit;
        // If nothing is hit, m and distacem keep their values from the previous move.
        if (Physics.Raycast(this.transform.position, dir, out hit, Mathf.Infinity))
        {
            hitObjPos = hit.transform.position;
            Debug.Log("hitNameeeeeee" + hit.transform.name);
            // Painting starts before the tween. changeColor selects tiles from the ball's start
            // position before its first wait, then paints while the ball slides.
            StartCoroutine(changeColor());
            // Ball at (2,0,0) moving right hits a block at (7,0,0): m = (6,0,0) and distacem = 5.
            // The slide lasts 5 / 40 = 0.125 s while covering 4 units.
            m = hit.transform.position - dir;
            distacem = Vector3.Distance(hit.transform.position, this.transform.position);
        }
        ShowOrHideEnemyBoxCol(true);
        m = new Vector3(Mathf.RoundToInt(m.x), 0, Mathf.RoundToInt(m.z));

        // On arrival, the colouring sound plays and TouchWall starts the squash and recoil for
        // this direction.
        tweener = transform.gameObject.transform.DOMove(new Vector3(m.x, 0, m.z), distacem / ballSpeed).OnComplete(delegate ()
         {
             SoundManager_IXBEDOR._soundManager.play("ColorIng");
             TouchWall(dir);
         });

        // Input is unlocked after the same time the tween takes. The ball is then placed exactly
        // on m, so float drift from the tween cannot build up over moves, and the move uses a step.
        yield return new WaitForSeconds(distacem / ballSpeed);
        ismoving = false;
        this.transform.position = m;
        // One step is spent per completed move, whether or not it painted any new tiles.
        StepDetection();
    }
    /// <summary>
    /// Spawns the diamond effect prefab at the given position and plays the pickup sound.
    /// </summary>
    void PlayDiamondEff(Vector3 createPos)
    {
        GameObject obj = Instantiate(FindObjectOfType<PrefabManager_IXBEDOR>().DiamondEff);
        obj.transform.position = createPos;
        SoundManager_IXBEDOR._soundManager.play("EatDiamondIXBEDOR");
    }
    /// <summary>
    /// obj is a path tile whose parent holds the Script component and may hold a "diamond" child. A
    /// diamond is collected at most once. The tile is painted and counted only the first time; the
    /// pass that brings coveredarea to the full tile count finishes the level.
    /// </summary>
    void JudegeUsed(GameObject obj)
    {

        if (obj.transform.parent.Find("diamond"))
        {
            PlayDiamondEff(obj.transform.parent.Find("diamond").gameObject.transform.position);
            // Destroy takes effect at the end of the frame, so the Find on the next log line still
            // returns the diamond.
            Destroy(obj.transform.parent.Find("diamond").gameObject);
            Debug.Log("555555555555555555555555");
            Debug.Log(obj.transform.parent.Find("diamond").gameObject.transform.position);
            GameManager_IXBEDOR.diamondNumInBossLev++;
            obj.transform.parent.GetComponent<Script>().isHasDiamond = false;
        }
        if (!obj.transform.parent.GetComponent<Script>().Used)
        {

            obj.GetComponent<MeshRenderer>().material.color = FindObjectOfType<GameManager_IXBEDOR>().currentcolor;
            obj.transform.parent.GetComponent<Script>().Used = true;
            FindObjectOfType<GameManager_IXBEDOR>().coveredarea++;
            // With 20 tiles, painting the 19th scans for the one tile still not Used and stores
            // its position in lastPos.
            if (FindObjectOfType<GameManager_IXBEDOR>().coveredarea == FindObjectOfType<GameManager_IXBEDOR>().Gobj.Count - 1)
            {
                for (int j = 0; j < FindObjectOfType<GameManager_IXBEDOR>().Gobj.Count; j++)
                {
                    if (!FindObjectOfType<GameManager_IXBEDOR>().Gobj[j].gameObject.GetComponent<Script>().Used)
                    {
                        lastPos = FindObjectOfType<GameManager_IXBEDOR>().Gobj[j].gameObject.transform.position;
                    }
                }
            }
            if (FindObjectOfType<GameManager_IXBEDOR>().coveredarea >= FindObjectOfType<GameManager_IXBEDOR>().Gobj.Count)
            {
                // Snaps the ball onto the last tile painted, so the finish pose does not depend on
                // where the slide was cut off.
                this.transform.position = lastPos;
                if (GameManager_IXBEDOR.isBossLevel == false)
                {
                    Debug.Log("胜利后停止小球的运动胜利后停止小球的运动");
                    // Stopping Move1 before its wait ends skips that move's StepDetection. It also
                    // leaves ismoving true, so no further moves are accepted after the win.
                    StopCoroutine(moveCor);
                    OpenOrCloseTrail(true);
                    DOTween.Clear(true);
                    Debug.Log("44444444444444");
                    Instance.PingPongBall();
                }
                else
                {
                    // Boss levels just unlock input here, with no finishing bounce.
                    ismoving = false;
                }
            }
        }
    }

    /// <summary>
    /// Collects path tiles lying on the move's line between the ball's start, included, and
    /// hitObjPos, excluded. It sorts them from the ball outward and paints each through JudegeUsed
    /// with colorDelay between tiles. Moving right from x 2 toward a hit at x 7 selects tiles at x
    /// 2 to 6 in that order.
    /// </summary>
    public IEnumerator changeColor()
    {
        List<GameObject> pathObjs = new List<GameObject>();

        GameObject[] objs;
        if (dirType == 1)
        {
            for (int i = 0; i < FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects.Length; i++)
            {
                if (Mathf.Abs(FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.x - hitObjPos.x) < 0.1f
                    && FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.z >= this.transform.position.z && FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.z < this.hitObjPos.z)
                {
                    pathObjs.Add(FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i]);
                }
            }
            // Ascending z, so the tile nearest the ball is painted first when moving forward.
            pathObjs.Sort((x, y) => x.transform.position.z.CompareTo(y.transform.position.z));
            objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(colorDelay);
                JudegeUsed(objs[i]);
            }
            pathObjs.Clear();
        }
        if (dirType == 2)
        {
            for (int i = 0; i < FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects.Length; i++)
            {
                if (Mathf.Abs(FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.x - hitObjPos.x) < 0.1f
                    && FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.z <= this.transform.position.z && FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.z > this.hitObjPos.z)
                {
                    pathObjs.Add(FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i]);
                }
            }
            // The lambda's parameters are swapped, which sorts by descending z, again nearest
            // first when moving back.
            pathObjs.Sort((y, x) => x.transform.position.z.CompareTo(y.transform.position.z));
            objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(colorDelay);
                JudegeUsed(objs[i]);
            }

        }
        if (dirType == 3)
        {

            for (int i = 0; i < FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects.Length; i++)
            {
                if (Mathf.Abs(FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.z - hitObjPos.z) < 0.1f
                    && FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.x <= this.transform.position.x && FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.x > this.hitObjPos.x)
                {
                    pathObjs.Add(FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i]);
                }
            }
            // Descending x for left moves, nearest to the ball first.
            pathObjs.Sort((y, x) => x.transform.position.x.CompareTo(y.transform.position.x));
            objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(colorDelay);
                JudegeUsed(objs[i]);
            }

        }
        if (dirType == 4)
        {

            for (int i = 0; i < FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects.Length; i++)
            {
                if (Mathf.Abs(FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.z - hitObjPos.z) < 0.1f
                    && FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.x >= this.transform.position.x && FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i].transform.position.x < this.hitObjPos.x)
                {
                    pathObjs.Add(FindObjectOfType<GameManager_IXBEDOR>().pathGameObjects[i]);
                }
            }
            // Ascending x for right moves, nearest to the ball first.
            pathObjs.Sort((x, y) => x.transform.position.x.CompareTo(y.transform.position.x));
            objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(colorDelay);
                JudegeUsed(objs[i]);
            }
        }
        yield return null;
    }
}
