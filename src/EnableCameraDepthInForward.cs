using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{
    /// <summary>
    /// Applied once at Start.
    /// </summary>
    void Start()
    {
        Set();
    }

    //Sets the DepthTextureMode to DepthTextureMode.Depth if it is not already enabled
    // 启用相机的DepthTextureMode模式
    void Set()
    {
        // Changes only from None, so a camera already set to another depth mode keeps it.
        if (this.GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
            this.GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }
}
