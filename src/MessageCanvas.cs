/*
 * Shows the level objective popup the first time each scene is played, pausing time and hiding the
 * HUD until OK resumes play. Whether it was shown is kept per scene build index under shownMsg
 * keys in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MessageCanvas : MonoBehaviour {

	[Header("Pop up Windows")]
	public GameObject HUD;
	public GameObject msgPopup;
	public Text msgHeading;
	public Text msgDescription;

	public string heading = "目标!";
	public string description = "找到并消灭所有的敌人";

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("shownMsg" + SceneManager.GetActiveScene ().buildIndex, 0) == 0) {
			PlayerPrefs.SetInt ("shownMsg" + SceneManager.GetActiveScene ().buildIndex, 1);
			showPopMsg (heading, description);
			pauseGame ();
		} else {
			OKButton ();
		}
	}


	public void OKButton () {
		SoundController.Sound.Click ();
		msgPopup.SetActive (false);
		resumeGame ();
	}

	public void WeaponsButton () {
		SoundController.Sound.Click ();
		msgPopup.SetActive (false);
		MainMenuNew.isWeaponPressed = true;
		// Time scale persists across scene loads, so it is reset before loading the menu. The
		// static flag makes the menu open on its weapons canvas.
		Time.timeScale = 1;
		SceneManager.LoadScene (0);
	}

	void showPopMsg (string heading, string description) {
		msgHeading.text = heading;
		msgDescription.text = description;
		msgPopup.SetActive (true);
	}

	public void pauseGame () {
		Time.timeScale = 0;
		HUD.SetActive(false);
	}

	public void resumeGame () {
		Time.timeScale = 1;
		HUD.SetActive(true);
	}

}
