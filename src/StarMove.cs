/*
 * Spins at m_angle degrees per second. When an object named Egg touches it before game over, it
 * boosts and bounces the egg, counts the star and destroys itself.
 */
using UnityEngine;

public class StarMove : MonoBehaviour
{
    public float m_angle = 180f;

    void Update()
    {
        transform.Rotate(Vector3.down, m_angle * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.name.Equals("Egg"))
        {
            if (GameData.Instance.m_isGameOver) return;
            CollisionCallBack();
        }
    }

    void CollisionCallBack()
    {
        Debug.Log("碰撞后的回调");
        EggMove.Instance.m_strengthPS.Play();
        // Adding 12 and then capping at 12 sets any non-negative count to exactly 12.
        EggMove.Instance.m_eggImpact += 12;  //碰撞星星后的冲击次数
        if (EggMove.Instance.m_eggImpact >= 12)
        {
            EggMove.Instance.m_eggImpact = 12;
        }
        EggMove.Instance.Bounce();


        AudioManger.Instance.OncePlay("star", 1f);
        GameData.Instance.AddGetSatrCount(1);
        Destroy(gameObject);
    }
}
