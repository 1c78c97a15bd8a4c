/*
 * Fires a single camera shake with the inspector values and no fade-in on each frame the left
 * Shift key goes down.
 */
using UnityEngine;

public class ShakeOnKeyPress : MonoBehaviour
{

    public float
        Magnitude = 2,
        Roughness = 10,
        FadeOutTime = 5
        ;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0, FadeOutTime);
        }
    }
}
