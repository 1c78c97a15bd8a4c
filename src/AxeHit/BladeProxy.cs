/*
 * Forwards the blade's collisions and triggers to AxeController. It keeps the blade moving at the
 * axe's speed until the axe's hit flag is set.
 */
using UnityEngine;

namespace AxeHit {
	public class BladeProxy : MonoBehaviour {

		public AxeController script;

		private Rigidbody rb;
		private bool hit = false;

		void Start () {
			rb = GetComponent<Rigidbody> ();
		}

		void OnCollisionEnter (Collision other) {
			if (other.gameObject.tag == "Wall") {
				// On a wall, the axe first attaches to this blade at a fixed pose. The blade's
				// collider is then disabled.
				script.transform.parent = transform;
				script.transform.localPosition = new Vector3 (0f, -0.5f, -0.3f);
				script.transform.rotation = Quaternion.Euler (15f, 0f, 0f);
				script.ProxyOnCollisionEnter (other.collider.gameObject, transform);
				script.GetComponent<Rigidbody> ().velocity = Vector3.zero;
				GetComponent<BoxCollider> ().enabled = false;
			}
		}

		void OnTriggerEnter (Collider other) {
			script.ProxyOnTriggerEnter (other.gameObject);
		}

		void Update () {
			if (!script.hit) {
				rb.velocity = Vector3.forward * script.moveSpeed;
			}
		}
	}
}
