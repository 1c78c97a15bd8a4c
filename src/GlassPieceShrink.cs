using UnityEngine;

public class GlassPieceShrink : MonoBehaviour {

    public float shrinkDuration = 2;        //shattered game object shrink rate
    public float lifeline = 3;              //lifeline of shattered game object

	void Start () {
        Destroy(gameObject, lifeline);      //destroy the game object after a time specified time in lifeline
	}
	
	void Update ()
    {
        // Moves a fraction of the remaining scale each frame, so it nears zero without reaching
        // it; the Destroy in Start ends it. At 60 fps with 2, each frame keeps about 97%.
        Vector3 scale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * shrinkDuration);  //interpolate between two scales
        transform.localScale = scale;                                                                       //set the scale with respect the shrinkDuration
    }
}
