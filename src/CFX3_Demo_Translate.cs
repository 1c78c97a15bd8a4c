/*
 * Gives the object a random starting orientation, masked per axis by rotation, then moves it each
 * frame along its local axis at speed units per second.
 */
using UnityEngine;

public class CFX3_Demo_Translate : MonoBehaviour {

	public float		speed = 30;
	public Vector3		rotation = Vector3.forward;
	public Vector3		axis = Vector3.forward;
	public bool			gravity;

	private Vector3		dir;

	// Use this for initialization
	void Start () {
		dir = new Vector3(Random.Range(0,360), Random.Range(0,360), Random.Range(0,360));
		// Scaling by the default forward vector keeps only the random z angle.
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
