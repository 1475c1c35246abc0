/*
 * Plays levels end to end through the Play helper. Each test starts a fresh run with Play.Start,
 * enters a level with Play.Level, then drives it with named clicks, presses, drags and waits. It
 * checks HUD text, the static GameController counters, prefs and the log. Engine.Frame advances
 * exactly one frame where a value must be read right after one update. KillAll applies heavy
 * damage to every AI found in active objects.
 */
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// This is read anew on each use, so after a restart it gives the new controller; the restart
    /// check compares against a copy taken earlier.
    /// </summary>
    static GameController Game => GameController.Instance;
    static FPSPlayer Player => Play.Get<FPSPlayer>("Player");

    static void KillAll()
    {
        // The win checks after KillAll rely on 1000 damage killing every enemy in these levels.
        foreach (var enemy in Object.FindObjectsOfType<AI>()) enemy.ApplyDamage(1000);
    }

    [Fact]
    public void LevelStartSetsUpTheSavedWeaponCountsEnemiesAndLowersTheMusic()
    {
        Play.Start();
        // Selecting weapon 1 before the level loads is what makes the MP5 the equipped gun and
        // leaves the pistol inactive.
        Prefs.Instance.SelectedWeapon = 1;
        Play.Level(1);
        var mp5 = Play.Get<WeaponBehavior>("MP5");
        Assert.False(Play.Active("Pistol"));
        // The tuple holds clip size, bullets in the clip, reserve ammo, damage and spread of the
        // MP5.
        Assert.Equal((30, 30, 120, 30, 2f), (mp5.bulletsPerClip, mp5.BulletsLeft, mp5.Ammo, mp5.damage, mp5.shotSpread));
        // The static counters mirror the equipped weapon: 30 in the clip and 120 in reserve.
        Assert.Equal((30, 120), (GameController.bulletsLeft, GameController.ammoLeft));
        Assert.Equal("0 \\ 3", Game.enemiesText.text);
        Assert.Equal(0.3f, GameObject.Find("MusicController").GetComponent<AudioSource>().volume);
        Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
        // The weapon becomes current between 0.9 and 1.1 seconds after the briefing closes, so the
        // check at 0.9 sees null and the one after another 0.2 sees the MP5.
        Play.Do("click OK", "wait 0.9");
        Assert.Null(Game_GetTherWeaper.currentWeapon);
        Play.Do("wait 0.2");
        Assert.Same(mp5, Game_GetTherWeaper.currentWeapon);
    }

    [Fact]
    public void HudShowsHealthAmmoAndEnemiesWithWarningColours()
    {
        Play.Start();
        Play.Level(1);
        Play.Do("click OK", "wait 0.1");
        Assert.Equal("12 \\ 48", Play.Get<Text>("Ammo").text);
        Assert.Equal("100", Play.Get<Text>("Health").text);
        var pistol = Play.Get<WeaponBehavior>("Pistol");
        // The cases trace the ammo thresholds: 21 is white, 20 down to 11 is yellow, and 10 is
        // red.
        foreach (var (ammo, colour) in new[] { (21, Color.white), (20, Color.yellow), (11, Color.yellow), (10, Color.red) })
        {
            pistol.Ammo = ammo;
            // One frame lets the HUD repaint with the new ammo before its colour is read.
            Engine.Frame();
            Assert.Equal(colour, Play.Get<Text>("Ammo").color);
        }
        // Health switches from white to red between 21 and 20 hit points, with no yellow step.
        Player.HitPoints = 21;
        Engine.Frame();
        Assert.Equal(Color.white, Play.Get<Text>("Health").color);
        Player.HitPoints = 20;
        Engine.Frame();
        Assert.Equal(Color.red, Play.Get<Text>("Health").color);
    }

    [Fact]
    public void BriefingStopsTimeOnTheFirstLoadOfALevelOnly()
    {
        Play.Start();
        Play.Level(1);
        Assert.Equal("目标!", Play.Get<Text>("MsgHeading").text);
        // The first load of a level shows the briefing with time stopped and the HUD hidden; OK
        // restores a time scale of 1.
        Assert.Equal(0, Time.timeScale);
        Assert.False(Play.Active("HUD"));
        Play.Do("click OK");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Play.Active("HUD"));
        // Returning to level 1 through the menu is a second load, so the briefing must stay closed
        // and time keep running.
        Play.Do("click Pause", "click Menu", "wait 0.1", "click Levels", "click Level1", "click Play", "wait 0.5");
        Assert.False(Play.Active("MsgPopup"));
        Assert.True(Play.Active("HUD"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PadButtonsFireReloadAndSprint()
    {
        Play.Start();
        Play.Level(1);
        Play.Do("click OK", "press Button2");
        var pad = Play.Get<ButtonPad>("ButtonPad");
        Engine.Frame();
        // One frame after the press, Button2Pressed is already false while Button2Held is still
        // true, so the pressed flag lasts a single frame.
        Assert.False(pad.Button2Pressed);
        Assert.True(pad.Button2Held);
        Play.Do("release Button2", "press Button3", "wait 0.1");
        Assert.True(Player.FPSWalkerComponent.sprintActive);
        Play.Do("release Button3", "wait 0.1");
        Assert.False(Player.FPSWalkerComponent.sprintActive);

        Play.Do("press Button1", "wait 0.5");
        // Half a second of fire has spent part of the pistol's 12-round clip but not all of it.
        Assert.InRange(GameController.bulletsLeft, 1, 11);
        Play.Do("wait 1.5");
        // Two seconds in, the clip has emptied and reloaded once from the 48 in reserve: 48 - 12 =
        // 36.
        Assert.Equal(36, GameController.ammoLeft);
        Play.Do("release Button1", "wait 0.1");
        int left = GameController.bulletsLeft;
        Play.Do("press Button2", "wait 0.1");
        // A manual reload fills the clip to 12 and takes only the missing rounds; with 5 left, the
        // reserve goes 36 - 12 + 5 = 29.
        Assert.Equal((12, 36 - 12 + left), (GameController.bulletsLeft, GameController.ammoLeft));

        // Disabling button 2 hides only that button; the others stay active.
        pad.EnableButton(2, false);
        Assert.False(Play.Active("Button2"));
        Assert.True(Play.Active("Button1"));
    }

    [Fact]
    public void KillingEveryEnemyWinsTheLevelAndUnlocksTheNext()
    {
        Play.Start();
        Play.Level(1);
        Play.Do("click OK", "press Button1", "wait 2");
        // Two seconds of fire kills all three enemies, but the win panel appears only after a
        // further delay.
        Assert.Equal("3 \\ 3", Game.enemiesText.text);
        Assert.False(Play.Active("GameWin"));
        Play.Do("wait 1.5");
        Assert.Equal("奖金\t\t\t100", Play.Get<Text>("WinCash").text);
        Assert.Equal("100", Play.Get<Text>("TotalCash").text);
        Assert.Equal(100, Prefs.Instance.CurrentCash);
        // Winning level 1 unlocks the next level through the complete2 key.
        Assert.Equal(1, PlayerPrefs.GetInt("complete2"));
        Assert.False(Play.Active("HUD"));
        Assert.Contains("[Android] ad 2 shown", Play.Log);
        Play.Do("click Next", "wait 0.1");
        Assert.True(Play.Active("LevelCanvas"));

        // The first click on the locked Level5 unlocks it through the rewarded ad after a short
        // wait, as in the menu tests; the second click selects it.
        Play.Do("click Level5", "wait 0.1", "click Level5", "click Play", "wait 0.5", "click OK");
        KillAll();
        Play.Do("wait 2.1");
        Assert.Equal(200, Prefs.Instance.CurrentCash);
        // Level 5 still pays another 100 but leaves complete6 at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("complete6"));
    }

    [Fact]
    public void DyingShowsTheGameOverPanelAndAnInterstitialUnlessNoAdsWasBought()
    {
        foreach (var noAds in new[] { false, true })
        {
            Play.Start();
            Prefs.Instance.IsNoAdsPurchased = noAds;
            Play.Level(1);
            // Standing still for 17.5 seconds lets the enemies kill the player; the message is set
            // at once, but the panel comes two seconds later.
            Play.Do("click OK", "wait 17.5");
            Assert.Equal("你死了", Game.gameOverText.text);
            Assert.False(Play.Active("GameOver"));
            Play.Do("wait 2");
            Assert.True(Play.Active("GameOver"));
            Assert.False(Play.Active("HUD"));
            Assert.Contains("[Android] ad 2 shown", Play.Log);
            Play.Do("wait 1.5");
            // The Android ad is shown in both rounds; only the Chartboost interstitial depends on
            // whether no-ads was bought.
            Assert.Equal(!noAds, Play.Log.Contains("Chartboost: interstitial shown at Default"));
        }
    }

    [Fact]
    public void OutOfAmmoOffersBulletsForCashOrEndsTheLevel()
    {
        Play.Start();
        Prefs.Instance.CurrentCash = 100;
        Play.Level(2);
        // Eight seconds of fire empties the level 2 weapon, and with 100 cash the offer to buy
        // bullets appears.
        Play.Do("click OK", "press Button1", "wait 8");
        Assert.True(Play.Active("AddBulletBtn"));
        Assert.Equal("没有弹药", Game.gameOverText.text);
        Player.HitPoints = 0;
        KillAll();
        Play.Do("wait 3");
        // While the offer is open, neither dying nor killing every enemy ends the level.
        Assert.False(Play.Active("GameOver") || Play.Active("GameWin"));

        Play.Start();
        Prefs.Instance.CurrentCash = 100;
        Play.Level(2);
        Play.Do("click OK", "press Button1", "wait 8", "click AddBulletBtn");
        // The bullets cost all 100 of the cash and give 20 rounds of reserve ammo.
        Assert.Equal(0, Prefs.Instance.CurrentCash);
        Assert.Equal(20, GameController.ammoLeft);
        Assert.False(Play.Active("AddBulletBtn"));
        Play.Do("wait 4");
        Assert.True(Play.Active("GameWin"));

        Play.Start();
        // With 99 cash, one short, no offer appears and the level ends in game over.
        Prefs.Instance.CurrentCash = 99;
        Play.Level(2);
        Play.Do("click OK", "press Button1", "wait 10");
        Assert.False(Play.Active("AddBulletBtn"));
        Assert.True(Play.Active("GameOver"));
        Assert.Equal("没有弹药", Game.gameOverText.text);
    }

    [Fact]
    public void PauseResumeRestartMenuAndQuit()
    {
        Play.Start(ad: "1");
        Play.Level(1);
        // The marker is counted before pausing, so the assert shows that pausing logs the ad
        // exactly once more.
        int ads = Play.Count("=========广告内容开启");
        Play.Do("click OK", "click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Active("PausePanel"));
        Assert.False(Play.Active("HUD"));
        Assert.Equal(ads + 1, Play.Count("=========广告内容开启"));
        Play.Do("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Play.Active("HUD"));

        var before = Game;
        Play.Do("click Pause", "click Restart");
        // Restart goes through the loading screen, and about a second later a new GameController
        // runs level 1.
        Assert.True(Play.Active("Loading"));
        Play.Do("wait 1.1");
        Assert.NotSame(before, Game);
        Assert.Equal("level1", SceneManager.GetActiveScene().name);

        Play.Do("click Pause", "click Menu", "wait 0.1");
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
        // Leaving for the menu from the pause panel restores a time scale of 1.
        Assert.Equal(1, Time.timeScale);
        Play.Do("click Levels", "click Level1", "click Play", "wait 0.5", "click Pause", "click Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void FpsCounterLabelsTheTopLeft()
    {
        Play.Start();
        Play.Level(1);
        Play.Do("click OK", "wait 3");
        var (rect, text) = Assert.Single(Engine.labels);
        // Exactly one GUI label exists, and 60 frames per second gives 1000 / 60 = 16.7 ms; it
        // sits in a 1920 by 21 strip at the origin.
        Assert.Equal("16.7 ms (60 fps)", text);
        Assert.Equal(new Rect(0, 0, 1920, 21), rect);
    }

    [Fact]
    public void DraggedHudObjectFollowsThePointerAndStays()
    {
        Play.Start();
        Play.Level(1);
        // Dragging Health by 30, -20 moves its text to that position, and it is still there 0.2
        // seconds later.
        Play.Do("click OK", "drag Health 30 -20", "wait 0.2");
        Assert.Equal(new Vector3(30, -20, 0), Game.healthText.transform.position);
    }
}
