/*
 * Bridges Unity to the Android activity through a lazily created singleton that survives scene
 * loads. Init fetches the activity into the static s_jo, reads two integer switches from it and
 * fills per-scene first-open flags; every Java call needs s_jo, so Init must run before them. The
 * switches yield a GameType that other components use to gate ads and messages. Two coroutines
 * then follow scene changes: one marks start-up done once "mainmenu" is active, the other shows
 * the push ad there and hides it elsewhere. Most other methods forward ad, payment, channel and
 * exit calls to static Java methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ExternalAndroidController : MonoBehaviour
{
    #region Public Valiable

    /// <summary>
    /// Default is only the starting value of the backing field and is returned only while no
    /// recognised switch pair has been read.
    /// </summary>
    public enum GameType
    {
        Default,
        SHENHEBAO,
        GUANGGAOBAO,
        HEIBAO
    }

    public bool FirstOpenGame = false;
    public bool InitComplete = false;

    /// <summary>
    /// One flag per scene in build settings, indexed by build index and filled with true by Init;
    /// GetOnFirstOpenScene clears a flag the first time its scene asks while active.
    /// </summary>
    public List<bool> OnFirstOpenScenes = new List<bool>();


    

    public string TheChannel = "default";
    #endregion

    #region Private Valiable
    /// <summary>
    /// Each oddsN is a chance out of ten for the matching ObOddsN roll; for example odds0 = 2 gives
    /// true on 2 of 10 outcomes, 20%. A value of 0 or less never hits and 10 or more always hits.
    /// </summary>
    [SerializeField]
    private int odds0 = 2;
    [SerializeField]
    private int odds1 = 1;
    [SerializeField]
    private int odds2 = 2;
    [SerializeField]
    private int odds3 = 3;

    /// <summary>
    /// Both switches start at 1, so before Init reads the Java values G_gameType reports HEIBAO and
    /// AllowShowAd is true.
    /// </summary>
    private int AdSwitch = 1;
    private int HbSwitch = 1;

    private string CompanyName;
    private string ProductName;

    private const string SceneName = "mainmenu";
    #endregion

    #region Interface Api
    [HideInInspector]
    public static AndroidJavaObject s_jo;
    /// <summary>
    /// 获取游戏模式
    /// 从而选择广告展示
    /// </summary>
    private GameType gameType;
    /// <summary>
    /// Recomputed from the switches on every read: 0/0 gives SHENHEBAO, 1/0 gives GUANGGAOBAO, 1/1
    /// gives HEIBAO. Any other pair, such as AdSwitch 0 with HbSwitch 1, leaves gameType at
    /// whatever the previous read produced.
    /// </summary>
    public GameType G_gameType
    {
        get
        {
            if (GetAdSwitch == 0 && GetHbSwitch == 0)
            {
                gameType = GameType.SHENHEBAO;
            }

            if (GetAdSwitch == 1 && GetHbSwitch == 0)
            {
                gameType = GameType.GUANGGAOBAO;
            }

            if (GetAdSwitch == 1 && GetHbSwitch == 1)
            {
                gameType = GameType.HEIBAO;
            }
            return gameType;
        }
    }

    /// <summary>
    /// True only in the GUANGGAOBAO and HEIBAO modes, so it follows the switch pair through
    /// G_gameType on every read.
    /// </summary>
    public bool AllowShowAd
    {
        get
        {
            switch (G_gameType)
            {
                case GameType.GUANGGAOBAO:
                    return true;

                case GameType.HEIBAO:
                    return true;

                default:
                    return false;
            }
        }
    }

    
    #region 概率随机数
    private bool obAdOdds0 = false;
    /// <summary>
    /// 概率掷骰子0
    /// </summary>
    [HideInInspector]
    public bool ObOdds0
    {
        get
        {
            obAdOdds0 = false;
            // The int overload of Random.Range excludes its upper bound, so the roll is 1 to 10
            // and each value has a one-in-ten chance.
            int random = UnityEngine.Random.Range(1, 11);
            if (random <= odds0)
            {
                obAdOdds0 = true;
            }
            return obAdOdds0;
        }
    }
    private bool obAdOdds1 = false;
    /// <summary>
    /// 概率掷骰子1
    /// </summary>
    [HideInInspector]
    public bool ObOdds1
    {
        get
        {
            obAdOdds1 = false;
            var r1 = UnityEngine.Random.Range(1, 11);
            if (r1 <= odds1)
            {
                obAdOdds1 = true;
            }
            return obAdOdds1;
        }
    }
    private bool obAdOdds2 = false;
    /// <summary>
    /// 概率掷骰子2
    /// </summary>
    [HideInInspector]
    public bool ObOdds2
    {
        get
        {
            obAdOdds2 = false;
            var r1 = UnityEngine.Random.Range(1, 11);
            if (r1 <= odds2)
            {
                obAdOdds2 = true;
            }
            return obAdOdds2;
        }
    }
    private bool obAdOdds3 = false;
    /// <summary>
    /// 概率掷骰子3
    /// </summary>
    [HideInInspector]
    public bool ObOdds3
    {
        get
        {
            obAdOdds3 = false;
            int random = UnityEngine.Random.Range(1, 11);
            if (random <= odds3)
            {
                obAdOdds3 = true;
            }
            return obAdOdds3;
        }
    }
    #endregion

    /// <summary>
    /// Separate write-only and read-only properties over the same two fields; Init sets them from
    /// Java, and G_gameType and ObAd read them.
    /// </summary>
    public int SetAdSwitch
    {
        set { AdSwitch = value; }
    }
    public int GetAdSwitch
    {
        get { return AdSwitch; }
    }
    public int SetHbSwitch
    {
        set { HbSwitch = value; }
    }
    public int GetHbSwitch
    {
        get { return HbSwitch; }
    }
    #endregion

    #region Single

    /// <summary>
    /// Set only by the Inter getter, so a copy of this component placed in a scene by hand is not
    /// what Inter returns.
    /// </summary>
    private static ExternalAndroidController inter = null;
    /// <summary>
    /// 单例
    /// </summary>
    public static ExternalAndroidController Inter
    {
        get
        {
            if (inter == null)
            {
                // The named object survives scene loads, so the coroutines started by Init keep
                // running and the same instance is returned in every scene.
                GameObject go = new GameObject();
                go.name = "ExternalAndroidController";
                go.AddComponent<ExternalAndroidController>();
                DontDestroyOnLoad(go);
                inter = go.GetComponent<ExternalAndroidController>();
            }
            return inter;
        }
    }

    #endregion

    #region Unity Controller
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // InitComplete is set only when TestFirstOpen finishes, not by this method itself.
        if (InitComplete)
            return;

        // Must come first: the switch reads below and every later Java call go through s_jo, which
        // AndroidSingle fills.
        AndroidSingle();

        // The switches are read before anything that consults G_gameType, including the
        // NTController check at the end of Init and the GameTimeController.Init that callers run
        // afterwards.
        SetAdSwitch = s_jo.CallStatic<int>("AdSwitch", string.Empty);
        SetHbSwitch = s_jo.CallStatic<int>("HbSwitch", string.Empty);


        // Passes this object's name to the Java GetTheChannel method; the channel is stored later
        // through SetTheChannel. A Java exception here is logged and rethrown, so the rest of Init
        // does not run.
        OBTC(gameObject.name);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Debug.Log("Unity====开关值_ AD：" + GetAdSwitch + "；HB：" + GetHbSwitch);

        // The list is appended to, not replaced, and entry i stands for build index i.
        for (int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
        {
            OnFirstOpenScenes.Add(true);
        }

        StartCoroutine(TestFirstOpen());

        // Push-ad tracking is skipped entirely in SHENHEBAO mode, judged once here from the
        // switches just read.
        if (G_gameType != GameType.SHENHEBAO)
        {
            //显示广告内部游戏推荐
            StartCoroutine(NTController());
        }
    }

    /// <summary>
	/// 测试第一次进入效果
	/// </summary>
	/// <returns>The first open.</returns>
    IEnumerator TestFirstOpen()
    {
        // FirstOpenGame stays true until one second after "mainmenu" becomes active; on the
        // timeout it is left true and InitComplete stays false.
        FirstOpenGame = true;
        // The timer waits for the scene named "mainmenu"; after 10 seconds it logs an error and stops.
        for (float timer = 0; ; )
        {
            // The first check happens one frame after Init, and timer accumulates scaled frame
            // time only while "mainmenu" is not yet active.
            yield return 0;
            if (SceneManager.GetActiveScene().name == SceneName)
            {
                break;
            }
            if (timer >= 10)
            {
                Debug.LogError("First loaded scene Failed !!! ");
                yield break;
            }
            timer += Time.deltaTime;
        }
        yield return new WaitForSeconds(1.0f);
        FirstOpenGame = false;

        InitComplete = true;
        Debug.Log(SceneManager.GetActiveScene().name + "===First loaded complete===");
    }

    IEnumerator NTController()
    {
        // isOn true means the push ad is due to be shown; flipping it on each transition calls
        // showPushAd and hidePushAd once per entry to or exit from "mainmenu", not on every poll.
        // Example: menu, level, menu gives show, hide, show; starting outside the menu calls
        // nothing.
        var isOn = true;

        while (true)
        {
            if (SceneManager.GetActiveScene().name == SceneName)
            {
                if (isOn)
                {
                    OBNT();
                    isOn = false;
                }
            }
            else
            {
                if (!isOn)
                {
                    CLNT();
                    isOn = true;
                }
            }
            // Polls five times a second of scaled time for as long as the singleton lives, so a
            // scene change is noticed within about 0.2 s.
            yield return new WaitForSeconds(0.2f);
        }
    }

    #endregion

    #region API
    /// <summary>
    /// 展示广告
    /// </summary>
    public void ObAd()
    {
        // The interstitial plays only when AdSwitch is 1, never in the SHENHEBAO mode.
        if (GetAdSwitch == 1)
        {
            Debug.Log("=========广告内容开启");
            s_jo.CallStatic("PlayAd", "0");
        }
        else
        {
            Debug.Log("Unity============请求广告失败； 广告开关值：" + GetAdSwitch);
        }

    }

    /// <summary>
    /// 展示广告 自定义编号
    /// </summary>
    public void ObAd(string n)
    {
       // Unlike the parameterless overload, this one does not check AdSwitch and passes n straight
       // to PlayAd.
       Debug.Log("=========启用自定义广告  编号:" + n);
        s_jo.CallStatic("PlayAd", n);

    }

    /// <summary>
    /// Calls a static Java method by name with a single string argument, defaulting to "0", and
    /// ignores any result; the generic overload returns it as T.
    /// </summary>
    public void UserDefined(string methodName, string arg = "0")
    {

        Debug.Log("=========启用自定义Java函数 方法名  " + methodName + "参数:" + arg);
        s_jo.CallStatic(methodName, arg);
    }
    /// <summary>
    /// 自定义Java函数
    /// </summary>
    /// <typeparam name="T">期望返回值类型</typeparam>
    /// <param name="methodName">方法名</param>
    /// <param name="arg">发送的参数</param>
    /// <returns></returns>
    public T UserDefined<T>(string methodName, string arg = "0")
    {
        Debug.Log("=========启用自定义Java函数 方法名  " + methodName + "参数:" + arg);
        return s_jo.CallStatic<T>(methodName, arg);
    }

    /// <summary>
    /// 正式支付通道
    /// </summary>
    /// <param name="i">专属物品编号</param>
    public void OBLB(string i)
    {
        s_jo.CallStatic("offical_pay", i);
    }
    /// <summary>
    ///  无折扣支付
    /// </summary>
    /// <param name="i"></param>
    public void OBQR(string i = "0")
    {
        s_jo.CallStatic("readly_pay", i);
    }

    /// <summary>
    /// 展示交叉推广
    /// </summary>
    public void OBNT()
    {
        Debug.Log("Unity展示内推");
        s_jo.CallStatic("showPushAd");
    }
    /// <summary>
    /// 关闭交叉推广
    /// </summary>
    public void CLNT()
    {
        Debug.Log("Unity关闭内推");
        s_jo.CallStatic("hidePushAd");
    }

    /// <summary>
    /// 展示退出广告
    /// </summary>
    public void Exit()
    {
        Debug.Log("Unity退出游戏");

        // If the Java ExitGame call throws, the app is asked to quit and the exception is still
        // rethrown to the caller.
        try
        {
            s_jo.CallStatic("ExitGame");
        }
        catch (Exception)
        {
            Application.Quit();
            throw;
        }


    }

    /// <summary>
    /// 获取渠道
    /// </summary>
    void OBTC(string id)
    {
        Debug.Log("Unity====Start get The Channel");
        Debug.Log("Unity====Please SendMassage to 《SetTheCannel(channel)》");
        try
        {
            s_jo.CallStatic("GetTheChannel", id);
        }
        catch (Exception)
        {
            Debug.LogError("Unity====Not get The Channel  ? ");
            throw;
        }
    }

    /// <summary>
    /// 获取渠道类型
    /// </summary>
    /// <param name="channel"></param>
    /// <returns></returns>
    public string SetTheChannel(string channel)
    {
        // Receiver named in OBTC's log message; it overwrites TheChannel, which starts as
        // "default", and returns the stored value.
        Debug.LogWarning("Unity====Get The Channel  type = " + channel);
        TheChannel = channel;
        return TheChannel;
    }

    /// <summary>
    /// 是否是新的一天
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool isNewDay(string type = "IsNewDay")
    {
        // The key holds every day seen so far, joined by '/', such as "/day1/day2"; the first call
        // on a day appends today's long date string and returns true, later calls that day find it
        // and return false. Each key is tracked separately, the format follows the current
        // culture, and the string is never trimmed.
        if (PlayerPrefs.GetString(type).Contains(DateTime.Now.ToLongDateString()))  //长时间
        {
            return false;

        }
        else
        {

            string type0 = PlayerPrefs.GetString(type); //长时间
            PlayerPrefs.SetString(type, type0 + '/' + DateTime.Now.ToLongDateString());
            return true;
        }
    }

    /// <summary>
    /// 该场景是否本次运行第一次
    /// </summary>
    /// <param name="buildIndex"></param>
    /// <returns></returns>
    public bool GetOnFirstOpenScene(int buildIndex)
    {
        // The flag is used up only when buildIndex is the active scene; otherwise it is only read.
        if (buildIndex == SceneManager.GetActiveScene().buildIndex)
        {
            // Indexes the list directly, so Init must have filled it and buildIndex must be below
            // the scene count, or an ArgumentOutOfRangeException is thrown here or below.
            if (OnFirstOpenScenes[buildIndex])
            {
                OnFirstOpenScenes[buildIndex] = false;
                Debug.Log("Unity==场景首次运行");
                return true;
            }
            else
            {
                Debug.Log("Unity==场景场景已经运行");
                return false;
            }
        }
        Debug.Log("Unity==场景编号不匹配");

        return OnFirstOpenScenes[buildIndex];
    }

    /// <summary>
    /// 获取Android主Activity
    /// </summary>
    public void AndroidSingle()
    {
        // s_jo is static, so the activity is fetched once per process and shared by every
        // instance; if the lookup returns null, s_jo stays null and the next call tries again.
        if (s_jo == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            s_jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            if (s_jo == null)
            {
                Debug.LogError("get static object fail***");
            }
            else
            {
                Debug.Log("jni init finish");
            }
        }
    }
    #endregion

}
