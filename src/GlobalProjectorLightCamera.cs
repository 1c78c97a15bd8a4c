/*
 * Forwards the camera's pre-cull and post-render messages to whichever delegates are assigned, and
 * skips each one that is unset.
 */
using UnityEngine;

public class GlobalProjectorLightCamera : MonoBehaviour
{
    public System.Action PreCullCallback;

    public System.Action PostRenderCallback;
    
    void OnPreCull()
    {
        if (PreCullCallback != null)
            PreCullCallback();
    }

    void OnPostRender()
    {
        if (PostRenderCallback != null)
            PostRenderCallback();
    }
}
