using UnityEngine;

/// <summary>
/// 砰砰打方块的界面（HitBall issue: behaviour to be written）
/// </summary>
public class ButtonCanvas : MonoBehaviour
{
    public static bool hasVideo;
    public static ButtonCanvas Instance;
    public GameObject propPanel;

    void Awake()
    {
        Instance = this;
    }

    public void PostLose()
    {
    }

    public void ReviveGame()
    {
    }

    public void setBallSkin(int index)
    {
    }
}
