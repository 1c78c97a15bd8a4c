/*
 * Tilts this stage around the player's position in response to one-finger drags, and only while
 * the ball is in the Normal state. ResetStage restores the local position and rotation captured in
 * Start.
 */
using UnityEngine;

/// <summary>
/// this script manages every stage。
/// </summary>
public class StageController : MonoBehaviour
{
    private float deviceDeltaX = 30f;
    private float deviceDeltaY = 30f;

    private Vector3 eulerAngles = Vector3.zero;

    private float damping = 2;

    private Vector3 previousPos = Vector3.zero;
    private Quaternion previousRotation = Quaternion.identity;
    /// <summary>
    /// A smoothed drag delta: a drag moves the stage only when it is at least as large as this
    /// running value.
    /// </summary>
    private Vector2 maxDelta= Vector2.zero;

    private float rotationX;

    private float rotationZ;

    // Use this for initialization
    void Start ()
    {
        previousPos = transform.localPosition;
        previousRotation = transform.localRotation;

    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (InGameController.Instance.ballMoveController.currentState != BallState.Normal)
                {
                    return;
                }
                Transform calcuteTransform = InGameController.Instance.PlayerTransform;
                Vector2 deltaPosition = Input.GetTouch(0).deltaPosition;
                

                //限制最大位移
                if (deltaPosition.sqrMagnitude >= maxDelta.sqrMagnitude)
                {
                    maxDelta = Vector2.Lerp(maxDelta, deltaPosition, Time.deltaTime * damping);
                }else
                {
                    maxDelta = Vector2.Lerp(maxDelta, deltaPosition, Time.deltaTime * damping);
                    deltaPosition = maxDelta;
                    return;
                }
          
                eulerAngles = new Vector3(deltaPosition.x, 0, deltaPosition.y);
                // Drag pixels are used directly as angles. DeltaAngle wraps them into -180..180
                // and they are clamped to ±75, so a drag of (200,-10) gives x=-160, clamped to
                // -75, and z=-10.
                eulerAngles.x = Mathf.Clamp(Mathf.DeltaAngle(0, eulerAngles.x), -75, 75);
                eulerAngles.y = 0;
                eulerAngles.z = Mathf.Clamp(Mathf.DeltaAngle(0, eulerAngles.z), -75, 75);

                Quaternion rotation = Quaternion.Euler(eulerAngles) * Quaternion.Inverse(transform.rotation);
                // The x and z parts of a unit quaternion lie in -1..1, so DeltaAngle leaves them
                // as they are and the ±3 clamps do not change them. Each frame the stage turns 360
                // times the axis length times smoothDeltaTime degrees.
                Vector3 axis = new Vector3(Mathf.DeltaAngle(0, rotation.x),0, Mathf.DeltaAngle(0, rotation.z));

              



                axis.x = Mathf.Clamp(axis.x, -3, 3);
                axis.y = Mathf.Clamp(axis.y, -3, 3);
                axis.z = Mathf.Clamp(axis.z, -3, 3);
                transform.RotateAround(calcuteTransform.position, axis, 360 * axis.magnitude * Time.smoothDeltaTime);
            }
        }
	}
    /// <summary>
    /// 重置场景位置到初始状态
    /// </summary>
    public void ResetStage()
    {
        transform.localPosition = previousPos;
        transform.localRotation = previousRotation;
    }
}
