/*
 * Drives a start-up loading screen: after an optional delay it begins loading build index 1 in the
 * background and, if enabled, initialises the Android controller and timed ads, while Update moves
 * a progress slider toward the load's progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSceneInit : MonoBehaviour
{

    AsyncOperation async;//进度条  
    public static string loadSceneName = "menu";//初始化场景名字  

    [SerializeField]
    private Slider slider;
    private float sliderValue = 0;
    private void Start()
    {
        StartCoroutine(StartCont());
    }

    [SerializeField]
    private float OpenTime;

    [SerializeField]
    private bool IsOnInitAndroid;
    [SerializeField]
    private bool IsOnStartTimeAd;
    IEnumerator StartCont()
    {
        Time.timeScale = 1;

        if (slider != null)
        {
            slider.value = 0;
        }



        yield return new WaitForSeconds(OpenTime);
        async = SceneManager.LoadSceneAsync(1);

        if (IsOnInitAndroid)
        {
            ExternalAndroidController.Inter.Init();
            if (IsOnStartTimeAd)
            {
                GameTimeController.Inter.Init();
            }
           
        }

    }

    private void Update()
    {
        if (async != null)
        {
            sliderValue = async.progress;
        }
        if (slider != null)
        {

            // async.progress reaches only 0.9 until activation; when it is ahead the slider jumps
            // to it, otherwise the slider creeps up 0.5 per second, for example by 0.1 after 0.2
            // s, so it keeps moving during OpenTime and slow loads.
            if (sliderValue > slider.value)
            {
                slider.value = sliderValue;
            }
            else
            {
                slider.value += 0.5f * Time.deltaTime;
            }


        }
    }

    public static void LoadScene(string sceneName)
    {
        loadSceneName = sceneName;
        SceneManager.LoadScene(sceneName);
    }
}
