// The scenes of the build list, built as the engine's scene files would be: only the objects that
// the scripts look up or need, wired as in the editor. Missing art (sprites, clips) is blank.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.Load with Engine.building set and only makes objects and wires
/// their fields; scripts on active objects are woken after the builder returns, so every field set
/// here is in place when Awake and OnEnable run.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build indices are 0 start, 1 mainmenu, and 2 to 6 for level1 to level5, so level n has index
    /// n + 1. Clear keeps a second call from adding the scenes twice.
    /// </summary>
    public static void Register()
    {
        SceneManager.buildList.Clear();
        SceneManager.buildList.Add(("start", Start));
        SceneManager.buildList.Add(("mainmenu", MainMenu));
        for (int i = 1; i <= 5; i++)
        {
            // Copied on each pass because all the lambdas share the loop's i, which ends at 6;
            // without the copy every level scene would be built as Level(6).
            int level = i;
            SceneManager.buildList.Add(("level" + level, () => Level(level)));
        }
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A null click adds no listener.
    /// </summary>
    static Button Btn(string name, GameObject parent, Action click, bool active = true)
    {
        var g = Obj(name, parent, active);
        g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    // Sets a serialized field, private or not, as the scene file does.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Resources.Load caches by path, so every scene shares one weapons array. If the file is
    /// missing, Load gives null, reading .weapons throws, and the scene build stops.
    /// </summary>
    static Weapon[] Weapons() => ((WeaponsInfo)Resources.Load("Data/Weapons/WeaponsInfo")).weapons;

    static void Start()
    {
        Obj("Prefs").AddComponent<Prefs>().defaultSensi = 1;
        var sound = Obj("SoundController");
        sound.AddComponent<AudioSource>();
        // Each controller's Awake looks up the AudioSource on its own object.
        sound.AddComponent<SoundController>().click = new AudioClip { name = "click" };
        var music = Obj("MusicController");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicController>().menuMusic = new AudioClip { name = "menu" };
        var init = Obj("GameSceneInit").AddComponent<GameSceneInit>();
        Set(init, "slider", Obj("Slider", Obj("LoadingCanvas")).AddComponent<Slider>());
        // Set finds fields by their exact name; a name that GameSceneInit lacks makes GetField
        // give null, and SetValue then throws.
        Set(init, "OpenTime", 2f);
        Set(init, "IsOnInitAndroid", true);
        Set(init, "IsOnStartTimeAd", true);
    }

    static void MainMenu()
    {
        var weapons = Weapons();
        var menuObject = Obj("MainMenu");
        var menu = menuObject.AddComponent<MainMenuNew>();
        var volume = menuObject.AddComponent<ToggleVolume>();
        var canvas = Obj("Canvas");
        // The three pages share Canvas; only MenuCanvas starts active, and the buttons below
        // switch between them.
        var main = menu.menuCanvas = Obj("MenuCanvas", canvas);
        var levels = menu.levelCanvas = Obj("LevelCanvas", canvas, false);
        var shop = menu.weaponCanvas = Obj("WeaponCanvas", canvas, false);

        menu.cashtext = Txt("Cash", main);
        // menu.backButton is read when the button is clicked, not now, so it can be assigned
        // further down.
        Btn("Levels", main, () => { levels.SetActive(true); main.SetActive(false); menu.backButton.gameObject.SetActive(true); });
        Btn("Weapons", main, () =>
        {
            shop.SetActive(true);
            main.SetActive(false);
            menu.backButton.gameObject.SetActive(true);
            menu.quitButton.gameObject.SetActive(false);
        });
        Btn("SettingsBtn", main, () => menu.settingsBtn(true));
        menu.quitButton = Btn("Quit", main, menu.Quit);
        Btn("RateUs", main, menu.Rateus);
        menu.moreBtn = Btn("MoreGame", main, menu.MoreGame).gameObject;
        menu.FreeGlodBtn = Btn("FreeGold", main, menu.FreeGlod).gameObject;
        menu.FreeGlodBtn.AddComponent<WithButtonAnimation>();
        menu.deleteButton = Btn("DeletePrefs", main, menu.DeletePrefs).gameObject;
        // Back sits on Canvas, not MenuCanvas, so hiding the main page does not hide it; it starts
        // inactive, and the Levels and Weapons buttons show it.
        menu.backButton = Btn("Back", canvas, () =>
        {
            levels.SetActive(false);
            shop.SetActive(false);
            main.SetActive(true);
            menu.backButton.gameObject.SetActive(false);
            menu.quitButton.gameObject.SetActive(true);
        }, false);

        // Level page
        var page = levels.AddComponent<LevelPageOther>();
        var levelTrigger = levels.AddComponent<EventTirgger>();
        levelTrigger.Restrict = true;
        levelTrigger.MessengObject = levels;
        levelTrigger.MessengName = "UpdateWeaponHint";
        var levelButtons = new GameObject[5];
        for (int i = 1; i <= 5; i++)
        {
            // Copied for the same reason as in Register, so each button's click passes its own
            // level, 1 to 5.
            int level = i;
            var b = levelButtons[i - 1] = Btn("Level" + i, levels, () => menu.Game(level)).gameObject;
            var lb = b.AddComponent<LevelButton>();
            lb.num = i;
            lb.locked = Obj("LockImg" + i, b).AddComponent<Image>();
            // Only Text1 starts active (i == 1); the other numbers start hidden.
            lb.number = Txt("Text" + i, b, i.ToString(), i == 1);
        }
        // Index 0 holds Level1 and index 4 holds Level5.
        Set(page, "levelBtns", levelButtons);
        var load = Obj("Loading", levels, false);
        load.AddComponent<Text>().text = "Loading...";
        menu.playScene = Btn("Play", levels, () => menu.startGame(load));
        var hint = page.WeaponHint = Obj("WeaponHint", levels);
        // Makes three buttons, PayMP5, PayAK47 and PayM4, under the hint. Each lambda keeps its
        // own n because n is a parameter of the Select lambda, and ToArray runs the lazy Select
        // now, so the buttons exist before the scene wakes.
        Set(page, "gunBtns", new[] { "MP5", "AK47", "M4" }.Select(n => Btn("Pay" + n, hint, () => page.payWeapon(n)).gameObject).ToArray());
        Btn("CloseHint", hint, page.CloseHint);

        // Weapon shop
        var shopTrigger = shop.AddComponent<EventTirgger>();
        shopTrigger.Restrict = true;
        shopTrigger.MessengObject = menuObject;
        shopTrigger.MessengName = "defaultWeapon";
        // One button per weapon, numbered Weapon0 upward in data order, so buttonImages[i] belongs
        // to weapons[i].
        menu.buttonImages = weapons.Select((w, i) => Btn("Weapon" + i, shop, () => menu.WeaponBtn_OnClick(w)).image).ToArray();
        menu.weaponName = Txt("WeaponName", shop);
        menu.displayImage = Obj("WeaponImage", shop).AddComponent<Image>();
        menu.weaponPrice = Obj("WeaponPrice", shop);
        Txt("Price", menu.weaponPrice);
        menu.buyButton = Btn("Buy", shop, menu.BuyWeaponBtn_OnClick);
        Btn("Video", shop, menu.VideoCallWeaponBtn_OnClick);
        menu.equipBtn = Btn("Equip", shop, menu.equipWeapon);
        // Blank sprites, told apart only by name.
        menu.equipImg = new Sprite { name = "equip" };
        menu.equipedImg = new Sprite { name = "equiped" };

        // Settings
        menu.settingsPanel = Obj("SettingsPanel", canvas);
        volume.SoundImg = Btn("Sound", menu.settingsPanel, volume.toggleVolume).image;
        volume.SoundTxt = Txt("SoundText", menu.settingsPanel);
        volume.volumeOn = new Sprite { name = "volumeOn" };
        volume.volumeOff = new Sprite { name = "volumeOff" };
        Btn("CloseSettings", menu.settingsPanel, () => menu.settingsBtn(false));

        // Popups
        menu.exitPopup = Obj("ExitPopup", canvas, false);
        var dialog = Obj("ExitDialog", menu.exitPopup);
        dialog.AddComponent<Animator>();
        Btn("Yes", dialog, menu.YesButton);
        Btn("No", dialog, menu.NoButton);
        menu.msgPopup = Obj("MsgPopup", canvas, false);
        menu.msgHeading = Txt("MsgHeading", menu.msgPopup);
        menu.msgDescription = Txt("MsgDescription", menu.msgPopup);
        Btn("OK", menu.msgPopup, menu.OKButton);
        menu.rewardMsg = Txt("RewardMsg", canvas, "", false);
        menu.GameSplash = Txt("GameSplash", canvas, "splash").gameObject;

        // Rate us, with its popup prefab
        var prefab = Obj("RateUsCanvas", Obj("Prefabs", null, false));
        var popup = Obj("RatePopup", prefab);
        var rate = popup.AddComponent<RateUsHandler>();
        // Playing RatePopupOut sends RateUsOut_Ended to this object 0.5 s later through the
        // Animator's timer.
        popup.AddComponent<Animator>().SetEvent("RatePopupOut", 0.5f, "RateUsOut_Ended");
        // Built without listeners.
        Set(rate, "yesBtn", Btn("RateYes", popup, null));
        Set(rate, "laterBtn", Btn("RateLater", popup, null));
        Set(Obj("RateManager").AddComponent<RateManager>(), "rateUsCanvasPrefab", prefab);
    }

    // Level 1 can be won with the first weapon's rounds; later levels take more than it holds.
    static void Level(int level)
    {
        var weapons = Weapons();
        var pad = Obj("ButtonPad").AddComponent<ButtonPad>();
        // Button1 to Button4 have no listeners. InputControl reads the pad's held and pressed
        // states, and Program's press and release commands message the pad object, which is their
        // parent.
        for (int i = 1; i <= 4; i++) Btn("Button" + i, pad.gameObject, null);
        // Starts hidden.
        pad.AddBulletBtn = Btn("AddBulletBtn", pad.gameObject, pad.AddButtle, false).gameObject;

        var playerObject = Obj("Player");
        var player = playerObject.AddComponent<FPSPlayer>();
        player.FPSWalkerComponent = playerObject.AddComponent<FPSWalker>();
        player.InputComponent = playerObject.AddComponent<InputControl>();
        player.InputComponent.pad = pad;
        player.PlayerWeaponsComponent = playerObject.AddComponent<PlayerWeapons>();
        // Each weapon becomes an inactive child of Player named after it, with weaponNumber equal
        // to its index; ToArray builds them now.
        var guns = weapons.Select((w, i) =>
        {
            var gun = Obj(w.name, playerObject, false).AddComponent<WeaponBehavior>();
            gun.player = player;
            gun.weaponNumber = i;
            return gun;
        }).ToArray();
        // weaponOrder[i] is the weapon whose weaponNumber is i, the index that SelectWeapon
        // activates on its own.
        player.PlayerWeaponsComponent.weaponOrder = guns.Select(g => g.gameObject).ToArray();
        // There are level + 2 enemies: level 1 has 3 with 100 hit points each, and level 5 has 7
        // with 400 each.
        for (int i = 1; i <= level + 2; i++)
        {
            var enemy = Obj("Enemy" + i).AddComponent<AI>();
            enemy.hitPoints = level == 1 ? 100 : 400;
            enemy.target = player;
        }

        var canvas = Obj("Canvas");
        var game = Obj("GameController").AddComponent<GameController>();
        game.FPSPlayerComponent = player;
        game.winReward = 100;
        var hud = game.HUD = Obj("HUD", canvas);
        game.healthText = Txt("Health", hud);
        game.healthText.gameObject.AddComponent<MouseDrag>();
        game.enemiesText = Txt("Enemies", hud);
        game.ammo_bulletsText = Txt("Ammo", hud);
        Btn("Pause", hud, game.pauseGame);
        // GameOver is created active, while GameWin and PausePanel start hidden.
        game.gameOver = Obj("GameOver", canvas);
        game.gameOverText = Txt("GameOverText", game.gameOver);
        Btn("Restart", game.gameOver, game.Restart);
        // Menu appears on three panels and Restart on two; Program's click uses the first button
        // it finds with that name.
        Btn("Menu", game.gameOver, game.Menu);
        game.gameWin = Obj("GameWin", canvas, false);
        game.winCash = Txt("WinCash", game.gameWin);
        game.totalCash = Txt("TotalCash", game.gameWin);
        Btn("Next", game.gameWin, game.Next);
        Btn("Menu", game.gameWin, game.Menu);
        game.loading = Txt("Loading", canvas, "Loading...", false).gameObject;
        game.pausePanel = Obj("PausePanel", canvas, false);
        Btn("Resume", game.pausePanel, game.resumeGame);
        Btn("Restart", game.pausePanel, game.Restart);
        Btn("Menu", game.pausePanel, game.Menu);
        Btn("Quit", game.pausePanel, game.Quit);

        var message = Obj("MessageCanvas").AddComponent<MessageCanvas>();
        message.HUD = hud;
        // The level has its own MsgPopup under Canvas, hidden at the start.
        message.msgPopup = Obj("MsgPopup", canvas, false);
        message.msgHeading = Txt("MsgHeading", message.msgPopup);
        message.msgDescription = Txt("MsgDescription", message.msgPopup);
        Btn("OK", message.msgPopup, message.OKButton);
        Btn("WeaponsBtn", message.msgPopup, message.WeaponsButton);

        // The same WeaponBehavior array that the player's weapons use.
        Set(Obj("WeaponList").AddComponent<Game_GetTherWeaper>(), "WeaponBehaviourList", guns);
        Obj("FPSDisplay").AddComponent<FPSDisplay>();
        Obj("FirstOpenGameUI").AddComponent<FirstOpenGameUI>();
    }
}
