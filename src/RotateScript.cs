/*
 * Spins an object each frame according to its RoataionType, with the Y rotation scaled by
 * GameManager.coolDownSpeed. RotateAndStop and InverseAndStop alternate turning and pausing
 * through chained Invoke calls with random delays. randdomSpeed only redraws Speed once a second,
 * and neither it nor SineRoation applies any rotation.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour {
	public RoataionType Type;
	public Vector3 Speed;
	private bool Rot;
	void Start () {
		switch (Type) {
		case RoataionType.RotateAndStop:
			Rot = true;
			Invoke ("Stop",Random.Range(0f,2f));
			break;
		// Rot starts false here, so the object stays still until Play1 runs 0.3 to 0.5 s after the
		// first Stop1.
		case RoataionType.InverseAndStop:
			Invoke ("Stop1",Random.Range(0f,2f));
			break;
		case RoataionType.randdomSpeed:
			InvokeRepeating ("Rand",1f,1f);
			break;
		default:
			break;
		}
	}
	void Rand(){
		Speed = new Vector3 (0,(float)Random.Range(20,80),0);
	}

	// Update is called once per frame
	void Update () {
		switch (Type) {
		case RoataionType.JustRotation:
            transform.Rotate(Time.deltaTime * Speed.x, Time.deltaTime * Speed.y * GameManager.coolDownSpeed, Time.deltaTime * Speed.z);
            break;
		case RoataionType.RotateAndStop:
			if (Rot) {
                transform.Rotate (Time.deltaTime * Speed.x, Time.deltaTime * Speed.y * GameManager.coolDownSpeed, Time.deltaTime * Speed.z);
			}
			break;
		case RoataionType.InverseAndStop:
			if (Rot) {
				// The Y speed is redrawn every frame between 20 and 79 (the integer Range excludes
				// 80) and multiplied by dir, which Stop1 flips at each pause.
				transform.Rotate (Time.deltaTime * Speed.x, Time.deltaTime * Random.Range(20,80) * dir * GameManager.coolDownSpeed, Time.deltaTime * Speed.z);
			}
			break;
		case RoataionType.SineRoation:
				
			break;
		case RoataionType.randdomSpeed:

			break;
		default:
			break;
		}

	}
	void Stop(){
		Rot = false;
		Invoke ("Play",Random.Range(0f,2f));
	}
	void Play(){
		Rot = true;
		Invoke ("Stop",Random.Range(0f,2f));
	}
	void Stop1(){
		Rot = false;
		dir = -dir;
		Invoke ("Play1",Random.Range(0.3f,0.5f));
	}
	void Play1(){
		Rot = true;
		Invoke ("Stop1",Random.Range(3f,3.5f));
	}
	public int dir = 1;
}
