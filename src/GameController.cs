using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using ChartboostSDK;

public class GameController : MonoBehaviour 
{
	[Header ("Canvas Gameobjects")]
	public GameObject
		HUD;
	public GameObject
		gameOver;
	public GameObject
		gameWin;
	public GameObject
		loading;
	public GameObject
		pausePanel;
	[Header ("Text Objects")]
	// Text displayed when Player lose the game while Playing field
	public Text // Text on Gameover screen
		gameOverText;
	public Text // Text on Win screen
		winCash,totalCash;

	public Text // Display hit points on Gameover screen
		healthText;
	public Text // Display remaining enemies on Gameover screen
		enemiesText;
	public Text // Display amount of ammo left
		ammo_bulletsText;
	// FPSPlayer component

	public FPSPlayer 
		FPSPlayerComponent;

	
	//  Reference to GameController.
	private static GameController 
		myInstance;
	public int winReward;


	public static GameController Instance
	{ 
		get
		{        
			if (myInstance == null) 
			{
				myInstance = FindObjectOfType (typeof(GameController)) as GameController;
			}
			return myInstance;
		}
	}
	
	
	// Bool for gameover
	private bool 
		isGameover = false;

	// Public variables to set ammo numbers
	public static int 
		bulletsLeft;
	public static int 
		ammoLeft;
	

	private AI[] 
		npcAIs; //  Array for AI of NPC
	private int 
		totalEnemies; // Total number human that present at the scene
	private int 
		deadEnemies;  // Count number human dead from the scene
	
	private WeaponsInfo 
		weaponsInfo;		//  Weapons info reference.
	
	
	
	private void Awake()
	{
		Chartboost.cacheInterstitial( CBLocation.Default );

		weaponsInfo = Resources.Load( "Data/Weapons/WeaponsInfo" ) as WeaponsInfo;

		// disable gameover canvas object
		gameOver.SetActive(false);	
		// set isGameover flag to false
		isGameover = false;
		// The AI list is gathered once in Awake, so enemies spawned later are neither counted nor
		// subscribed.
		npcAIs = FindObjectsOfType<AI>();
	}
	
	/// <summary>
	/// Subscribing here relies on Awake having filled npcAIs; OnDisable removes the handlers so a
	/// destroyed controller is not called.
	/// </summary>
	private void OnEnable()
	{
		SubscribeNPCDeath();
	}
	
	private void OnDisable()
	{
		UnsubscribeNPCDeath();
	}
	
	/// Death events subscription.
	private void SubscribeNPCDeath()
	{
		foreach( AI ai in npcAIs )
		{
			ai.Died += OnNPCDied;
		}
	}
	
	/// Death events unsubscribing.
	private void UnsubscribeNPCDeath()
	{
		foreach( AI ai in npcAIs )
		{
			ai.Died -= OnNPCDied;
		}
	}
	
	/// Deadth event actions.
	private void OnNPCDied( object sender, EventArgs e )
	{
		// incremental count dead enemies
		deadEnemies ++;
	}
	
	
	void Start()
	{
		MusicController.Music.lowVolume();
		// setup weapon based on WeaponsInfo SO
		SetupWeapon();
		
		// Select weapon
		SelectWeapon();
		
		// Setup enemies count
		totalEnemies = npcAIs.Length;
	}
	
	
	void Update()
	{
		// Sprint follows the held input every frame, so releasing the button stops sprinting on
		// the next frame.
		FPSPlayerComponent.FPSWalkerComponent.sprintActive = FPSPlayerComponent.InputComponent.sprintHold;
		
		// Set gameover property if player's hit points are 0.0 or below
		if(FPSPlayerComponent.HitPoints < 1)
		{
			// isGameover makes each ending fire once; without it Invoke would be queued again
			// every frame.
			if (!isGameover) 
			{
				isGameover = true; 
				gameOverText.text = "你死了";
				Invoke ("GameOver", 2.0f);
			}
		}
		
		// The level ends only when both the loaded magazine and the reserve are empty.
		if(bulletsLeft <= 0 && ammoLeft <= 0)
		{
			if (!isGameover) 
			{
				// With 100 or more cash the player is offered a bullet purchase instead of a game
				// over; ReloadGame clears the flag if they continue.
				if (Prefs.Instance.CurrentCash >=100) {
					GameObject.Find ("ButtonPad").GetComponent<ButtonPad> ().ShowAddBulletBtn ();

				} else {
					Invoke ("GameOver", 2.0f);
				}
				// The flag is set even when the purchase button is shown, so enemy kills cannot
				// complete the level while that choice is open.
				isGameover = true;
				gameOverText.text = "没有弹药";

			}
		}
		
		
		// With no AI in the scene both counts are 0, so the level completes 2 seconds after it
		// starts.
		if (deadEnemies >= totalEnemies)
		{
			if (!isGameover)
			{
				isGameover = true;
				Invoke ("LevelComplete", 2.0f);
			}	
		}
		
		
		
		// Set texts on gameover canvas gameobject
		healthText.text = ((int)FPSPlayerComponent.HitPoints).ToString();
		ammo_bulletsText.text = bulletsLeft.ToString() + " \\ " + ammoLeft.ToString ();
		enemiesText.text = deadEnemies.ToString () + " \\ " + totalEnemies.ToString ();
		
		
		// change colors on low ammo
		if (ammoLeft <= 10) {
			ammo_bulletsText.color = Color.red;
		} 
		else if (ammoLeft <= 20) {
			ammo_bulletsText.color = Color.yellow;
		}
		else 
		{
			ammo_bulletsText.color = Color.white;
		}
		
		
		
		// change color on low hit points
		if (FPSPlayerComponent.HitPoints <= 20) {
			healthText.color = Color.red;
		}
	}
	
	void GameOver()
	{   
		// enable gameover canvas object
		gameOver.SetActive(true);
		
		// disable hud
		HUD.SetActive(false);
		if (!Prefs.Instance.IsNoAdsPurchased) {
			Invoke ("showAd",1.5f);
		}
		ExternalAndroidController.Inter.ObAd ("2");
	}
	
	void LevelComplete()
	{


		var level = LevelSelection.selectedLvlIdx;
		
		/// Level complete
		if(PlayerPrefs.GetInt ("complete"+ level, 0) == 0 && level <= 5){
			PlayerPrefs.SetInt ("complete"+ level, 1);
		}
		winCash.text = "奖金\t\t\t"+winReward; 
		
		
		// The reward is added every time LevelComplete runs, even when the level was already
		// completed.
		Prefs.Instance.CurrentCash += winReward; 
		totalCash.text = Prefs.Instance.CurrentCash.ToString();
		
		
		// enable win canvas object
		gameWin.SetActive(true);
		// disable hud
		HUD.SetActive(false);
		ExternalAndroidController.Inter.ObAd ("2");
	}
	
	void showAd()
	{
		if (Chartboost.hasInterstitial (CBLocation.Default)) {
			Debug.Log ("Showing chartboost interstitial.");
			Chartboost.showInterstitial (CBLocation.Default);
		} else {
			///chartbost interstitial not available.
		}
		
		
	}
	
	public void Quit(){
		SoundController.Sound.Click ();
		Application.Quit();
	}
	
	public void Menu()
	{
		SoundController.Sound.Click ();
		MainMenuNew.isNextPressed = false;
		
		// The time scale is restored before a scene load because a pause leaves it at 0 and it
		// carries into the next scene.
		Time.timeScale = 1.0f;
		// Load main menu scene
		SceneManager.LoadScene(1);
	}
	
	public void Next()
	{	
		
		SoundController.Sound.Click ();
		MainMenuNew.isNextPressed = true;
		Time.timeScale = 1.0f;
		
		// Load main menu scene
		SceneManager.LoadScene(1);
	}
	
	public void Restart()
	{	
		
		SoundController.Sound.Click ();
		MainMenuNew.isNextPressed = false;
		
		Time.timeScale = 1.0f;
		
		loading.SetActive (true);
		// Restart waits 1 second so the loading panel is visible before the scene reloads.
		Invoke ("startScene", 1.0f);
		
	}
	
	public void pauseGame()
	{
		
		SoundController.Sound.Click ();
		Time.timeScale = 0;
		pausePanel.SetActive (true);
		HUD.SetActive (false);
		ExternalAndroidController.Inter.ObAd ();
		
	}
	
	public void resumeGame()
	{
		
		SoundController.Sound.Click ();
		
		Time.timeScale = 1;
		pausePanel.SetActive (false);
		HUD.SetActive (true);
		
	}
	
	
	private void SetupWeapon()
	{
		// The saved weapon index must be within the weapons list, or this throws.
		var weapon = weaponsInfo.weapons[Prefs.Instance.SelectedWeapon];
		
		// Find regular weapon
		var weaponBehavior = GetWeaponBehavior( weapon.name );
		
		// If found, then setup
		if( weaponBehavior != null )
		{
			weaponBehavior.BulletsLeft = weapon.magazineSize;
			weaponBehavior.bulletsPerClip = weapon.magazineSize;
			weaponBehavior.bulletsToReload = weapon.magazineSize;
			weaponBehavior.Ammo = weapon.ammo;
			weaponBehavior.damage = (int)weapon.damage;
			weaponBehavior.shotSpread = weapon.inaccuracy;
		}
	}
	
	private WeaponBehavior GetWeaponBehavior( string name )
	{
		// Iterate through weapons
		for( int weaponIterated = 0; weaponIterated < FPSPlayerComponent.PlayerWeaponsComponent.weaponOrder.Length; weaponIterated ++ )
		{
			// Cache weapon
			var weapon = FPSPlayerComponent.PlayerWeaponsComponent.weaponOrder[weaponIterated];
			
			// If found
			if( weapon != null && weapon.name == name )
			{
				// Return
				return weapon.GetComponent<WeaponBehavior>();
			}
		}
		// Returns null when no weapon in weaponOrder has that name; callers then skip setup.
		return null;
	}
	
	private void SelectWeapon()
	{
		// Cache weapon
		var weapon = weaponsInfo.weapons[Prefs.Instance.SelectedWeapon];

		// Find weapon on scene
		var weaponBehavior = GetWeaponBehavior( weapon.name );
		
		// If found
		if( weaponBehavior != null )
		{
			// Select weapon
			StartCoroutine( FPSPlayerComponent.PlayerWeaponsComponent.SelectWeapon( weaponBehavior.weaponNumber, false, false ) );
		}
	}

	void startScene()
	{		
		// Load and load currently loaded scene again with fresh start 
		ShowVideoAd();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		
	}
	
	private void ShowVideoAd()
	{
		
		
	}


	public void ReloadGame()
	{
		// Clears the flag so the next empty-ammo check can end the level again after a bullet
		// purchase.
		isGameover = false;
		HUD.SetActive (true);

	}
	

}
