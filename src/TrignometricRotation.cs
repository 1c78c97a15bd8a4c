/*
 * Swings the object's local rotation around the angles it had at Start, with each axis following
 * its own sine wave.
 */
using UnityEngine;

public class TrignometricRotation : MonoBehaviour
{
    public Vector3 AngleLimit;
    public Vector3 RotationFrequency;

    Vector3 FinalRotation;

    Vector3 StartRotation;
    // Use this for initialization
    void Start()
    {
        StartRotation = transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        // Each axis stays within StartRotation ± AngleLimit. With a frequency of 2, the swing
        // repeats every π seconds (about 3.14 s) of level time.
        FinalRotation.x = StartRotation.x + Mathf.Sin(Time.timeSinceLevelLoad * RotationFrequency.x) * AngleLimit.x;
        FinalRotation.y = StartRotation.y + Mathf.Sin(Time.timeSinceLevelLoad * RotationFrequency.y) * AngleLimit.y;
        FinalRotation.z = StartRotation.z + Mathf.Sin(Time.timeSinceLevelLoad * RotationFrequency.z) * AngleLimit.z;

        transform.localEulerAngles = new Vector3(FinalRotation.x, FinalRotation.y, FinalRotation.z);
    }
}
