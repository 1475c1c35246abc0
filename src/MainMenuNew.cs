/*
 * Runs the main menu, switching between the menu, level and weapon canvases and showing the cash
 * kept in Prefs, which it redraws every frame. Two static flags let another scene ask for the
 * level or weapon canvas to open on arrival; Start consumes them and clears them. Weapon
 * purchases, free cash and locked levels go through external ad or payment calls. The weapon name
 * saved under QLWQ and the adType field record what to grant when VideoCall or CallPay is later
 * invoked. Starting a level stores a scene build index in LastLevel, which startGame then loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuNew : MonoBehaviour {

	public GameObject menuCanvas;
	public GameObject levelCanvas;
	public GameObject weaponCanvas;
	public GameObject settingsPanel;

	public Button playScene;
	public  Button backButton;
	public  Button quitButton;

	// if the main menu should be opened with the weapons or level canvas active
	public static bool isNextPressed = false;
	public static bool isWeaponPressed = false;

	public Text cashtext;
	private int cash;

	public bool deletePrefs;
	public GameObject deleteButton;

	[Header("Weapon Info")]
	// To display weapon details
	public Text weaponName;

	public Image displayImage;

	public GameObject weaponPrice;

	public Button buyButton;

	public Button equipBtn;
	public Sprite equipedImg;
	public Sprite equipImg;

	// For selecting weapon
	public Image[] buttonImages;

	// Holds all weapons information
	private WeaponsInfo weaponsInfo;

	// current selected weapon
	private Weapon selectedWeapon;

	// rewarded coins
	public int rewardedCoins = 20;

	public Text rewardMsg;

	public GameObject moreBtn;

	[Header("Pop up Windows")]
	// Initialize Popup windows
	public GameObject exitPopup;

	public GameObject msgPopup;
	public Text msgHeading;
	public Text msgDescription;

	public GameObject FreeGlodBtn;
	public GameObject GameSplash;

	public int tmpLvl = 1;

	// Use this for initialization
	void Start () {
		MusicController.Music.BG_menu ();
        MusicController .Music.fullVolume();

		// The order of this asset's weapons array defines the weapon indices used by Prefs keys
		// and by buttonImages.
		weaponsInfo = Resources.Load ("Data/Weapons/WeaponsInfo") as WeaponsInfo;
		playScene.gameObject.SetActive (false);
		settingsPanel.SetActive (false);

		cash = Prefs.Instance.CurrentCash;
		Time.timeScale = 1;

		// if the main menu should be opened with the weapons or level canvas active
		if (isNextPressed) {
			openLevelCanvas ();
		}
		if (isWeaponPressed) {
			openWeaponCanvas ();
		}

		// moreBtn stays visible only on one channel. FreeGlodBtn shows for one game type, and
		// always on that same channel.
		if (ExternalAndroidController.Inter.TheChannel != "oppo")
        {
			moreBtn.SetActive(false);
		}
		if (ExternalAndroidController.Inter.G_gameType != ExternalAndroidController.GameType.GUANGGAOBAO)
        {
			FreeGlodBtn.SetActive(false);
		}
        if (ExternalAndroidController.Inter.TheChannel == "oppo")
        {
			FreeGlodBtn.SetActive(true);
        }
        // GameSplash stays up only when GetOnFirstOpenScene(1) reports true.
        if (!ExternalAndroidController.Inter.GetOnFirstOpenScene(1))
        {
			GameSplash.SetActive(false);
        }
	}

	void Update () {
		// While deletePrefs is ticked, each frame sets cash to tmpLvl, marks level tmpLvl as not
		// complete and shows the delete button.
		if (deletePrefs) {
			Prefs.Instance.CurrentCash = tmpLvl;
			PlayerPrefs.SetInt("complete" + tmpLvl, 0);
			deleteButton.SetActive(true);
		} else
			deleteButton.SetActive(false);

		// Cash is read again every frame, so changes made through Prefs elsewhere appear on the
		// next frame.
		cash = Prefs.Instance.CurrentCash;
		cashtext.text = cash.ToString ();
	}

	// LEVEL
	void openLevelCanvas(){
		levelCanvas.SetActive(true);
		menuCanvas.SetActive (false);
		backButton.gameObject.SetActive (true);
		// Cleared so the next menu load opens on the main canvas unless another scene sets the
		// flag again.
		isNextPressed = false;
	}

	// open weapons page
	void openWeaponCanvas(){
		weaponCanvas.SetActive(true);
		menuCanvas.SetActive (false);
		backButton.gameObject.SetActive (true);
		quitButton.gameObject.SetActive (false);
		isWeaponPressed = false;
	}

	public void defaultWeapon (){

		// SelectedWeapon is an index into weaponsInfo.weapons and defaults to 0.
		selectedWeapon = weaponsInfo.weapons [Prefs.Instance.SelectedWeapon];
		WeaponBtn_OnClick (selectedWeapon);
		ExternalAndroidController.Inter.ObAd ();
		ExternalAndroidController.Inter.OBQR ("0");
	}
	///////////////
	// Weapons ////
	///////////////

	public void WeaponBtn_OnClick(Weapon weapon){
		SoundController.Sound.Click ();

		SelectWeapon(weapon);
	}

	void SelectWeapon(Weapon weapon){

		// set all button images color to white
		for (int i = 0; i < buttonImages.Length; i++) {
			buttonImages[i].color = Color.white;
		}

		// buttonImages must follow the order of weaponsInfo.weapons, since the tinted button is
		// picked by the weapon's index there.
		selectedWeapon = weapon;
		displayImage.sprite = selectedWeapon.weaponImage;
		weaponName.text = selectedWeapon.weaponName;

		// set image button color to red
		buttonImages[weaponsInfo.IndexOf(selectedWeapon)].color = Color.red;

		// Weapon 0 counts as owned by default, so it shows Equip with no price.
		if (!Prefs.Instance.HasWeapon (weaponsInfo.IndexOf(selectedWeapon))) {
			weaponPrice.SetActive (true);
			weaponPrice.gameObject.GetComponentInChildren<Text>().text = selectedWeapon.price.ToString();
			buyButton.gameObject.SetActive (true);
			equipBtn.gameObject.SetActive (false);
		}
		else {
			buyButton.gameObject.SetActive (false);
			weaponPrice.SetActive (false);
			equipBtn.gameObject.SetActive (true);
		}
	}

	public void BuyWeaponBtn_OnClick (){
		SoundController.Sound.Click ();

        if (!Prefs.Instance.HasWeapon(weaponsInfo.IndexOf(selectedWeapon)))
        {
			// Ownership is not granted here: the weapon name is stored under QLWQ so CallPay can
			// grant it once the external purchase calls back.
			ExternalAndroidController.Inter.OBLB ("WeaponStore");
			PlayerPrefs.SetString ("QLWQ", selectedWeapon.weaponName);
		}
	}

	public void VideoCallWeaponBtn_OnClick() {

		if (!Prefs.Instance.HasWeapon(weaponsInfo.IndexOf(selectedWeapon)))
        {
			ExternalAndroidController.Inter.ObAd ("1");
			// adType tells VideoCall which reward to grant when the ad completes.
			adType = "Weapon";
			PlayerPrefs.SetString ("QLWQ", selectedWeapon.weaponName);
		}
	}

	public void CallPay() {
		Debug.Log(PlayerPrefs.GetString ("QLWQ"));
		// Maps the stored name to an index, writes the HasWeaponNumber key that Prefs.HasWeapon
		// reads, then selects that weapon. For example, AK47 sets HasWeaponNumber2 to 1 and
		// SelectedWeapon to 2. Any other name grants nothing, while the buttons below switch to
		// Equip in every case.
		switch (PlayerPrefs.GetString ("QLWQ")) {
		default:
			break;
		case "MP5":
			PlayerPrefs.SetInt ("HasWeaponNumber1", 1);
			Prefs.Instance.SelectedWeapon = 1;
			break;
        case "AK47":
            PlayerPrefs.SetInt("HasWeaponNumber2", 1);
            Prefs.Instance.SelectedWeapon = 2;
            break;
        case "M4":
            PlayerPrefs.SetInt("HasWeaponNumber3", 1);
            Prefs.Instance.SelectedWeapon = 3;
            break;
        }
			buyButton.gameObject.SetActive (false);
			weaponPrice.SetActive (false);
			equipBtn.gameObject.SetActive (true);
			equipBtn.image.sprite = equipImg;
			cashtext.text = cash.ToString();
    }

	bool BuyWeapon (Weapon weapon){
		
		// The price is deducted only when cash covers it. Otherwise nothing changes and false is
		// returned.
		if (Prefs.Instance.CurrentCash >= weapon.price) {
			Prefs.Instance.SetHasWeaponStatus (weaponsInfo.IndexOf (weapon), true);
			Prefs.Instance.CurrentCash -= weapon.price;
			return true;
		}
		else { 
			return false;
        }
	}

	// set selected weapon in prefs
	public void equipWeapon() {
        Debug.Log(selectedWeapon);
        Prefs.Instance.SelectedWeapon = weaponsInfo.IndexOf (selectedWeapon);
    }

	/////////////////
	// Level ////
	////////////////
	public void Game (int level){
		SoundController.Sound.Click ();

		// Level 1 is always open. Any other level needs a nonzero complete key; without one, an ad
		// is requested and the level number is saved for CallUnlockLevel.
		if (level != 1 && PlayerPrefs.GetInt ("complete" + level) == 0) {
			ExternalAndroidController.Inter.ObAd ("1");
			adType = "UnlockLevel";
			PlayerPrefs.SetInt ("UnlockLevelNumber", level);
		}
		else {
			// LastLevel holds the build index startGame loads, one above the level number: level 3
			// loads scene 4.
			PlayerPrefs.SetInt ("LastLevel", level + 1);
			LevelSelection.selectedLvlIdx = level + 1;
			playScene.gameObject.SetActive (true);
		}
			
	}
	public void settingsBtn(bool value){
		SoundController.Sound.Click ();
		settingsPanel.SetActive (value);
	}

	public void startGame(GameObject Load) {
        SoundController.Sound.Click();
        // The async operation is kept in LevelPageOther.Asy, and Load is the loading screen shown
        // while the scene loads.
        LevelPageOther.Asy = SceneManager.LoadSceneAsync(PlayerPrefs.GetInt("LastLevel"));
        Load.SetActive(true);
        LevelPageOther.Asy.allowSceneActivation = true;
	}

	public void Rateus (){
		SoundController.Sound.Click ();
		string packageName = "";

		Application.OpenURL (packageName);
	}

	public void MoreGames() {
		SoundController.Sound.Click ();
	}

	public void DeletePrefs(){
		SoundController.Sound.Click ();
		PlayerPrefs.DeleteAll ();
		Debug.Log("Prefs Deleted");
	}

	//Pop up Scripts
	// Quit
	public void Quit () {
		exitPopup.SetActive (true);
		exitPopup.GetComponentInChildren<Animator> ().Play ("RatePopupIn");
	}

	public void YesButton () {
		Application.Quit ();
	}

	public void NoButton () {
		exitPopup.SetActive (false);
	}

	// Msg Popup
	public void OKButton () {
		msgPopup.SetActive (false);
	}

	void showPopMsg (string heading, string description) {
		msgHeading.text = heading;
		msgDescription.text = description;
		msgPopup.SetActive (true);
	}


	/////// REWARDED VIDEO

	void ShowVideoAd () {
	}

	void CheckVideoAvailability () {
	}

	void RewardCoins () {
		// Adds rewardedCoins, 20 unless changed in the Inspector, and confirms with the message
		// popup.
		Prefs.Instance.CurrentCash += rewardedCoins;
		string heading = "祝贺你!";
		string description = "您的奖励成功添加";
		showPopMsg (heading, description);
	}

	void hideMsg() {
		rewardMsg.gameObject.SetActive (false);
	}

	public void ShowRewardedAd()
    {
    }

	private void HandleShowResult()
    {
    }

	public void MoreGame() {
		ExternalAndroidController.Inter.UserDefined("MoreGame", "0");
	}

	public void FreeGlod() {
		ExternalAndroidController.Inter.ObAd("1");
		adType = "FreeGlod";
	}

	private string adType;

	public void VideoCall() {
		// Acts on the reward set by the last ad request. FreeGlod adds 100 cash, Weapon grants
		// through CallPay, UnlockLevel messages the object named LevelCanvas, and any other value
		// does nothing.
		if (adType == "FreeGlod")
        {
			Prefs.Instance.CurrentCash += 100;
			Debug.Log(Prefs.Instance.CurrentCash);
		}
		else if(adType == "Weapon")
        {
			CallPay();
		}
		else if (adType == "UnlockLevel")
        {
			GameObject.Find("LevelCanvas").SendMessage("CallUnlockLevel");
        }
	}
}
