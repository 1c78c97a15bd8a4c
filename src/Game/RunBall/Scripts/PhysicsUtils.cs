/*
 * Casts parallel rays along +z at y 0, from startPoint.x - width to startPoint.x + width in steps
 * of 0.2. Returns a list holding 1 if any ray hits a listed box close enough, or an empty list
 * otherwise.
 */
using System.Collections;
using UnityEngine;

namespace Game.RunBall.Scripts
{
    /// <summary>
    /// 物理相关
    /// </summary>
    public class PhysicsUtils
    {
        /// <summary>
        /// Shared by every call; holds the latest raycast result.
        /// </summary>
        public static RaycastHit _outHitInfo;

        /// <summary>
        /// 检测半径内是否有碰撞体的碰撞盒
        /// </summary>
        public static ArrayList GetHasCollider(Vector3 startPoint, float width, float depth, ArrayList boxArr)
        {
            ArrayList arr = new ArrayList();
            for (float i = -width; i <= width; i += 0.2f)
            {
                Ray ray = new Ray(new Vector3(), new Vector3());
                ray.origin = new Vector3(startPoint.x + i, 0, startPoint.z);
                ray.direction = new Vector3(0, 0, 120f);

                for (int j = 0; j < boxArr.Count; j++)
                {
                    bool hit = (boxArr[j] as BoxCollider).Raycast(ray, out _outHitInfo, 120f);
                    // Unity normalizes the ray direction, so distance is in world units; for
                    // example, a depth of 120 accepts hits within one unit.
                    if (hit && (_outHitInfo.distance * 120f <= depth))
                    {
                        if (arr.Count == 0)
                        {
                            arr.Add(1);
                        }
                        else
                        {
                            arr[0] = 1;
                        }
                        break;
                    }
                }
            }
            return arr;
        }

    }
}
