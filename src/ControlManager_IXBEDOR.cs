/*
 * Keeps its component across scene loads as the shared instance, and through the static isTestLoad
 * flag decides whether IsOpenAssetBundleEff passes an object to TestLoadScene.
 */
using UnityEngine;
public class ControlManager_IXBEDOR : MonoBehaviour
{
	public static ControlManager_IXBEDOR Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ControlManager_IXBEDOR();
			}
			return _instance;
		}
	}
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		_instance = this;
	}
	//测试打开ab包特效列表
	public static bool isTestLoad;
	public static void IsOpenAssetBundleEff(GameObject obj){
		if (isTestLoad) {
			new TestLoadScene (obj);
		}
	}
	public static bool  isTestLevel;
	private static bool isExist;
	private static ControlManager_IXBEDOR _instance;
}
