/*
 * At start, sets this renderer's own material instance to black and logs the color read back from
 * it.
 */
using UnityEngine;

public class UseFortest : MonoBehaviour
{
    private Renderer renderer;
    private Material material;
	// Use this for initialization
	void Start ()
    {
        renderer = GetComponent<Renderer>();
        material = renderer.material;

        material.SetColor("_Color", new Color(0, 0, 0));

        Color tempColor = material.GetColor("_Color");

        Color setColor;
        ColorUtility.TryParseHtmlString("#FECEE1" ,out setColor);
        Debug.Log(tempColor.ToString());
    }

}
