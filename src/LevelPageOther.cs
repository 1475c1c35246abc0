/*
 * Runs a level-and-weapon selection page, keeping purchases and unlocked levels in PlayerPrefs. It
 * hides buy buttons for owned weapons and unlocks buttons for completed levels. Buying takes two
 * steps: payWeapon stores the chosen name and calls the external controller, then CallPay turns
 * that name into ownership flags. CallPay and CloseHint both let the pending scene load in the
 * static Asy activate, so Asy must be assigned before either runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPageOther : MonoBehaviour
{
    public GameObject Levels;
    public GameObject WeaponHint;
    [HideInInspector]
    public string weaponName;
    [SerializeField] GameObject UnlockPrice_6;
    [SerializeField] Weapon[] guns;
    [SerializeField]
    GameObject[] gunBtns;
    [SerializeField]
    GameObject[] levelBtns;
    public static AsyncOperation Asy;

    // Start is called before the first frame update
    void Start()
    {
    }
    public void UpdateWeaponHint()
    {
        ExternalAndroidController.Inter.ObAd();
        ExternalAndroidController.Inter.OBQR("1");
        // Weapons 1 to 3 map to gunBtns indices 0 to 2, so gunBtns needs at least three entries.
        for (int i = 1; i < 4; i++)
        {
            if (PlayerPrefs.GetInt("HasWeaponNumber"+i)==1)
            {
                gunBtns[i-1].SetActive(false);
            }
        }
        // Level i uses levelBtns[i-1] and its children LockImg i and Text i, for example level 3
        // uses LockImg3 and Text3 under levelBtns[2].
        for (int i = 1; i < levelBtns.Length+1; i++)
        {
            if (PlayerPrefs.GetInt("complete" + i) != 0)
            {
                GameObject g=levelBtns[i - 1];
                g.transform.Find("LockImg" + i).gameObject.SetActive(false);
                g.transform.Find("Text" + i).gameObject.SetActive(true);
            }
        }
    }

    public void payWeapon(string name)
    {
        weaponName = name;
        PlayerPrefs.SetString("QLWQ", weaponName);
        ExternalAndroidController.Inter.OBLB("WeaponLevel");
    }
    public void CallPay()
    {
        // An unknown name grants nothing but still activates the scene.
        switch(weaponName)
        {
            case "MP5":
                PlayerPrefs.SetInt("HasWeaponNumber1", 1);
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
            default:break;
        }
        Asy.allowSceneActivation = true;
    }

    public void CallUnlockLevel()
    {
        int i = PlayerPrefs.GetInt("UnlockLevelNumber");
        PlayerPrefs.SetInt("complete" + i, 1);
        GameObject g = levelBtns[i - 1];
        g.transform.Find("LockImg" + i).gameObject.SetActive(false);
        g.transform.Find("Text" + i).gameObject.SetActive(true);

    }
    public void CloseHint()
    {
        Asy.allowSceneActivation = true;
    }
}
