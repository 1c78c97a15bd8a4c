using UnityEngine;

/// <summary>
/// 跳跳球里的蛋（JumpBall issue: behaviour to be written）
/// </summary>
public class EggMove : MonoBehaviour
{
    public static EggMove Instance;
    public int m_breakForce;
    public int m_eggImpact;
    public ParticleSystem m_strengthPS;
    public Collider m_eggCollider;

    void Awake()
    {
        Instance = this;
    }

    public void Bounce()
    {
    }

    public void ContinueGame()
    {
    }
}
