/*
 * When the player lands on this platform, it enables the platform's StageController and records
 * the platform as StageManager's current one. It plays the landing effect and the fall sound
 * unless the ball was already in the Normal state, then sets the state to Normal.
 */
using UnityEngine;

/// <summary>
/// this script is used for detecting initial trigger.
/// </summary>
public class InitialDetection : MonoBehaviour
{
    public StageController stageController;
    
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Player")
        {

            stageController.enabled = true;

            StageManager.Instance.currentPlatform = stageController.transform;
            StageManager.Instance.platformPos = transform;

			BallState tempBallState = InGameController.Instance.ballMoveController.currentState;
			if (tempBallState != BallState.Normal || tempBallState == default(BallState))
			{
				InGameController.Instance.PlayCollideFloorEffect ();
				GameAudioManager.Instance.PlaySingleAudio ("fall");
			}
			InGameController.Instance.ballMoveController.currentState = BallState.Normal;
        }
    }
}
