using UnityEngine;

public class ShakeOnTrigger : MonoBehaviour
{
    private EZCameraShake.CameraShakeInstance _shakeInstance;

    /// <summary>
    /// Starts the shake and fades it out at once, so it stays silent until the Player enters the
    /// trigger.
    /// </summary>
    void Start()
    {
        _shakeInstance = EZCameraShake.CameraShaker.Instance.StartShake(2, 15, 2f);
        _shakeInstance.StartFadeOut(0);
        // Keep the instance after its fade-out ends, so a later StartFadeIn can bring it back.
        _shakeInstance.DeleteOnInactive = false;
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            _shakeInstance.StartFadeIn(1);
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            _shakeInstance.StartFadeOut(3);
        }
    }
}
