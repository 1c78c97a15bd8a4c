/*
 * Boss data; each boss hit subtracts damage from health.
 */
using UnityEngine;

namespace AxeHit {
	public class BossScript : MonoBehaviour {

		public float health;
		public float damage;
		public int noOfAxeRequired;
	}
}
