/*
 * Chases the player ball on the navigation mesh and ends the run on contact. Update re-targets the
 * NavMeshAgent toward the object named "Ball" on a fixed frame interval while the shared static
 * flags allow it. When the ball enters this enemy's collider, the enemy spawns explosion effects,
 * hides the ball, freezes every enemy and asks ADManager whether the revive ad is ready. The event
 * answer leads either to the rebirth UI after two seconds or to BallMove.AfterWin(1).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Enemy_IXBEDOR : MonoBehaviour
{
    private GameObject player;
    private NavMeshAgent navMeshAgent;
    private bool isTriggered;
    /// <summary>
    /// Static, so one enemy's catch stops re-targeting and contact handling for every enemy;
    /// GameManager_IXBEDOR.CreateEnemy sets it back to false.
    /// </summary>
    public static bool isPlayerDead = false;
    /// <summary>
    /// Cleared by GameManager_IXBEDOR when the level is won; while false, Update skips re-targeting
    /// and OnTriggerEnter ignores contact.
    /// </summary>
    public static bool isUpdatePos = true;
    public static Enemy_IXBEDOR Instance;
    /// <summary>
    /// Frame counter for Update; with CountUpdate at 40 the destination refreshes at counts 0, 40,
    /// 80 and so on, so once every 40 frames.
    /// </summary>
    int Count;
    int CountUpdate = 40;

    string[] AdNames = new string[] {
        "level_fail_mfzs"//怪物失败时播放视频复活
    };
    //监控广告是否准好
    private void IsAdready(object para)
    {
        //先检查广告是否准备好
        initEvent();
        // Listeners go in first, then the query; the answer comes back as one of the two events
        // registered in initEvent.
        ADManager.Instance.IsAdReady(AdNames[0]);
    }

    public void initEvent()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
    }
    public void removeEvent()
    {
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
    }

    /// <summary>
    /// Both handlers remove both listeners first, so each ad query leads to one outcome and a later
    /// event of the same name does not repeat it.
    /// </summary>
    void home_mfzs_check_success(object _data)
    {
        removeEvent();
        Debug.Log("home_mfzs_check_success2222222222222222222");
        StartCoroutine(ShowRebirthUI());
    }

    void home_mfzs_check_fail(object _data)
    {
        removeEvent();
        Debug.Log("home_mfzs_check_fail11111111111111");
        ShowFailUI();
    }
    private void ShowFailUI()
    {
        //调用BallMove中的AfterWin，使其跳转场景
        BallMove.Instance.AfterWin(1);
    }
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        if (ControlManager_IXBEDOR.isTestLoad) {
            new TestLoadScene(gameObject);
            new TestLoadScene(gameObject.transform.GetChild(0).gameObject);
        }
        AddBoxCollider();
        navMeshAgent = GetComponent<NavMeshAgent>();
        // Game speed is scaled by a tenth: enemyMoveSpeed 1.0 gives an agent speed of 0.1.
        navMeshAgent.speed = GameManager_IXBEDOR.enemyMoveSpeed * 0.1f;
        // The huge angular speed makes the agent face its new heading almost at once rather than
        // turning gradually.
        navMeshAgent.angularSpeed = 9000000000000000000.0f;
        player = GameObject.Find("Ball");
    }

    public void GetPlayer()
    {
        player = GameObject.Find("Ball");
    }

    /// <summary>
    /// Looks the ball up by name each call because HandleBallSkin replaces the ball object; when it
    /// is hidden or gone, Find returns null and the old destination stays.
    /// </summary>
    void UpdateDest()
    {
        player = GameObject.Find("Ball");
        if (player != null)
        {
            GetComponent<UnityEngine.AI.NavMeshAgent>().destination = player.transform.position;
        }
    }

    private void PlayerMove(object data)
    {
        UpdateDest();
    }

    private void Update()
    {
        if (!isUpdatePos)
            return;

        if (Count % CountUpdate == 0)
        {
            if(!isPlayerDead)
            UpdateDest();

            Count = 0;
        }
        Count++;


    }
    //添加碰撞体
    private void AddBoxCollider()
    {
        Debug.Log("aaaaaaaaaAddBoxCollider");
        gameObject.AddComponent<BoxCollider>();
        // The added box is set to 0.8 units per side in local space.
        gameObject.GetComponent<BoxCollider>().size = Vector3.one * 0.8f;
    }
    public IEnumerator ShowRebirthUI()
    {
        // Delays the rebirth panel by two seconds after the catch, then restores normal time scale
        // before showing it.
        yield return new WaitForSeconds(2.0f);
        Time.timeScale = 1;
        FindObjectOfType<UIManager_IXBEDOR>().showRebirthUI();
    }

    IEnumerator DelaySetActive(GameObject obj)
    {
        yield return new WaitForSeconds(0.4f);
        obj.SetActive(false);
    }
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("aaaaaOnTriggerEnter" + isTriggered);
        Debug.Log("aaaaaOnTriggerEnter" + other.name);

        // Once any enemy has caught the ball or the level is won, further contacts do nothing.
        if (isPlayerDead || !isUpdatePos)
        {
            Debug.Log("you are win");
            return;
        }
        // isTriggered is per enemy, so this enemy handles the ball at most once; the static
        // isPlayerDead set below blocks all others.
        if (!isTriggered && other.name == "Ball")
        {
            SoundManager_IXBEDOR._soundManager.play("Explotion");
            var bomb = Instantiate(FindObjectOfType<PrefabManager_IXBEDOR>().bombPrefab);
            // The explosion sits halfway between enemy and ball, then is raised 0.3 on y: enemy
            // (0,0,0) and ball (2,0,0) give (1,0.3,0).
            bomb.transform.position = gameObject.transform.position + (other.transform.position - gameObject.transform.position) / 2;
            bomb.transform.position = new Vector3(bomb.transform.position.x, bomb.transform.position.y+0.3f, bomb.transform.position.z);
            bomb.name = "bombEff";
            GameManager_IXBEDOR.ballBombList.Add(bomb);
            isPlayerDead = true;
            ADManager.Instance.ShockPhone();
            var Lst_monster = FindObjectsOfType<Enemy_IXBEDOR>();

            var ball = GameObject.Find("Ball");

            // The ball is snapped to whole coordinates before being hidden, so the ballBomb
            // effect, which GameManager_IXBEDOR.GetBallPos falls back to, sits on a grid point:
            // (2.4, 0.6, -3.6) becomes (2, 1, -4).
            ball.transform.position = new Vector3(Mathf.RoundToInt(ball.transform.position.x), Mathf.RoundToInt(ball.transform.position.y), Mathf.RoundToInt(ball.transform.position.z));
            var ballpos = ball.transform.position;
            ball.SetActive(false);
            var ballBomb = Instantiate(FindObjectOfType<PrefabManager_IXBEDOR>().ballBombPrefab);
            ballBomb.transform.position = ballpos;
            ballBomb.name = "ballBomb";
            if (ControlManager_IXBEDOR.isTestLoad) {
                new TestLoadScene (ballBomb);
                new TestLoadScene (bomb);
            }

            for (int i = 0; i < Lst_monster.Length; i++)
            {
                // With updatePosition off, each agent no longer moves its transform, freezing
                // every enemy in place.
                Lst_monster[i].gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().updatePosition = false;
            }
            isTriggered = true;
            Debug.Log("IsAdready111111111111111");
            IsAdready(null);

        }
    }
}
