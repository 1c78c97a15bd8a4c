/*
 * Saves a screenshot when G is pressed, naming the file with the product name, the screen
 * resolution and a counter kept in PlayerPrefs under number.
 */
using UnityEngine;
 
public class takeScreenShot : MonoBehaviour {
 
    public KeyCode key = KeyCode.G;
    string resolution;
    // Use this for initialization
    void Start()
    {
 
    }
 
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            resolution = Screen.width + "X" + Screen.height;
            ScreenCapture.CaptureScreenshot(Application.productName + "_ScreenShot-" + resolution + "-" + PlayerPrefs.GetInt("number", 0) + ".png", 1);
            // The counter is increased after the capture, so each later screenshot gets a new file
            // name.
            PlayerPrefs.SetInt("number", PlayerPrefs.GetInt("number", 0) + 1);
        }
    }
}
