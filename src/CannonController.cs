/*
 * Each press while start is true and balls remain spawns the ball at the cannon with the current
 * skin, aims it along the camera ray and counts one down. The count starts from the level's
 * NoOfBalls, AddBalls raises it, and ballsText is refreshed after each change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 砰砰打方块的炮台：开炮时点一下屏幕，就朝点的方向打出一个球，直到球打完。
/// 一关的球数是关卡上 NoOfBalls 的数，送球和复活再加。
/// </summary>
public class CannonController : MonoBehaviour
{
    //球（tag 为 Ball，带 Rigidbody）
    public GameObject ball;
    public float speed = 30;
    //剩下的球数
    public Text ballsText;
    //当前皮肤，ButtonCanvas.setBallSkin 设置
    public Material ballSkin;

    //能否开炮：开始游戏后为 true，道具面板打开时暂停
    public bool start;
    public int balls;

    void Start()
    {
        balls = FindObjectOfType<NoOfBalls>().noOfBalls;
        showBalls();
    }

    void Update()
    {
        if (start && balls > 0 && Input.GetMouseButtonDown(0))
        {
            fire(Input.mousePosition);
        }
    }

    private void fire(Vector3 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        GameObject go = Instantiate(ball, transform.position, Quaternion.identity);
        go.GetComponent<Renderer>().material = ballSkin;
        // The ray direction has unit length, so every shot leaves at speed, 30 by default.
        go.GetComponent<Rigidbody>().velocity = ray.direction * speed;
        //飞出去的球3秒后消失
        Destroy(go, 3);
        balls--;
        showBalls();
    }

    public void AddBalls(int count)
    {
        balls += count;
        showBalls();
    }

    private void showBalls()
    {
        ballsText.text = "" + balls;
    }
}
