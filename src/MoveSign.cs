/*
 * Recycles cylinder segments as the egg falls. When a collider named Egg enters this marker's
 * trigger, the other segment is moved down by twice the cylinder distance, given a new marker and
 * refilled with items, and this marker is destroyed. The parent's tag, Cylinder0 or Cylinder1,
 * decides which segment moves. Level mode uses GameControll and stops recycling once m_itemCount
 * equals m_targetCount; endless mode uses EndlessGameCtrl and has no such limit.
 */
using UnityEngine;
using static GameData;

public class MoveSign : MonoBehaviour
{//如果我生成在0号柱体上,就是用1号柱体
    /// <summary>
    /// Instance here is GameData.Instance, through the static import.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (Instance.m_gameMode == GameMode.LevelMode)
        {
            if (collider.name == "Egg")
            {
                GameObject cylinder = null;
                if (transform.parent.tag == "Cylinder0")
                {
                    cylinder = GameObject.FindGameObjectWithTag("Cylinder1");
                }
                else if (transform.parent.tag == "Cylinder1")
                {
                    cylinder = GameObject.FindGameObjectWithTag("Cylinder0");
                }
                // If the parent has neither tag, or level mode has reached its target, nothing
                // moves and this marker is not destroyed.
                if (cylinder && GameControll.Instance.m_itemCount != GameControll.Instance.m_targetCount)
                {
                    //移动cylinder的y坐标
                    float yPoint = cylinder.transform.position.y;
                    // Segments leapfrog each other. With distance 28, the segment at 28 moves to
                    // -28, and later the one at 0 moves to -56, each landing one distance below
                    // the other.
                    yPoint -= GameControll.Instance.m_cylinderDistance * 2;
                    cylinder.transform.position = new Vector3(0, yPoint, 0);
                    //生成moveSign物体
                    float yPoint1 = GameControll.Instance.m_moveSign.transform.position.y;
                    // The new marker's y is the template's own y plus the segment's new y, so it
                    // sits at the same height within every segment.
                    GameObject moveSign = Instantiate(GameControll.Instance.m_moveSign, new Vector3(0, yPoint1 + yPoint, 0), Quaternion.Euler(new Vector3(-90, 0, 0)));
                    moveSign.transform.SetParent(cylinder.transform);
                    //生成随机砖块
                    GameControll.Instance.CreateItemsToCylinder(cylinder.tag);

                    //隔板摧毁
                    Destroy(gameObject);
                }
            }
        }
        else if (Instance.m_gameMode == GameMode.EndlessMode)
        {
            if (collider.name == "Egg")
            {
                GameObject cylinder = null;
                if (transform.parent.tag == "Cylinder0")
                {
                    cylinder = GameObject.FindGameObjectWithTag("Cylinder1");
                }
                else if (transform.parent.tag == "Cylinder1")
                {
                    cylinder = GameObject.FindGameObjectWithTag("Cylinder0");
                }
                if (cylinder)
                {
                    //移动cylinder的y坐标
                    float yPoint = cylinder.transform.position.y;
                    yPoint -= EndlessGameCtrl.Instance.m_cylinderDistance * 2;
                    cylinder.transform.position = new Vector3(0, yPoint, 0);
                    //生成moveSign物体
                    float yPoint1 = EndlessGameCtrl.Instance.m_moveSign.transform.position.y;
                    GameObject moveSign = Instantiate(EndlessGameCtrl.Instance.m_moveSign, new Vector3(0, yPoint1 + yPoint, 0), Quaternion.Euler(new Vector3(-90, 0, 0)));
                    moveSign.transform.SetParent(cylinder.transform);
                    //生成随机砖块
                    EndlessGameCtrl.Instance.CreateItemsToCylinder(cylinder.tag);
                    //隔板摧毁
                    Destroy(gameObject);
                }
            }
        }
        
    }
}
