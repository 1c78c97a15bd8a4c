/*
 * Keeps the camera trailing the object tagged Egg. After about half a second of accumulated step
 * time it looks that target up once. From then on, whenever the vertical gap to the target exceeds
 * 4.2 units, it moves toward the target plus the offset (0, 4.2, -9.9).
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {
	private Vector3 dir;
    private Transform target;
    private float m_offsetY;

    /// <summary>
    /// 跟随物体相对于摄像机的偏移
    /// </summary>
    private Vector3 v=new Vector3(0,0,0);

    private float m_disValueY;

    float m_delay;

    bool isGo;
    bool isGetTarget;
 

    private void FixedUpdate()
    { 
        m_delay += Time.deltaTime;
        if(m_delay >0.5f && !isGetTarget)
        {
            target = GameObject.FindWithTag("Egg").transform;//当物体生成的时候再获取目标物体
            dir = new Vector3(0, 4.2f, -9.9f);
            m_offsetY = Mathf.Abs(dir.y);
            isGo = true;
            isGetTarget = true;
        }

        if (isGo)
        {
            m_disValueY = Mathf.Abs(transform.position.y - target.transform.position.y);
            // The threshold equals the offset's height. Example: target at y 0 and camera at y 10
            // give a gap of 10, so the camera moves; at a gap of exactly 4.2 it stays put.
            if (m_disValueY > m_offsetY)
            {
                transform.position = Vector3.SmoothDamp(transform.position, target.transform.position + dir, ref v, 0);
            }
        }

    }
}
