using UnityEngine;

/// <summary>
/// 砰砰打方块的炮台（HitBall issue: behaviour to be written）
/// </summary>
public class CannonController : MonoBehaviour
{
    public bool start;

    public void AddBalls(int count)
    {
    }
}
