using UnityEngine;

public class RateManager : MonoBehaviour
{
    [SerializeField]
    private GameObject rateUsCanvasPrefab;

    [SerializeField]
    private GameObject rateUs;

    /// <summary>
    /// Static, so it starts at 0 in every session and is shared by all instances.
    /// </summary>
    [SerializeField]
    private static int showRateUsAfter;

    private static RateManager instance = null;

    // Needed this variable for fixing RateHandler issue with the Back button !!
    public bool IsRatePopupVisible { get; set; }

    private RateManager() { }

    public static RateManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Keeps the first instance. Later copies destroy their own game object. This object is not
    /// kept across scene loads.
    /// </summary>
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
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // On the very first game the prompt is skipped and the threshold is raised. On later
        // starts it is checked after 1.5 s.
        if (Prefs.Instance.IsFirstGame == false)
        {
            Invoke("ShowRateUsIfNeeded", 1.5f);
        }
        else
        {
            Prefs.Instance.IsFirstGame = false;
            showRateUsAfter++;
        }
    }



    public void OpenRatingPage()
    {
        string packageName = "";

        Application.OpenURL(packageName);
    }

    public void RatePopupYesBtn_OnClick()
    {
        SoundController.Sound.Click();
        OpenRatingPage();
        Prefs.Instance.IsRateDone = true;
        RateUsHandler.Instance.Hide();
    }

    public void RatePopupLaterBtn_OnClick()
    {
        SoundController.Sound.Click();
        RateUsHandler.Instance.Hide();
    }

    private void ShowRateUsIfNeeded()
    {
        //num of levels to complete before showing rate us canvas
        if (Prefs.Instance.RateUsCounter == showRateUsAfter && Prefs.Instance.IsRateDone == false)
        {
            Instantiate(rateUsCanvasPrefab);

            // Instantiate runs the new handler's Awake immediately, which sets Instance before
            // these calls.
            RateUsHandler.Instance.Initialize();
            RateUsHandler.Instance.Show();

            showRateUsAfter++;
        }
    }
}
