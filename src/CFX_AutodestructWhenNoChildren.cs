using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour {

	void Update() {
		// Checks if no children are found and destroys the object if so
		if(transform.childCount == 0){
			// An object that starts with no children is destroyed on its first Update.
			Destroy(gameObject);
		}
	}
}
