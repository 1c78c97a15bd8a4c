/*
 * Drives the bouncing ball. A collision with anything other than an object named danger bounces
 * the ball and resets m_breakForce. Touching danger during play ends the round: the body is
 * frozen, the stage is saved and the revive ad is queried. While m_eggImpact is above zero, the
 * collider is a trigger, so the ball falls through rings. Each ring listener it enters spends one
 * charge. ContinueGame turns physics back on and grants one charge before bouncing.
 */
using UnityEngine;

/// <summary>
/// 蛋：落到圆环上弹起；穿过圆环时 CliderListener 累加破坏力，弹起时清零。
/// 碰到危险块结束本局，询问复活广告是否就绪（AdEvent_JumpBall 再打开复活或结算界面）。
/// 吃到星星后有 m_eggImpact 次冲击：蛋变成触发器，每穿过一层圆环用掉一次。
/// </summary>
public class EggMove : MonoBehaviour
{
    public static EggMove Instance;
    [HideInInspector]
    public int m_breakForce;   //破坏力：上次弹起后连续穿过的圆环数
    [HideInInspector]
    public int m_eggImpact;    //剩余冲击次数
    public ParticleSystem m_strengthPS;
    public Collider m_eggCollider;

    private Rigidbody m_rigidbody;

    void Awake()
    {
        Instance = this;
        m_rigidbody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        // 有冲击次数时穿过圆环，用完后恢复实体
        m_eggCollider.isTrigger = m_eggImpact > 0;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "danger" && !GameData.Instance.m_isGameOver)
        {
            GameOver();
            return;
        }
        Bounce();
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (m_eggImpact > 0 && collider.GetComponent<CliderListener>())
        {
            m_eggImpact--;
            if (m_eggImpact == 0)
            {
                m_strengthPS.Stop();
            }
        }
    }

    /// <summary>
    /// 弹起
    /// </summary>
    public void Bounce()
    {
        m_breakForce = 0;
        m_rigidbody.velocity = new Vector3(0, 5f, 0); //弹起约1.3高，低于两层圆环的间距
    }

    /// <summary>
    /// 碰到危险块：停住，保存本局过关数，询问复活视频
    /// </summary>
    void GameOver()
    {
        GameData.Instance.m_isGameOver = true;
        m_rigidbody.velocity = Vector3.zero;
        // Kinematic so gravity and collisions stop moving the body until ContinueGame clears the
        // flag.
        m_rigidbody.isKinematic = true;
        GameData.Instance.SaveMaxStage();
        ADManager.Instance.IsAdReady("level_fail_mfzs");
    }

    /// <summary>
    /// 复活：弹起后冲破挡住它的那一层
    /// </summary>
    public void ContinueGame()
    {
        GameData.Instance.m_isGameOver = false;
        m_rigidbody.isKinematic = false;
        m_eggImpact = 1;
        Bounce();
    }
}
