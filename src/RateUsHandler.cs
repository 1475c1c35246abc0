/*
 * Drives a rate-us popup. Initialize hooks its two buttons to RateManager handlers, and Show and
 * Hide play its in and out animations while keeping RateManager's visibility flag in step.
 * RateUsOut_Ended then removes the whole hierarchy the popup belongs to.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsHandler : MonoBehaviour
{
    [SerializeField]
    private Button yesBtn, laterBtn;

    private static RateUsHandler instance = null;

    private RateUsHandler() { }

    public static RateUsHandler Instance
    {
        get { return instance; }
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
            Destroy(gameObject);
        }
    }

    public void Initialize()
    {
        Debug.Log("Initializing...");

        // Listeners are added on every call, so calling Initialize twice makes each click run its
        // handler twice.
        yesBtn.onClick.AddListener(() =>
        {
            RateManager.Instance.RatePopupYesBtn_OnClick();
        });

        laterBtn.onClick.AddListener(() =>
        {
            RateManager.Instance.RatePopupLaterBtn_OnClick();
        });
    }
    public void Show()
    {
        RateManager.Instance.IsRatePopupVisible = true;
        GetComponent<Animator>().Play("RatePopupIn");
    }

    public void Hide()
    {
        RateManager.Instance.IsRatePopupVisible = false;
        GetComponent<Animator>().Play("RatePopupOut");
    }

    public void RateUsOut_Ended()
    {
        // Destroys the root of this hierarchy, not just this object.
        Destroy(transform.root.gameObject);
    }
}
