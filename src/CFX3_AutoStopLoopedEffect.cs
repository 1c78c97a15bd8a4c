using UnityEngine;

// Use this script to instantiate an effect that will stop its emission after a {effectDuration} amount of time.
// Useful for magics or some effects, when a player press a trigger and lets it for only a few seconds.
// The script will wait for any particle still alive to fade out.
// If any Translate script is used, it is disabled alongside the emission for better result.

[RequireComponent (typeof(ParticleSystem))]

public class CFX3_AutoStopLoopedEffect : MonoBehaviour {

	public float effectDuration = 2.5f;
	
	private float d;
	
	void OnEnable() {
		// The countdown restarts on every enable, so a reused effect runs its full duration again.
		d = effectDuration;
	}

	void Update() {
		// Once d reaches zero, nothing runs until the object is enabled again.
		if(d > 0) {
			d -= Time.deltaTime;
			if(d <= 0) {	
				// Passing true stops child particle systems too.
				GetComponent<ParticleSystem>().Stop(true);
				
				CFX3_Demo_Translate trans = gameObject.GetComponent<CFX3_Demo_Translate>();
				if(trans != null) trans.enabled = false;
			}
		}
	}
}
