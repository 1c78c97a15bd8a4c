/*
 * Shows a frames-per-second counter in large red text, recounted about every half second from
 * frames counted against real time.
 */
using UnityEngine;

public class FPSTool : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private double lastInterval;
    private int frames = 0;
    private float fps;
    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        style.fontSize = 50;
        style.normal.textColor = new Color(1.0f, 0.0f, 0.0f );
        GUILayout.Label(" " + fps.ToString("f2"), style);
    }

    void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // Averages over the whole interval, so 30 frames in 0.52 seconds gives about 57.69
            // fps. Real time keeps the reading independent of Time.timeScale.
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
    }
}
