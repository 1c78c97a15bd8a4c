using UnityEngine;

/// <summary>
/// Holder of the maze game's prefabs and materials, set in the inspector. Other scripts find it
/// through _Instance or FindObjectOfType, so one should be loaded.
/// </summary>
public class PrefabManager_IXBEDOR : MonoBehaviour
{
    public static PrefabManager_IXBEDOR _Instance;
    //测试关卡
    public bool isTestLevel;
    public int testLevel;
    //皮肤模型和拖尾，下标是皮肤序号
    public GameObject[] ballSkinModel;
    public GameObject[] ballTails;
    public GameObject DiamondEff, ResultEff, DiamondContainer, monsterPrefab, spotLightPreb, diamondPrefab, liHuaPreb, bombPrefab, ballBombPrefab;
    //地板材质
    public Material[] floorMat;

    void Awake()
    {
        _Instance = this;
    }
}
