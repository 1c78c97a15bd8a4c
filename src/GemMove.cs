/*
 * Spins a collectible and awards it when a collider named Egg enters its trigger. An object named
 * hongbao also sets timeScale to 0, sets AdState to 2 and opens a gold reward window, with the
 * amount read from the endless config at the stored wujin value plus one. Unless the game is over,
 * the collectible then plays a sound, adds one gold, animates the diamond layer and destroys
 * itself.
 */
using DG.Tweening;
using UnityEngine;
[RequireComponent(typeof(MeshCollider))]

public class GemMove : MonoBehaviour
{
    public float m_angle = 180; 
    // Use this for initialization
    void Start()
    {
        // Unity allows a mesh collider to be a trigger only when it is convex, so convex is set
        // first.
        GetComponent<MeshCollider>().convex = true;
        GetComponent<MeshCollider>().isTrigger = true;
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.down, m_angle * Time.deltaTime, Space.Self);

    }

    private void OnTriggerEnter(Collider collider)
    {

        Debug.Log("无尽");
        if (collider.name == "Egg")
        {
            if (gameObject.name == "hongbao")
            {
                int id = PlayerPrefs.GetInt("wujin", 0);
                Debug.Log("无尽随机红包" + id);
                Time.timeScale = 0;
                SuperLuckyItem luckItem = new SuperLuckyItem(SuperLuckyItemType.Gold, DataConfig1.GetEndlessIns(id + 1).gold);
                MainManager.Instance.AdState = 2;
                new SuperLuckyAwardWin(luckItem, false);

            }
            if (GameData.Instance.m_isGameOver)
            {
                return;
            }

            CollisionCallBack();
        }

    }

    void CollisionCallBack()
    {
        Debug.Log("增加砖石特效");
        AudioManger.Instance.OncePlay("star", 1.0f);
        GoldManager.Instance.AddGold(1);
        DiamondLayer.Instance.PlayAnimation();

        Destroy(gameObject); //摧毁
    }
}
