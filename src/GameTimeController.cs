/*
 * Runs a scene-persistent singleton whose coroutine asks ExternalAndroidController for an ad every
 * 60 seconds of scaled game time. Init decides once, from the current mode, whether to start it;
 * later switch changes do not stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameTimeController : MonoBehaviour
{
    private static GameTimeController inter;

    [SerializeField]
    private const int AdInterval = 60;

    private Coroutine adTimer;

    #region 单例
    public static GameTimeController Inter
    {
        get
        {
            if (inter == null)
            {
                GameObject go = new GameObject();
                go.name = "GameTimeController";
                go.AddComponent<GameTimeController>();
                DontDestroyOnLoad(go);
                inter = go.GetComponent<GameTimeController>();
            }
            return inter;
        }
    }
    #endregion

    public void Init()
    {
        // Timed ads run only for the two modes where AllowShowAd would be true, and only one timer
        // runs however many scenes call Init.
        if (adTimer == null && (ExternalAndroidController.Inter.G_gameType == ExternalAndroidController.GameType.GUANGGAOBAO
            || ExternalAndroidController.Inter.G_gameType == ExternalAndroidController.GameType.HEIBAO))
        {
            //60s间隔倒计时
            adTimer = StartCoroutine(EveryAdInterval());
            Debug.Log("Unity===计时广告开启");
        }
    }

    /// <summary>
    /// 每次广告的时间间隔
    /// </summary>
    /// <returns></returns>
    public IEnumerator EveryAdInterval()
    {
        for (float timer = 0; ;)
        {
            yield return null;
            // timer is reset before this frame's delta is added, so each interval starts near 0
            // again; with Time.timeScale at 0 the delta is 0 and no ads fire. Each call still goes
            // through ObAd's AdSwitch test.
            if (timer >= AdInterval)
            {
                timer = 0;

                ExternalAndroidController.Inter.ObAd();
            }
            timer += Time.deltaTime;
        }
    }
}
