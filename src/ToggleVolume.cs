/*
 * Mutes or unmutes all audio through the global AudioListener volume, saving the choice as
 * isVolumeOff 1 or 0 and updating a label and icon to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleVolume : MonoBehaviour {

	public bool isText;
	public Text SoundTxt;

	public Image SoundImg;

	public static bool mute = false;

	public Sprite volumeOff;
	public Sprite volumeOn;
	string isVolumeOff = "isVolumeOff";

	// Use this for initialization
	void Start () {
		// A missing key counts as sound on.
		if (PlayerPrefs.GetInt (isVolumeOff, 0) == 0) {
			AudioListener.volume = 1;
			SoundTxt.text = "是";
			SoundImg.sprite = volumeOn;
		} else {
			AudioListener.volume = 0;
			SoundTxt.text = "否";
			SoundImg.sprite = volumeOff;
		}
	}
	
	public void toggleVolume() {
		// Flips the saved value, so on a fresh install the first toggle mutes.
		if (PlayerPrefs.GetInt (isVolumeOff, 0) == 1) {
			PlayerPrefs.SetInt (isVolumeOff, 0);
			AudioListener.volume = 1;
			SoundTxt.text = "是";
			SoundImg.sprite = volumeOn;
		} else {
			PlayerPrefs.SetInt (isVolumeOff, 1);
			AudioListener.volume = 0;
			SoundTxt.text = "否";
			SoundImg.sprite = volumeOff;
		}
	}

}
