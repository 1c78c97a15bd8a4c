/*
 * Keeps background music across scenes, destroying the second BGMusic-tagged object found.
 */
using UnityEngine;

namespace AxeHit {
	public class BGMusic : MonoBehaviour {

		void Start () {
			DontDestroyOnLoad (gameObject);
			GameObject[] bgm = GameObject.FindGameObjectsWithTag ("BGMusic");
			if (bgm.Length > 1) {
				Destroy (bgm [1]);
			}
		}
	}
}
