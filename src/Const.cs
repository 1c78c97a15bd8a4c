/*
 * Holds one static level count, 148, readable without any component instance.
 */
using UnityEngine;

public class Const : MonoBehaviour {
	public static int totalLevel = 148;

}
