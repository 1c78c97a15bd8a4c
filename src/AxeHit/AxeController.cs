/*
 * Drives one thrown axe. Start picks the swing sound, and Update spins the axe, pushes it along +z
 * and shrinks it until the hit flag is set. The two Proxy methods are called by a BladeProxy and
 * decide what the first contact does. A wall makes the axe fall and disappear. Wood, targets,
 * danger pieces and the boss pin the axe at the click point and reparent its holder to what it
 * struck. Targets, danger pieces and a defeated boss burst into physics debris.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AxeHit {
	public class AxeController : MonoBehaviour {

		/// <summary>
		/// Speed in units per second, applied as velocity along +z every frame until a hit.
		/// </summary>
		public float moveSpeed = 5;
		/// <summary>
		/// Degrees per frame about x; Update does not scale it by deltaTime, so the spin rate
		/// follows the frame rate.
		/// </summary>
		public float rotSpeed = 5;
		public float scaleSpeed = 7;

		public Texture postHitTex;
		public Texture postHitDangerTex;

		/// <summary>
		/// The axe is placed this far on the -z side of the struck object's z. bossOffset does the
		/// same for the boss.
		/// </summary>
		public float targetOffset = 1;
		public float bossOffset = 3;

		/// <summary>
		/// Each Vector2 here is a (min, max) range that Random.Range samples once per debris piece.
		/// </summary>
		public Vector2 shatterUpForce = new Vector2 (400, 500);
		public Vector2 shatterFrontForce = new Vector2 (200, 300);
		public Vector2 explosionForce = new Vector2 (200, 250);
		public Vector2 torque = new Vector2 (30, 70);
		public float explosionRadius = 50;

		[HideInInspector]
		public Rigidbody rb;
		/// <summary>
		/// Set by the first handled contact. It stops Update's motion and makes every later Proxy
		/// call do nothing; BladeProxy also reads it.
		/// </summary>
		[HideInInspector]
		public bool hit = false;
		private GameController gc;
		private ButtonCanvas bc;
		private AudioSource aS;
		public AudioClip[] wallHitSound, woodHitSound, targetHitSound, dangerHitSound;
		public AudioClip swing, fireSwing;

		public GameObject woodParticles, wallParticles, targetParticles, bossParticle;

		/// <summary>
		/// Its x and y become the axe's x and y when it sticks; z comes from the struck object.
		/// </summary>
		public Vector3 clickPosition;

		void Start () {
			rb = GetComponent<Rigidbody> ();
			// The axe starts at scale 8. With scaleSpeed 7 at 60 fps, Update closes about 7/60 ≈
			// 12% of the remaining gap to 0.9 each frame.
			transform.localScale = new Vector3 (8, 8, 8);
			gc = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
			bc = GameObject.FindGameObjectWithTag ("ButtonCanvas").GetComponent<ButtonCanvas> ();
			aS = GetComponent<AudioSource> ();


			// If a BossParent-tagged object exists, the axe turns on its first great-grandchild
			// and plays fireSwing instead of swing.
			if (GameObject.FindGameObjectWithTag ("BossParent") != null) {
				transform.GetChild (0).transform.GetChild (0).transform.GetChild (0).gameObject.SetActive (true);
				aS.clip = fireSwing;
				aS.Play ();
			}
			else {
				aS.clip = swing;
				aS.Play ();
			}
		}

		void Update () {
			if (!hit) {
				transform.Rotate (new Vector3 (rotSpeed, 0f, 0f));
				// Velocity is rewritten every frame, so collisions cannot change the flight before
				// hit is set.
				rb.velocity = Vector3.forward * moveSpeed;
				Vector3 scaleTo = Vector3.Lerp (transform.localScale, new Vector3 (0.9f, 0.9f, 0.9f), Time.deltaTime * scaleSpeed);
				transform.localScale = scaleTo;
			}
		}

		/// <summary>
		/// Only Wall contacts are handled. spawn is the blade's transform, and the particles use
		/// its x and y at a fixed z of 3.
		/// </summary>
		public void ProxyOnCollisionEnter (GameObject other, Transform spawn) {
			if (other.gameObject.tag == "Wall" && !hit) {
				hit = true;
				rb.useGravity = true;
				rb.constraints = RigidbodyConstraints.None;
				Instantiate (wallParticles, new Vector3 (spawn.position.x, spawn.position.y, 3), Quaternion.identity);
				aS.Stop ();
				aS.clip = wallHitSound [Random.Range (0, wallHitSound.Length)];
				aS.Play ();
				Destroy (gameObject, 3);
                // If the wall object carries a HongBaoFloat, it is passed to the button canvas.
                HongBaoFloat hb = other.GetComponent<HongBaoFloat>();
                if(hb!= null)
                {
					bc.onHitHongbao(hb);
                }
			}
		}

		public void ProxyOnTriggerEnter (GameObject other) {
			if (other.gameObject.tag == "Wood" && !hit) {
				hit = true;
				transform.rotation = Quaternion.Euler (25, 0, 0);
				transform.position = new Vector3 (clickPosition.x, clickPosition.y, other.transform.position.z - targetOffset);
				rb.isKinematic = true;
				// The axe's grandparent is moved under the struck object's parent, so the axe
				// rides along with it. Sibling 1's BoxCollider becomes a trigger and is switched
				// off 0.05 s later by ColliderOff.
				transform.parent.parent = other.gameObject.transform.parent;
				transform.parent.GetChild (1).GetComponent <BoxCollider>().isTrigger = true;
				StartCoroutine (ColliderOff (transform.parent.GetChild(1).GetComponentInChildren <BoxCollider>()));
				print ("Wood");
				Instantiate (woodParticles, transform.GetChild (0).GetChild (0).position, Quaternion.identity);
				aS.Stop ();
				aS.clip = woodHitSound [Random.Range (0, woodHitSound.Length)];
				aS.Play ();
			}

			else if ((other.gameObject.tag == "Target" || other.gameObject.tag == "Danger") && !hit) {
				hit = true;
				transform.localScale = new Vector3 (1, 1, 1);
				// A danger hit sets lose, but only if the round is not already won. A target hit
				// adds 10 points.
				if (other.gameObject.tag == "Danger") {
					print ("DangertHit");
					if (!bc.win) {
						bc.lose = true;
						ADManager.Instance.IsAdReady("level_fail_mfzs");
					}
					// The sound plays from a separate temporary object, which is destroyed after
					// the clip's length.
					AudioSource aS2 = new GameObject ("HitSound").AddComponent <AudioSource>().GetComponent <AudioSource> ();
					aS2.clip = dangerHitSound [Random.Range (0, dangerHitSound.Length)];
					aS2.Play ();
					Destroy (aS2.gameObject, aS2.clip.length);
				}
				else {
					bc.AddScore (10);
					print ("TargetHit");
					AudioSource aS2 = new GameObject ("HitSound").AddComponent <AudioSource>().GetComponent <AudioSource> ();
					aS2.clip = targetHitSound [Random.Range (0, targetHitSound.Length)];
					aS2.Play ();
					Destroy (aS2.gameObject, aS2.clip.length);
				}
				transform.rotation = Quaternion.Euler (25, 0, 0);
				transform.position = new Vector3 (clickPosition.x, clickPosition.y, other.transform.position.z - targetOffset);
				rb.isKinematic = true;
				// Every Rigidbody under the struck object's parent, except Player-tagged ones,
				// becomes debris. Each piece is retextured, freed from its constraints, untagged
				// so no branch matches it again, pushed up and toward -z, exploded from its
				// parent's position, spun, and destroyed after 5 s.
				Rigidbody[] rbChildren = other.gameObject.transform.parent.transform.GetComponentsInChildren <Rigidbody>();
				for (int i = 0; i < rbChildren.Length; i++) {
					if (rbChildren[i].gameObject.tag != "Player") {
						if (rbChildren[i].gameObject.tag == "Danger") {
							rbChildren[i].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", postHitDangerTex);
						}
						else {
							rbChildren[i].GetComponent<MeshRenderer>().material.SetTexture("_MainTex", postHitTex);
						}
						rbChildren[i].useGravity = true;
						rbChildren[i].constraints = RigidbodyConstraints.None;
						rbChildren[i].tag = "Untagged";
						if (rbChildren[i].transform.parent.transform.parent != null) {
							rbChildren[i].transform.parent.transform.parent.tag = "Untagged";
						}
						// With the defaults, a piece gets 400–500 up, 200–300 back, 200–250
						// explosion force and 30–70 torque.
						float upForce = Random.Range (shatterUpForce.x, shatterUpForce.y);
						float frontForce = Random.Range (shatterFrontForce.x, shatterFrontForce.y);
						float expForce = Random.Range (explosionForce.x, explosionForce.y);
						float torqueAmount = Random.Range (torque.x, torque.y);
						rbChildren[i].AddForce (new Vector3 (0, upForce, -frontForce));
						rbChildren[i].AddExplosionForce (expForce, rbChildren[i].transform.parent.transform.position, explosionRadius);
						rbChildren[i].AddTorque (Vector3.up * torqueAmount);
						Destroy (rbChildren[i].gameObject, 5);
					}
				}
				// MovementScript components on the struck object or its ancestors are removed,
				// together with their iTween, unless dontDestroy is set.
				MovementScript[] ms = other.gameObject.GetComponentsInParent <MovementScript>();
				if (ms.Length > 0) {
					for (int i = 0; i < ms.Length; i++) {
						if (!ms[i].dontDestroy) {
							Destroy (ms[i].GetComponent <iTween>());
							Destroy (ms[i]);
						}
					}
				}
				// The axe holder attaches to the struck object's grandparent when one exists,
				// otherwise to its parent.
				if (other.transform.transform.parent.transform.parent != null) {
					transform.parent.parent = other.gameObject.transform.parent.transform.parent;
				}
				else {
					transform.parent.parent = other.gameObject.transform.parent;
				}
				transform.parent.GetChild (1).GetComponent <BoxCollider>().enabled = false;
				Instantiate (targetParticles, transform.GetChild (0).GetChild (0).position, Quaternion.identity);
				// Shakes the camera with magnitude 3 and roughness 7, no fade-in, and a 0.8 s
				// fade-out.
				EZCameraShake.CameraShaker.Instance.ShakeOnce (3f, 7f, 0f, 0.8f);

			}

			// This is a separate if, but hit is already set by the earlier branches, so it runs
			// only when none of them matched.
			if (other.gameObject.tag == "Boss" && !hit) {
				print ("BossHit");
				other.gameObject.GetComponentInParent <BossScript> ().health -= other.gameObject.GetComponentInParent<BossScript> ().damage;
				bc.bossSlider.value = other.gameObject.GetComponentInParent<BossScript> ().health;
				// The slider hides only at exactly 0; health that drops below 0 leaves it visible.
				if (bc.bossSlider.value == 0) {
					bc.bossSlider.gameObject.SetActive (false);
				}
		
				hit = true;
				transform.localScale = new Vector3 (1, 1, 1);
				transform.rotation = Quaternion.Euler (25, 0, 0);
				transform.position = new Vector3 (clickPosition.x, clickPosition.y, other.transform.position.z - bossOffset);
				rb.isKinematic = true;
				transform.parent.GetChild (1).GetComponent <BoxCollider>().enabled = false;
				transform.parent.parent = other.gameObject.transform.parent.transform.parent;
				Instantiate (targetParticles, transform.GetChild (0).GetChild (0).position, Quaternion.identity);

				AudioSource aS2 = new GameObject ("HitSound").AddComponent <AudioSource>().GetComponent <AudioSource> ();
				aS2.clip = targetHitSound [Random.Range (0, targetHitSound.Length)];
				aS2.Play ();
				Destroy (aS2.gameObject, aS2.clip.length);

				// A boss at zero health or below shatters like a target. It also plays a danger
				// sound, destroys every Player-tagged object in the scene and removes the movement
				// scripts.
				if (other.gameObject.GetComponentInParent<BossScript>().health <= 0) {
					Instantiate (bossParticle, other.transform.parent.position, Quaternion.identity);
					Rigidbody[] rbChildren = other.gameObject.transform.parent.transform.GetComponentsInChildren <Rigidbody>();
					for (int i = 0; i < rbChildren.Length; i++) {
						if (rbChildren[i].gameObject.tag != "Player") {
							rbChildren[i].useGravity = true;
							rbChildren[i].constraints = RigidbodyConstraints.None;
							rbChildren[i].tag = "Untagged";
							rbChildren[i].transform.parent.transform.parent.tag = "Untagged";
							float upForce = Random.Range (shatterUpForce.x, shatterUpForce.y);
							float frontForce = Random.Range (shatterFrontForce.x, shatterFrontForce.y);
							float expForce = Random.Range (explosionForce.x, explosionForce.y);
							float torqueAmount = Random.Range (torque.x, torque.y);
							rbChildren[i].AddForce (new Vector3 (0, upForce, -frontForce));
							rbChildren[i].AddExplosionForce (expForce, rbChildren[i].transform.parent.transform.position, explosionRadius);
							rbChildren[i].AddTorque (Vector3.up * torqueAmount);
							Destroy (rbChildren[i].gameObject, 5);
						}
					}
					AudioSource aS4 = new GameObject ("HitSound").AddComponent <AudioSource>().GetComponent <AudioSource> ();
					aS4.clip = dangerHitSound [Random.Range (0, dangerHitSound.Length)];
					aS4.Play ();
					Destroy (aS4.gameObject, aS4.clip.length);
					foreach (GameObject go in GameObject.FindGameObjectsWithTag ("Player")) {
						Destroy (go.gameObject);
					}
					MovementScript[] ms = other.gameObject.GetComponentsInParent <MovementScript>();
					if (ms.Length > 0) {
						for (int i = 0; i < ms.Length; i++) {
							if (!ms[i].dontDestroy) {
								Destroy (ms[i].GetComponent <iTween>());
								Destroy (ms[i]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Waits 0.05 s and then disables the given collider.
		/// </summary>
		IEnumerator ColliderOff (BoxCollider collider) {
			yield return new WaitForSeconds (.05f);
			collider.enabled = false;
		}
	}
}
