/*
 * On each enable, sends MessengName with MessengPara to MessengObject, skipping it only when the
 * controller's mode is SHENHEBAO and Restrict is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventTirgger : MonoBehaviour
{
    public bool Restrict;
    public GameObject MessengObject;
    public string MessengName;
    public string MessengPara;

    public string eventname = "OnEnable";

    private void OnEnable()
    {
        if (eventname == "OnEnable")
        {
            if (ExternalAndroidController.Inter.G_gameType != ExternalAndroidController.GameType.SHENHEBAO || Restrict)
            {
                MessengObject.SendMessage(MessengName, MessengPara);
                Debug.Log("叮~发送消息");
            }
        }
    }
}
