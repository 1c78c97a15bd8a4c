/*
 * Runs the main menu. Start shows the next stage and best score, schedules a crack, sound and
 * camera-shake effect, and subscribes to events that OnDestroy later removes. The static
 * GameController.uiDisabled flag is set by the "ShowExit2" event and cleared by "CloseExit2".
 * While it is set, Update shows maskPanel and skips the mute check. Play and BackHome load other
 * scenes and then dispatch "RemoveEvent".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AxeHit
{
public class MainMenu : MonoBehaviour {

	public Text txtCoin;
	public Text txtCash;
	public Text stageNow;
	public Text bestScore;
	public AudioClip axeHitSound;
	public AudioSource axeAs;
	public GameObject ExitPanel;
	public float axeSoundAfter;
	public Button muteButton;
	public Sprite mute, unmute;
	private GameObject crack;
	public GameObject maskPanel;
	/// <summary>
	/// One past the number of passed stages; Play uses it to pick the scene.
	/// </summary>
	private int currStage;
	
	void Start ()
	{
		GameController.uiDisabled = false;
        // Moves this object up 50 world units once at startup.
        transform.position += Vector3.up *50;

        
		HongbaoMainUI hongbao = new HongbaoMainUI();

		crack = GameObject.Find ("Crack");
		// Stays hidden until AxeHitSound runs axeSoundAfter seconds later.
		crack.SetActive (false);

		// With no "Passed" value stored, this gives stage 1.
		currStage = GameData.GetInt ("Passed", 0) + 1;
		stageNow.text = "关卡" + currStage;

		bestScore.text = "" + GameData.GetInt ("BestScore", 0);
        Invoke("AxeHitSound", axeSoundAfter);

		// Adding 0 leaves the amount unchanged.
		ButtonCanvas.AddGold (0);

		EventManager.GetInstance.AddEventListener("ShowExit2", ShowExit);
		EventManager.GetInstance.AddEventListener("CloseExit2", CancelExit);
		EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
		
		EventManager.GetInstance.AddEventListener(MainEventName.MAIN_UPDATE_GOLD, UpdateGold);
		// Fills the gold texts at once rather than waiting for the first MAIN_UPDATE_GOLD event.
		UpdateGold();
	}

	public void ShowExit(object o)
	{
		GameController.uiDisabled = true;
	}
	public void CancelExit(object o)
	{
		GameController.uiDisabled = false;
	}

	public void BackMenu(object o)
	{
		BackHome();
	}

	private void UpdateGold(object o = null)
    {
        txtCoin.text = $"{MainManager.Instance.MainGold}";
        // Formats the cash equivalent with two decimals.
        txtCash.text = $"约{MainManager.CashOfGold(MainManager.Instance.MainGold):F2}元";
    }

	void OnDestroy()
	{
		EventManager.GetInstance.RemoveEventListener("ShowExit2", ShowExit);
		EventManager.GetInstance.RemoveEventListener("CloseExit2", CancelExit);
		EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
		EventManager.GetInstance.RemoveEventListener(MainEventName.MAIN_UPDATE_GOLD, UpdateGold);
	}
	void AxeHitSound() {
		crack.SetActive (true);
		axeAs.clip = axeHitSound;
		axeAs.volume = 0.6f;
		axeAs.Play ();
		axeAs.loop = false;
		EZCameraShake.CameraShaker.Instance.ShakeOnce (3, 7, 0, 0.8f);
	}
	void Update () {

        // SetActive is called only when the state differs, so the panel is not toggled every
        // frame.
        if (maskPanel.activeSelf != GameController.uiDisabled)
        {
            maskPanel.SetActive(GameController.uiDisabled);
        }
		// While the UI is disabled, the mute sprite and volume are not refreshed.
		if (GameController.uiDisabled) return;
		CheckSound ();

	}


	public void Play () {
        ADManager.Instance.OpenAd("banner");
       
        IconManager.Instance.CloseIcons();
		// The scene name is whatever GameTables maps the current stage number to.
		SceneManager.LoadScene ("" + GameTables.inst.GetStageId(currStage));
		EventManager.GetInstance.DispatchEvent("RemoveEvent", null);
    }

	public void LeaderboardUI () {

			Debug.Log ("Servicemanager._servicemanager.ShowLeaderBoard();");
	
	}

	/// <summary>
	/// Toggles between 0 and 1. Any other stored value is left unchanged. CheckSound applies the
	/// result on a later frame.
	/// </summary>
	public void MuteUnmute () {
		if (GameData.GetInt ("Mute", 0) ==0) {
			GameData.SetInt ("Mute", 1);
		}else if (GameData.GetInt ("Mute", 0) ==1) {
			GameData.SetInt ("Mute", 0);
		}
	}

	public void BackHome () {

		// Background-music objects are destroyed so they do not carry over into the next scene.
		BGMusic[] allMusic = FindObjectsOfType<BGMusic> ();
		foreach (BGMusic music in allMusic) {
			Destroy (music.gameObject);
		}
        TimeManager.Instance.GetSaveTime("ftdzz");
        ADManager.Instance.CloseAd("banner");
        // LoadScene completes after this frame, so the calls below still run from this menu.
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");

        ADManager.Instance.OpenAd("game_out");
		EventManager.GetInstance.DispatchEvent("RemoveEvent", null);
	}

	private void CheckSound () {
		if (GameData.GetInt ("Mute", 0) == 0) {
			AudioListener.volume = 1;
			muteButton.GetComponent <Image> ().sprite = unmute;
		}
		else {
			AudioListener.volume = 0;
			muteButton.GetComponent <Image> ().sprite = mute;
		}
	}
}
}
