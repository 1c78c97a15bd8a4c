/*
 * Moves the camera after the player. Start records the camera's position and its offset from the
 * player. LateUpdate then lerps toward the player position plus that offset, running after that
 * frame's movement. ResetCamera puts the camera back at the recorded start position.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    public float followSpeed = 6;
    private bool isCameraStartFinished = false;
    public bool IsCameraStartFinished
    {
        get { return isCameraStartFinished; }
    }
    private Vector3 offset;

    private Vector3 gSensorVector = Vector3.zero;
    private Vector3 priviousPosition;

    void Start()
    {
        priviousPosition = transform.position;
        offset = transform.position - InGameController.Instance.PlayerTransform.position;    
    }

    void LateUpdate()
    {
        if (InGameController.Instance.PlayerTransform == null) return;

        Vector3 pos = InGameController.Instance.PlayerTransform.position + offset;
        // The lerp factor followSpeed * deltaTime is the share of the gap closed each frame. For
        // example, 6 * 0.016 is about 0.1, so roughly 10%.
        pos = Vector3.Lerp(transform.position, pos, followSpeed * Time.deltaTime);
        transform.position = pos;
    }

    private void CameraViewController()
    {
        Vector3 camPos = new Vector3(gSensorVector.z, 0, -gSensorVector.x) + transform.position;
        Vector3 axis = Vector3.Cross(camPos, transform.position);
        axis.Normalize();
        float angle = Vector3.Angle(camPos, transform.position);
        transform.Rotate(axis, angle * Time.deltaTime);
        gSensorVector = Input.acceleration;
    }

    public void ResetCamera()
    {
        transform.position = priviousPosition;
    }
}
