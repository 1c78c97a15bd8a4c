using UnityEngine;

/// <summary>
/// 砰砰打方块的背景音乐（HitBall issue: behaviour to be written）
/// </summary>
public class BGMusic : MonoBehaviour
{
    public static void PauseMusic()
    {
    }

    public static void ResumeMusic()
    {
    }
}
