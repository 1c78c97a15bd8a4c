using UnityEngine;

/// <summary>
/// One path tile of a maze. Its first child is the mesh the ball paints. hited marks a tile the
/// ball has reached, Used a tile already painted and counted, isHasDiamond a tile holding a
/// diamond on a bonus level.
/// </summary>
public class Script : MonoBehaviour
{
    public bool hited;
    public bool Used;
    public bool isHasDiamond;
}
