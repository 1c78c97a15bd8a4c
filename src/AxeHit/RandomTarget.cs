using UnityEngine;

namespace AxeHit
{
public class RandomTarget : MonoBehaviour {

	public float childCount = 4f;

	void Start () {
		// The int overload excludes the max, so children 0 to childCount - 1 can be chosen.
		int randomInt = Random.Range (0, (int)childCount);
		for (int i=0; i < childCount; i++) {
			if (i != randomInt) {
				transform.GetChild (i).gameObject.SetActive (false);
			}
		}
		transform.GetChild (randomInt).gameObject.SetActive (true);
	}
}
}
