/*
 * When the player touches this trigger, the ball is stopped and put in the PathFixed state. The
 * next stage is shown and placed next to the stage before it, and the next aim transform is handed
 * to StageManager.
 */
using UnityEngine;

/// <summary>
/// this objet is used for fixed the road.
/// </summary>
public class PathFixed : MonoBehaviour
{
    /// <summary>
    /// 用于设置接下来场景要移向的position.
    /// </summary>
    public Transform nextTransform;
    /// <summary>
    /// 用于设置接下来的场景tansfrom
    /// </summary>
    public Transform nextStageTransform;

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            Debug.Log("path fixed.");
            InGameController.Instance.ballMoveController.ballRigidbody.velocity = Vector3.zero;
            InGameController.Instance.ballMoveController.currentState = BallState.PathFixed;
            nextStageTransform.gameObject.SetActive(true);
            // The loop starts at 1 because stage 0 has no predecessor. offset[i-1] is stage i's
            // start position minus stage i-1's, so a previous stage now at (5,0,0) with offset
            // (0,0,10) places this stage at (5,0,10). A transform that is not in stages keeps its
            // position.
            for (int i = 1; i <= StageManager.Instance.stages.Length-1; i++)
            {
                Transform tempStageTransform = StageManager.Instance.stages[i];
                Transform lastStageTransform = StageManager.Instance.stages[i-1];
				if (tempStageTransform == nextStageTransform)
                {
                    Vector3 offset = StageManager.Instance.offset[i - 1];
                    Debug.Log("Executed this place.");
                    nextStageTransform.position = lastStageTransform.position + offset;
                    break;
                }
            }
            StageManager.Instance.aimTransform = nextTransform;
        }
    }
}
