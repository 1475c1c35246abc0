/*
 * Shows an ad only the first time each scene holding this starts in a run; checking the active
 * scene's flag clears it, and ObAd still applies its AdSwitch test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstOpenGameUI : MonoBehaviour
{
    [SerializeField]
    private ExternalAndroidController.GameType gameType = ExternalAndroidController.GameType.SHENHEBAO;

    public void Start()
    {
        if (ExternalAndroidController.Inter.GetOnFirstOpenScene(SceneManager.GetActiveScene().buildIndex))
        {
            ExternalAndroidController.Inter.ObAd();

            Debug.Log("Unity====" + SceneManager.GetActiveScene().name + "：场景下 播放广告");
        }
    }
}
