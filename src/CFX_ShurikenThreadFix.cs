/*
 * On enable, turns off emission on all child particle systems, then re-enables and restarts them
 * one frame later.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {
	private ParticleSystem[] systems;

	void OnEnable () {
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in systems) ps.enableEmission = false;
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        // Waits exactly one frame before resuming.
        yield return null;
        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = true;
            ps.Play(true);
        }
    }
}
