/*
 * Exercises the main menu scene and its panels through the Play helper: music, the cash label, ad
 * and channel switches, level and weapon selection, payment answers, settings, popups and the rate
 * prompt. Play.Start takes an ad mode, a channel and an optional prefs file. Tests that pass the
 * same file to several Play.Start calls check what a new run remembers. Payment requests are
 * answered in the log with no payment made, so paid paths are reached by calling the answer
 * directly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static MainMenuNew Menu => Play.Get<MainMenuNew>("MainMenu");

    static string PrefsFile()
    {
        // The file name is new for each test; deleting it first makes sure the first run starts
        // without saved prefs, and File.Delete does not throw when the file is absent.
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        File.Delete(file);
        return file;
    }

    [Fact]
    public void MenuOpensWithMusicCashAndTheSplashOfTheFirstVisit()
    {
        Play.Start();
        // Cash written straight to PlayerPrefs before the menu opens is what the label first
        // shows; later changes through Prefs reach the label within 0.1 seconds.
        PlayerPrefs.SetInt("Cash", 250);
        Play.Do("wait 3");
        var music = GameObject.Find("MusicController").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // The menu plays its music at full volume, while a level lowers it to 0.3.
        Assert.Equal(1, music.volume);
        Assert.Equal("250", Play.Get<Text>("Cash").text);
        Prefs.Instance.CurrentCash = 40;
        Play.Do("wait 0.1");
        Assert.Equal("40", Play.Get<Text>("Cash").text);
        Assert.True(Play.Active("GameSplash"));
        SceneManager.LoadScene(1);
        Play.Do("wait 0.1");
        // Loading build index 1 again in the same run keeps the splash hidden, since it belongs to
        // the first visit only.
        Assert.False(Play.Active("GameSplash"));
    }

    [Fact]
    public void MoreGamesAndFreeCoinsFollowTheChannelAndTheMode()
    {
        // Per the table, MoreGame shows only on the oppo channel, and FreeGold shows when the ad
        // mode is "1" or the channel is oppo.
        foreach (var (ad, channel, more, free) in new[] { ("0", "default", false, false), ("1", "default", false, true), ("0", "oppo", true, true) })
        {
            Play.Start(ad: ad, channel: channel);
            Play.Do("wait 3");
            Assert.Equal(more, Play.Active("MoreGame"));
            Assert.Equal(free, Play.Active("FreeGold"));
        }
    }

    [Fact]
    public void ComingBackFromALevelOpensTheLevelOrTheWeaponsCanvas()
    {
        Play.Start();
        Play.Level(1);
        Play.Do("click WeaponsBtn", "wait 3");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
        // Leaving a level through WeaponsBtn lands on the weapon canvas instead of the main menu
        // canvas.
        Assert.True(Play.Active("WeaponCanvas"));
        Assert.False(Play.Active("MenuCanvas"));
        Play.Do("click Back", "click Levels", "click Level1", "click Play", "wait 0.5", "click Pause", "click Resume");
        // Next is called on the controller directly, so no win is needed to reach the level
        // canvas.
        Play.Get<GameController>("GameController").Next();
        Play.Do("wait 0.1");
        Assert.True(Play.Active("LevelCanvas"));
        Assert.False(Play.Active("MenuCanvas"));
    }

    [Fact]
    public void FreeCoinsAdd100WhenTheRewardedAdEnds()
    {
        Play.Start(ad: "1");
        Play.Do("wait 3", "click FreeGold");
        // The reward is paid only when the ad ends, one step after the click, which is why cash is
        // still 0 here.
        Assert.Equal(0, Prefs.Instance.CurrentCash);
        Play.Do("wait 0.1");
        Assert.Contains("[Android] ad 1 shown", Play.Log);
        Assert.Equal(100, Prefs.Instance.CurrentCash);
    }

    [Fact]
    public void LevelSelectPlaysUnlockedLevelsAndUnlocksOthersWithTheRewardedAd()
    {
        Play.Start();
        PlayerPrefs.SetInt("complete3", 1);
        // complete3 unlocks Level3 while Level2 stays locked; owning weapon 2 hides the AK47 pay
        // button but leaves the MP5 one.
        PlayerPrefs.SetInt("HasWeaponNumber2", 1);
        Play.Do("wait 3", "click Levels");
        Assert.Contains("[Android] readly_pay 1: no payment made", Play.Log);
        Assert.False(Play.Active("LockImg3"));
        Assert.True(Play.Active("Text3"));
        Assert.True(Play.Active("LockImg2"));
        Assert.False(Play.Active("PayAK47"));
        Assert.True(Play.Active("PayMP5"));

        Play.Do("click Level2");
        // Clicking a locked level opens no Play button; the rewarded ad instead unlocks it 0.1
        // seconds later.
        Assert.False(Play.Active("Play"));
        Play.Do("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("complete2"));
        Assert.False(Play.Active("LockImg2"));
        Assert.True(Play.Active("Text2"));

        Play.Do("click Level2", "click Play");
        Assert.True(Play.Active("Loading"));
        Play.Do("wait 0.1");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        // Level2 maps to build index 3, and the static selection holds the same index.
        Assert.Equal(3, LevelSelection.selectedLvlIdx);
    }

    [Fact]
    public void WeaponShopShowsPricesBuysNothingAndUnlocksWithTheVideo()
    {
        Play.Start();
        Play.Do("wait 3", "click Weapons");
        Assert.Equal("Pistol", Play.Get<Text>("WeaponName").text);
        // The selected weapon's tile is red, and it turns white once another weapon is chosen.
        Assert.Equal(Color.red, Play.Get<Image>("Weapon0").color);
        Assert.True(Play.Active("Equip"));
        Play.Do("click Weapon1");
        Assert.Equal("MP5", Play.Get<Text>("WeaponName").text);
        Assert.Equal(Color.white, Play.Get<Image>("Weapon0").color);
        Assert.Equal("300", Play.Get<Text>("Price").text);
        Assert.True(Play.Active("Buy"));
        // An unowned weapon shows its price and Buy instead of Equip.
        Assert.False(Play.Active("Equip"));

        Play.Do("click Buy", "wait 0.1");
        Assert.Contains("[Android] offical_pay WeaponStore: no payment made", Play.Log);
        // The log shows no payment was made, so the weapon stays unowned.
        Assert.False(Prefs.Instance.HasWeapon(1));

        Play.Do("click Video", "wait 0.1");
        // The video both unlocks and selects the weapon and hides its price.
        Assert.True(Prefs.Instance.HasWeapon(1));
        Assert.Equal(1, Prefs.Instance.SelectedWeapon);
        Assert.True(Play.Active("Equip"));
        Assert.False(Play.Active("Price"));

        Play.Do("click Weapon0", "click Equip");
        Assert.Equal(0, Prefs.Instance.SelectedWeapon);
    }

    [Fact]
    public void GunButtonsAskForPaymentAndAPaidAnswerSelectsTheWeaponForTheLevel()
    {
        Play.Start();
        Play.Do("wait 3", "click Levels", "click PayAK47", "click Level1", "click Play");
        Assert.Contains("[Android] offical_pay WeaponLevel: no payment made", Play.Log);
        Assert.False(Prefs.Instance.HasWeapon(2));
        // Calling CallPay gives the paid answer the earlier request did not get; the level then
        // loads with the AK47 owned and equipped.
        Play.Get<LevelPageOther>("LevelCanvas").CallPay();
        Play.Do("wait 0.1");
        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        Assert.True(Prefs.Instance.HasWeapon(2));
        Assert.True(Play.Active("AK47"));

        Play.Start();
        // Closing the hint without paying still plays level 1, with the pistol.
        Play.Do("wait 3", "click Levels", "click Level1", "click Play", "click CloseHint", "wait 0.1");
        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        Assert.True(Play.Active("Pistol"));
    }

    [Fact]
    public void SoundSettingFlipsTheListenerAndIsRememberedByTheNextRun()
    {
        var file = PrefsFile();
        Play.Start(prefs: file);
        Play.Do("wait 3", "click SettingsBtn");
        Assert.True(Play.Active("SettingsPanel"));
        Play.Do("click Sound");
        Assert.Equal(0, AudioListener.volume);
        // Sound off sets the listener volume to 0 and switches the label and the sprite.
        Assert.Equal("否", Play.Get<Text>("SoundText").text);
        Assert.Equal("volumeOff", Play.Get<Image>("Sound").sprite.name);
        Play.Do("click CloseSettings");
        Assert.False(Play.Active("SettingsPanel"));

        // The volume is reset to 1 here so that the 0 read after the next start can only come from
        // the saved prefs file.
        AudioListener.volume = 1;
        Play.Start(prefs: file);
        Play.Do("wait 3");
        Assert.Equal(0, AudioListener.volume);
        Play.Do("click SettingsBtn", "click Sound");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("是", Play.Get<Text>("SoundText").text);
        File.Delete(file);
    }

    [Fact]
    public void PopupsOpenCloseQuitAndReachTheirAddresses()
    {
        Play.Start(channel: "oppo");
        PlayerPrefs.SetInt("HasWeaponNumber1", 1);
        Play.Do("wait 3", "click Quit");
        // Quit plays the popup-in state on the exit dialog animator.
        Assert.Equal("RatePopupIn", Play.Get<Animator>("ExitDialog").state);
        Play.Do("click No");
        Assert.False(Play.Active("ExitPopup"));
        Menu.msgPopup.SetActive(true);
        Play.Do("click OK");
        Assert.False(Play.Active("MsgPopup"));
        Play.Do("click RateUs", "click MoreGame");
        // The rate link opens an empty address, and MoreGame on the oppo channel goes to the
        // Android side.
        Assert.Contains("OpenURL: \"\"", Play.Log);
        Assert.Contains("[Android] MoreGame", Play.Log);

        Assert.False(Play.Active("DeletePrefs"));
        Menu.deletePrefs = true;
        // DeletePrefs shows up one step after the flag is set; clicking it clears the saved weapon
        // ownership.
        Play.Do("wait 0.1", "click DeletePrefs");
        Assert.Equal(0, PlayerPrefs.GetInt("HasWeaponNumber1"));
        Play.Do("click Quit", "click Yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void RatePopupComesOnLaterRunsOnceARunUntilRated()
    {
        var file = PrefsFile();
        Play.Start(prefs: file);
        Play.Do("wait 5");
        // The first run clears IsFirstGame and shows no rate popup.
        Assert.False(Prefs.Instance.IsFirstGame);
        Assert.False(Play.Active("RatePopup"));

        Play.Start(prefs: file);
        Play.Do("wait 3.5");
        Assert.False(Play.Active("RatePopup"));
        Play.Do("wait 0.1");
        // On a later run the rate popup appears between 3.5 and 3.6 seconds in.
        Assert.Equal("RatePopupIn", Play.Get<Animator>("RatePopup").state);
        Play.Do("click RateLater");
        Assert.Equal("RatePopupOut", Play.Get<Animator>("RatePopup").state);
        Play.Do("wait 0.6");
        // RateLater plays the out animation, and the canvas closes within 0.6 seconds.
        Assert.False(Play.Active("RateUsCanvas"));
        SceneManager.LoadScene(1);
        Play.Do("wait 2");
        // Loading the scene again in the same run does not bring the popup back, so it shows at
        // most once a run.
        Assert.False(Play.Active("RatePopup"));

        Play.Start(prefs: file);
        Play.Do("wait 3.6", "click RateYes", "wait 0.6");
        Assert.Contains("OpenURL: \"\"", Play.Log);
        // RateYes opens the link and records the rating, so the fourth run shows no popup.
        Assert.True(Prefs.Instance.IsRateDone);
        Assert.False(Play.Active("RateUsCanvas"));

        Play.Start(prefs: file);
        Play.Do("wait 5");
        Assert.False(Play.Active("RatePopup"));
        File.Delete(file);
    }

    [Fact]
    public void FreeCoinsButtonShrinksToHalfGrowsBackAndRepeats()
    {
        Play.Start(channel: "oppo");
        Play.Do("wait 2.1");
        var button = GameObject.Find("FreeGold").transform;
        // The scale x is sampled after each of 420 frames, seven seconds at 60 per second.
        var scales = Enumerable.Range(0, 60 * 7).Select(i => { Engine.Frame(); return button.localScale.x; }).ToList();
        int half = scales.IndexOf(0.5f), back = scales.IndexOf(1f, half), again = scales.IndexOf(0.5f, back);
        // The first 0.5, then a 1 after it, then another 0.5 prove the button shrinks, grows back
        // and shrinks again.
        Assert.True(half > 0 && back > half && again > back);
        // A minimum of exactly 0.5 shows the button never shrinks past half, and equal x and y
        // show both axes scale together.
        Assert.Equal(0.5f, scales.Min());
        Assert.Equal(button.localScale.x, button.localScale.y);
    }
}
