/*
 * Starts a continuous camera shake and each frame scales it by one minus the Player's distance
 * divided by Distance, clamped. For example, 5 of 10 gives half strength, and 10 or more gives
 * none.
 */
using UnityEngine;

public class ShakeByDistance : MonoBehaviour
{
    public float
        Distance = 10;
    public GameObject Player;

    private EZCameraShake.CameraShakeInstance _shakeInstance;

    void Start()
    {
        _shakeInstance = EZCameraShake.CameraShaker.Instance.StartShake(2, 14f, 0);
    }

    void Update()
    {
        float distance = Vector3.Distance(Player.transform.position, transform.position);

        _shakeInstance.ScaleMagnitude = 1 - Mathf.Clamp01(distance / Distance);
    }
}
