using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Timers = FairyGUI.Timers;

/// <summary>
/// Loads scenes in build order, one every five seconds, 50 times in total. The object survives each
/// load so the timer keeps running.
/// </summary>
public class TestChangeScene : MonoBehaviour {


    int index = 1;
	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);
        SceneManager.LoadScene(index);

        Timers.inst.Add(5, 50, changeScene);
	}

    void changeScene(object param)
    {
        index++;
        SceneManager.LoadScene(index);
    }
    
	
	// Update is called once per frame
	void Update () {
		
	}
}
