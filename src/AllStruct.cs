using UnityEngine;

/// <summary>
/// Ids for gift types.
/// </summary>
public struct GIFT
{
    public static int SUPERBULLETCD = 0;
    public static int COOLDOWNCD = 1;
    public static int SKIN = 2;
    public static int DIAMOND = 3;
}
public class AllStruct : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
