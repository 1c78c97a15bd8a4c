using UnityEngine;

/// <summary>
/// OpenSplash and CloseSplash have empty bodies, so this component currently does nothing.
/// </summary>
public class SplashAdController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        OpenSplash();
    }

    private void OnDestroy()
    {
    }

    private void OpenSplash()
    {
    }

    private void CloseSplash()
    {
    }
}
