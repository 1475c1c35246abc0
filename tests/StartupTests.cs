/*
 * Tests for startup and the Android bridge. Each test begins a fresh run with Play.Start, passing
 * switch and channel values through environment variables, then advances time with "wait"
 * commands. It then checks three things: the active scene, properties of the
 * ExternalAndroidController singleton, and the lines captured in Play.Log. Because Play.Start
 * resets the engine and the statics, the tests run one at a time, as set by the assembly attribute
 * beside Play.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using GameType = ExternalAndroidController.GameType;

public class StartupTests
{
    /// <summary>
    /// Evaluated on every access, so each use sees whatever instance Inter holds after the latest
    /// Play.Start.
    /// </summary>
    static ExternalAndroidController Android => ExternalAndroidController.Inter;

    [Fact]
    public void LoadingScreenFillsTheSliderOpensTheMenuAndStartsTheAndroidSide()
    {
        Play.Start(ad: "1");
        var slider = Play.Get<Slider>("Slider");
        Play.Do("wait 1");
        // One second into loading the slider should be about half full; one more second fills it
        // to three decimal places, and 0.2 seconds later the menu scene is active.
        Assert.InRange(slider.value, 0.4f, 0.6f);
        Play.Do("wait 1");
        Assert.Equal(1, slider.value, 3);
        Play.Do("wait 0.2");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
        Assert.Contains("Unity====开关值_ AD：1；HB：0", Play.Log);
        Assert.Contains("Warning: Unity====Get The Channel  type = default", Play.Log);
        Assert.Contains("Unity===计时广告开启", Play.Log);
        // Loading "level2" should land on build index 3.
        GameSceneInit.LoadScene("level2");
        Play.Do("wait 0.1");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void StartWithoutLoadingScreenRunsInitOnlyWithOnLoadEAC()
    {
        // Each pass calls Play.Start again, so the second pass does not see the first pass's scene
        // flags or log lines.
        foreach (var eac in new[] { true, false })
        {
            Play.Start(ad: "1");
            var go = new GameObject("NoLoad");
            // The object starts inactive so the component's fields can be set before its enable
            // logic runs at SetActive(true).
            go.SetActive(false);
            var init = go.AddComponent<GameSceneInitOnNoLoad>();
            Play.Set(init, "OnLoadEAC", eac);
            Play.Set(init, "OnLoadTimeAd", true);
            go.SetActive(true);
            // With OnLoadEAC on, seven first-open scene entries are expected; with it off, none,
            // and the timed-ad line is not logged either.
            Assert.Equal(eac ? 7 : 0, Android.OnFirstOpenScenes.Count);
            Assert.Equal(eac, Play.Log.Contains("Unity===计时广告开启"));
        }
    }

    [Fact]
    public void GameModeFollowsTheSwitchesAndKeepsTheLastOnZeroOne()
    {
        Play.Start();
        (int ad, int hb, GameType mode, bool ads)[] table =
        {
            (0, 1, GameType.Default, false), (1, 0, GameType.GUANGGAOBAO, true), (0, 1, GameType.GUANGGAOBAO, true),
            (1, 1, GameType.HEIBAO, true), (0, 0, GameType.SHENHEBAO, false), (0, 1, GameType.SHENHEBAO, false),
        };
        foreach (var (ad, hb, mode, ads) in table)
        {
            Android.SetAdSwitch = ad;
            Android.SetHbSwitch = hb;
            Assert.Equal(mode, Android.G_gameType);
            Assert.Equal(ads, Android.AllowShowAd);
        }
    }

    [Fact]
    public void ObAdAsksOnlyWithTheAdSwitchNotInShenhebaoAndInitRunsOnce()
    {
        Play.Start(hb: "1");
        // At 3.5 seconds init has finished; with hb on and ad off, a plain ObAd is refused and
        // logged.
        Play.Do("wait 3.5");
        Android.ObAd();
        Assert.Contains("Unity============请求广告失败； 广告开关值：0", Play.Log);
        Assert.Equal(0, Play.Count("[Android] ad 0 shown"));
        // An explicit id is still shown while the ad switch is 0.
        Android.ObAd("3");
        Assert.Equal(1, Play.Count("[Android] ad 3 shown"));
        Android.SetHbSwitch = 0;
        Android.ObAd();
        Assert.Equal(0, Play.Count("[Android] ad 0 shown"));
        Android.SetAdSwitch = 1;
        Android.ObAd();
        Assert.Equal(1, Play.Count("[Android] ad 0 shown"));
        Assert.True(Android.InitComplete);
        // A second Init must not log the switch line again.
        Android.Init();
        Assert.Equal(1, Play.Log.Count(l => l.StartsWith("Unity====开关值")));
    }

    [Fact]
    public void ChannelArrivesFromTheAndroidSide()
    {
        Play.Start(channel: "oppo");
        Play.Do("wait 3");
        Assert.Equal("oppo", Android.TheChannel);
    }

    [Fact]
    public void CrossPromotionShowsInTheMenuAndHidesElsewhereOutsideShenhebao()
    {
        Play.Start(ad: "1");
        Play.Do("wait 3");
        Assert.Equal(1, Play.Count("[Android] showPushAd"));
        GameSceneInit.LoadScene("level1");
        // Leaving the menu logs hidePushAd once, and returning logs showPushAd a second time.
        Play.Do("wait 0.1", "click OK", "wait 1");
        GameSceneInit.LoadScene("mainmenu");
        Play.Do("wait 1");
        Assert.Equal(1, Play.Count("[Android] hidePushAd"));
        Assert.Equal(2, Play.Count("[Android] showPushAd"));

        // Default switches: no PushAd call at all.
        Play.Start();
        Play.Do("wait 3");
        GameSceneInit.LoadScene("level1");
        Play.Do("wait 0.1", "click OK", "wait 1");
        Assert.DoesNotContain(Play.Log, l => l.Contains("PushAd"));
    }

    [Fact]
    public void FirstOpenLastsOneSecondAfterTheMenuOpens()
    {
        Play.Start();
        // At 2.5 seconds the menu is open and the first-open flag is still set; one second later
        // it is cleared and init is complete.
        Play.Do("wait 2.5");
        Assert.True(Android.FirstOpenGame);
        Assert.False(Android.InitComplete);
        Play.Do("wait 1");
        Assert.False(Android.FirstOpenGame);
        Assert.True(Android.InitComplete);
        Assert.Contains("mainmenu===First loaded complete===", Play.Log);
    }

    [Fact]
    public void TimedAdsComeEverySixtySecondsOfGameTimeOutsideShenhebao()
    {
        Play.Start(ad: "1", hb: "1");
        Play.Do("wait 3");
        // Init starts the game-time counter. 60 seconds gives one ad; 120 seconds at timeScale 0
        // adds none; 60 more at scale 1 gives the second.
        GameTimeController.Inter.Init();
        Play.Do("wait 60");
        Assert.Equal(1, Play.Count("[Android] ad 0 shown"));
        Time.timeScale = 0;
        Play.Do("wait 120");
        Assert.Equal(1, Play.Count("[Android] ad 0 shown"));
        Time.timeScale = 1;
        Play.Do("wait 60");
        Assert.Equal(2, Play.Count("[Android] ad 0 shown"));

        // Default switches: no timed ad even after 130 seconds.
        Play.Start();
        Play.Do("wait 130");
        Assert.DoesNotContain("Unity===计时广告开启", Play.Log);
        Assert.Equal(0, Play.Count("[Android] ad 0 shown"));
    }

    [Fact]
    public void FirstVisitOfALevelPlaysAnAdOncePerRun()
    {
        Play.Start();
        Play.Do("wait 3");
        GameSceneInit.LoadScene("level1");
        Play.Do("wait 0.1");
        Assert.Equal(1, Play.Count("Unity====level1：场景下 播放广告"));
        // Querying twice returns true both times, so a read does not clear the flag.
        Assert.True(Android.GetOnFirstOpenScene(3));
        Assert.True(Android.GetOnFirstOpenScene(3));
        GameSceneInit.LoadScene("mainmenu");
        Play.Do("wait 0.1");
        GameSceneInit.LoadScene("level1");
        Play.Do("wait 0.1");
        // Revisiting level1 in the same run does not play the ad again.
        Assert.Equal(1, Play.Count("Unity====level1：场景下 播放广告"));
    }

    [Fact]
    public void EventTriggerSendsOnEnableExceptInShenhebaoUnlessRestricted()
    {
        Play.Start();
        Play.Do("wait 3");
        var go = new GameObject("Trigger");
        go.SetActive(false);
        var trigger = go.AddComponent<EventTirgger>();
        trigger.MessengObject = Android.gameObject;
        trigger.MessengName = "SetTheChannel";
        // Row 1 (ad 0, unrestricted) must not send, so the channel stays "default" even though the
        // parameter is "sent". Rows 2 and 3 send their value.
        foreach (var (ad, restrict, channel) in new[] { (0, false, "default"), (0, true, "restricted"), (1, false, "ads") })
        {
            Android.SetAdSwitch = ad;
            trigger.Restrict = restrict;
            trigger.MessengPara = channel == "default" ? "sent" : channel;
            // Toggling the object fires the enable handler once per row.
            go.SetActive(true);
            go.SetActive(false);
            Assert.Equal(channel, Android.TheChannel);
        }
    }

    [Fact]
    public void NewDayIsTrueOnceADatePerKey()
    {
        Play.Start();
        // True on the first call for a key, false on the next; a different key starts fresh.
        Assert.True(ExternalAndroidController.isNewDay());
        Assert.False(ExternalAndroidController.isNewDay());
        Assert.True(ExternalAndroidController.isNewDay("Other"));
    }

    [Fact]
    public void ExitAndUserDefinedCallsReachTheAndroidSide()
    {
        Play.Start();
        Play.Do("wait 3");
        Android.UserDefined("MoreGame", "0");
        Assert.Contains("[Android] MoreGame", Play.Log);
        Assert.Equal(0, Android.UserDefined<int>("AdSwitch"));
        // Calling an unknown method throws AndroidJavaException.
        Assert.Throws<AndroidJavaException>(() => Android.UserDefined("NoSuchMethod"));
        Android.Exit();
        Assert.Contains("[Android] ExitGame", Play.Log);
        Assert.True(Engine.quit);
    }
}
