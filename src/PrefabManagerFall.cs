/*
 * Holds prefab and effect references set in the inspector; PlayerController finds it with
 * FindObjectOfType to spawn the charge, impact and platform effects.
 */
using UnityEngine;

public class PrefabManagerFall : MonoBehaviour {
    public GameObject suoEffect, daJiEffect, xiaXueEffect, choosePlayer, jianshePrefab, yanhuaEffect;
	public Transform ShootPosition;//原定的从中心点发射的位置
    public Transform xuliPosition;//蓄力出现的位置!!!!!!!!!!!
	public float ShootDelay;//发射间隔
	public GameObject BulletPrefab;//原本的发射物体
	public GameObject superBulletPrefab;//超级物体
	public GameObject chongjiPrefab;//冲击粒子!!!!!!!!!
	private GameObject chongjiObj;
	public GameObject xuli;//蓄力小球（已经移到别处去了）!!!!!!
    public GameObject bingShuangEffect;
}
