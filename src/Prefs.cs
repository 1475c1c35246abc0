/*
 * Keeps the game's saved values in PlayerPrefs behind typed properties, reached through one static
 * instance that survives scene loads. Every getter reads PlayerPrefs afresh and every setter
 * writes straight to it, so nothing is cached on the object. Booleans are stored as 1 or 0. Awake
 * keeps the first instance and destroys later duplicates, so Instance is only set once some Prefs
 * object has woken.
 */
using UnityEngine;

public class Prefs : MonoBehaviour
{
    private static Prefs instance = null;

    // Keys
    private string k_RateUsCounter = "RateUsCounter";
    private string k_RateDone = "IsRateDone";
    private string k_FirstGame = "IsFirstGame";
    private string k_NoAdsPurchased = "IsNoAdsPurchased";
    private string k_hasWeapon = "HasWeaponNumber";
    private string k_selectedWeapon = "SelectedWeapon";
    private string k_cash = "Cash";
    private string k_aimSensitivity = "AimSensitivity";

    /// <summary>
    /// Sensitivity returned while none has been saved.
    /// </summary>
    public float defaultSensi;

    private Prefs() { }

    // Get prefs Instance
    public static Prefs Instance
    {
        get { return instance; }
    }

    // Aim sensitivity
    public float AimSensitivity
    {
        get { return PlayerPrefs.GetFloat(k_aimSensitivity, defaultSensi); }
        set { PlayerPrefs.SetFloat(k_aimSensitivity, value); }
    }


    public int SelectedWeapon
    {
        // An index into the WeaponsInfo weapons array; 0 until one is saved.
        get { return PlayerPrefs.GetInt(k_selectedWeapon, 0); }
        set { PlayerPrefs.SetInt(k_selectedWeapon, value); }
    }

    public int CurrentCash
    {
        get { return PlayerPrefs.GetInt(k_cash, 0); }
        set { PlayerPrefs.SetInt(k_cash, value); }
    }


    private void Awake()
    {
        //if instance is null, then assign this game object to it.
        if (instance == null)
        {
            instance = this;
        }
        // this instance is already exist, so destroy the duplicated game object
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        // persist this game object
        DontDestroyOnLoad(this.gameObject);
    }

    public bool HasWeapon(int weaponNumber)
    {
        int defaultValue = 0;
        // Weapon 0 counts as owned unless its key was saved as 0, while other weapons need a saved
        // 1. For example, HasWeapon(2) reads HasWeaponNumber2 and defaults to 0.
        if (weaponNumber == 0)
            defaultValue = 1;
        return (PlayerPrefs.GetInt(k_hasWeapon + weaponNumber, defaultValue) == 1);
    }

    public void SetHasWeaponStatus(int weaponNumber, bool status)
    {
        int value = status ? 1 : 0;
        PlayerPrefs.SetInt(k_hasWeapon + weaponNumber, value);
    }

    public int RateUsCounter
    {
        get { return PlayerPrefs.GetInt(k_RateUsCounter, 0); }
        set { PlayerPrefs.SetInt(k_RateUsCounter, value); }
    }

    public bool IsRateDone
    {
        get { return PlayerPrefs.GetInt(k_RateDone, 0) == 1 ? true : false; }
        set { PlayerPrefs.SetInt(k_RateDone, value == true ? 1 : 0); }
    }

    public bool IsFirstGame
    {
        // Defaults to true, so a fresh install reports a first game until this is set false.
        get { return PlayerPrefs.GetInt(k_FirstGame, 1) == 1 ? true : false; }
        set { PlayerPrefs.SetInt(k_FirstGame, value == true ? 1 : 0); }
    }

    public bool IsNoAdsPurchased
    {
        get { return PlayerPrefs.GetInt(k_NoAdsPurchased, 0) == 1 ? true : false; }
        set { PlayerPrefs.SetInt(k_NoAdsPurchased, value == true ? 1 : 0); }
    }
}
