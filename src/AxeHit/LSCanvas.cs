/*
 * Drives the level-select screen from persisted GameData integers keyed "0", "1", …, where 1 marks
 * a level as unlocked. Start marks key "0" so the first level opens by default. Every frame,
 * Update redraws each button in allLevels from those keys and applies the stored mute flag.
 * UnlockAll writes the keys, and LevelLoad clears the score before loading a scene by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace AxeHit
{
public class LSCanvas : MonoBehaviour {

	public GameObject[] allLevels;
	public Sprite unlocked;
	public Sprite locked;

	void Start () {
		GameData.SetInt ("0", 1);  // Default

		
	}
	void Update () {

		CheckLevels ();

		if (Input.GetKeyDown (KeyCode.D)) {
			GameData.DeleteAll ();
		}

		CheckSound ();

	}

	private void CheckLevels () {

		for (int i=0; i < allLevels.Length; i++) {
			// A stored 1 enables the button, and 0 greys it out. Any other value leaves the
			// visuals as they were, but the label is still set below.
			if (GameData.GetInt (i.ToString (), 0) == 1) {
				allLevels [i].GetComponent<Button> ().interactable = true;
				allLevels [i].GetComponent<Image> ().sprite = unlocked;
				allLevels [i].GetComponentInChildren<Text> ().enabled = true;
				allLevels [i].GetComponent<Animator> ().enabled = true;
			} else if (GameData.GetInt (i.ToString (), 0) == 0) {
				allLevels [i].GetComponent<Image> ().sprite = locked;
				allLevels [i].GetComponentInChildren<Text> ().enabled = false;
				allLevels [i].GetComponent<Button> ().interactable = false;
				allLevels [i].GetComponent<Animator> ().enabled = false;	
			}	
			// Labels are one-based, so index 0 shows "1".
			allLevels [i].GetComponentInChildren<Text> ().text = (i + 1).ToString ();
		}

	}

	public void UnlockAll () {
		for (int i=0; i < allLevels.Length; i++) {
			GameData.SetInt (i.ToString (), 1);
		}
	}

	public void LevelLoad (string number) {
		GameData.SetInt ("Score", 0);
		SceneManager.LoadScene (number);
	}

	public void Back () {
        ADManager.Instance.CloseAd("banner");
		IconManager.Instance.OpenIcons ();
		SceneManager.LoadScene("MainMenu");
    }

	// Mute //
	private void CheckSound () {
		// The "Mute" flag is read every frame, so a change elsewhere takes effect on the next
		// Update.
		if (GameData.GetInt ("Mute", 0) == 0) {
			AudioListener.volume = 1;
		}else {
			AudioListener.volume = 0;
		}
	}

}
}
