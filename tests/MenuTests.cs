/*
 * Drives the start_game menu scene. BuildMenu creates the save, each menu singleton through Make,
 * the 44 CanvSwitch pages and the map; tests then call menu methods, send OnMouseDown or
 * visibility messages, and advance time with Host.Run. Results are read from page animators'
 * lastPlayed, from SavingManager's data and from PlayerPrefs, where Saves tells whether an action
 * wrote the save. Make keeps each object inactive until its fields are set and filled, so its
 * Awake runs on finished fields. A few tests build smaller scenes of their own for the intro, the
 * rocks, render culling and the quality check.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using Assets.SimpleAndroidNotifications;
using AppodealAds.Unity.Api;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Set by BuildMenu; tests that do not call it use only what they make themselves.
    /// </summary>
    MenuGame menu;
    MapsManager maps;
    CanvSwitch canv;
    CameraFollowMenu cam;

    // A component on an inactive object, filled, then woken as the scene would; singletons are shared.
    static T Make<T>(Action<T> set = null, int size = 32, params Type[] with) where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        // Extra components named in with are added by reflection before T, so they are present
        // when T first runs on activation.
        foreach (var w in with) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(w).Invoke(go, null);
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        Scene.Fill(c, size);
        // Only types with a public static Instance property are registered in Scene.shared.
        if (typeof(T).GetProperty("Instance", BindingFlags.Static | BindingFlags.Public) != null) Scene.shared[typeof(T)] = c;
        go.SetActive(true);
        return c;
    }
    /// <summary>
    /// Finds fields declared on the object's own type or inherited non-private ones; an unknown
    /// name gives null, so Get then throws.
    /// </summary>
    static FieldInfo Field(object o, string f) { return o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public); }
    static T Get<T>(object o, string f) { return (T)Field(o, f).GetValue(o); }

    /// <summary>
    /// A page is an AnimDisable with an Animator and CanvasGroup, filled with size 0.
    /// </summary>
    static Animator Page() { return Make<AnimDisable>(null, 0, typeof(Animator), typeof(CanvasGroup)).GetComponent<Animator>(); }
    static T WithText<T>(Transform parent = null) where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent);
        go.AddComponent<Text>();
        return go.AddComponent<T>();
    }
    static Animator Goal()
    {
        // A goal animator with a slider child, whose own child holds a LangText with its Text.
        var goal = new GameObject("goal").AddComponent<Animator>();
        var slider = new GameObject("slider").AddComponent<Slider>();
        slider.transform.SetParent(goal.transform);
        WithText<LangText>(slider.transform);
        return goal;
    }

    // The "start_game" scene: the save, the menu's singletons, its pages, map and camera.
    void BuildMenu()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.RefuseSignInForTest(true);
        GooglePlayGames.PlayGamesPlatform.Instance.RefuseSignInForTest(false);
        IAPButton.IAPButtonStoreManager.Instance.AllowPaymentForTest(false);
        // A SavingManager is added only when none exists or its object was destroyed (Unity's null
        // check on gameObject), so a profile prepared by Played or ColdStart is kept.
        if (SavingManager.instance == null || !SavingManager.instance.gameObject) Scene.Add<SavingManager>();
        // One extra page that is not in canv.anims.
        Page();
        Make<AudioManager>();
        // 44 pages, indices 0 to 43, the highest being the key page 43 that hideKey closes.
        canv = Make<CanvSwitch>(c => c.anims = Enumerable.Range(0, 44).Select(i => Page()).ToArray());
        cam = Make<CameraFollowMenu>(null, 3, typeof(Animator));
        Make<LangSelection>(); Make<GameService>(); Make<KeyText>(); Make<gold_scores>(); Make<LoadManager>(); Make<AdsManager>();
        Make<UpgradeManager>(); Make<ball_selection>(); Make<UpgradePopup>(); Make<SettingsSelection>(); Make<NewLevel>(); Make<StageVisibilityDetail>();
        // The same cart image serves all three cart slots.
        Make<UpdateStatus>(u => u.cart1_img = u.cart2_img = u.cart3_img = Cart());
        Make<SkyFog>(null, 3, typeof(Animator));
        Make<InfoPopup>(p => p.body_item = WithText<LangText>());
        Make<StageTasksManager>(null, 32, typeof(GraphicRaycaster));
        Make<GoalsManager>(g => g.goals_anim = Enumerable.Range(0, 40).Select(i => Goal()).ToArray());
        Make<CanvSwitchOptions>(o => o.canv_groups = Enumerable.Range(0, 10).Select(i => Page().GetComponent<CanvasGroup>()).ToArray());
        menu = Make<MenuGame>(m =>
        {
            // These two fields are set by reflection before Fill and activation.
            Field(m, "timer_secords").SetValue(m, WithText<ButtonTimer>());
            Field(m, "unbreak_lang").SetValue(m, WithText<LangText>());
        });
        maps = Make<MapsManager>(m =>
        {
            // 19 world lines, 20 time texts and 20 play texts, with the map filled at size 20.
            m.world_line = Enumerable.Range(0, 19).Select(i => new GameObject("line").AddComponent<Animator>()).ToArray();
            m.map_detail_time_text_anim = Enumerable.Range(0, 20).Select(i => WithText<Animator>()).ToArray();
            m.but_play_text = Enumerable.Range(0, 20).Select(i => WithText<Animator>().gameObject.AddComponent<LangText>()).ToArray();
        }, 20);
        // Every LangText without a Text gets one, as in the level scene.
        foreach (var l in UnityEngine.Object.FindObjectsOfType<LangText>())
            if (l.GetComponent<Text>() == null) l.gameObject.AddComponent<Text>();
    }
    static Image Cart()
    {
        var img = new GameObject("cart").AddComponent<Image>();
        new GameObject("text").AddComponent<Text>().transform.SetParent(img.transform);
        return img;
    }
    /// <summary>
    /// The 0.2 s run lets the menu's start routines play.
    /// </summary>
    void Open() { BuildMenu(); Host.Run(0.2f); }

    string Shown(int page) { return canv.anims[page].lastPlayed; }
    void Shows(int page) { Assert.Equal("show", Shown(page)); }
    void Hides(int page) { Assert.Equal("hide", Shown(page)); }
    string Cam => cam.GetComponent<Animator>().lastPlayed;
    static string Text(Component c) { return c.GetComponent<Text>().text; }
    /// <summary>
    /// Writes key and value pairs into one data object; an odd count reads past the end of kv.
    /// </summary>
    static void Put(int obj, params string[] kv) { for (int i = 0; i < kv.Length; i += 2) SavingManager.setData(obj, kv[i], kv[i + 1]); }
    static string Data(int obj, string key) { return SavingManager.getData(obj, key); }
    static string Dec(int obj, string key) { return SavingManager.getDecData(obj, key); }

    static int mark;
    // Whether the action writes the save: a value set just before it reaches PlayerPrefs only if it saves.
    static bool Saves(Action a)
    {
        // Each call stores a new updData value (mark only grows), so any save after it changes the
        // stored gameData string and a skipped save leaves it equal.
        SavingManager.setDecData(0, "updData", (++mark).ToString());
        string before = PlayerPrefs.GetString("gameData");
        a();
        return PlayerPrefs.GetString("gameData") != before;
    }

    // A profile that has played the training (and taken its goal), with the given data 6 values.
    static void Played(params string[] data6)
    {
        // The training level's time of 30 and its goal flag are set, then saved, so later
        // SavingManagers load this profile.
        Scene.Add<SavingManager>();
        SavingManager.setData(7, "time", "30");
        SavingManager.setData(3, "gl00", "1");
        Put(6, data6);
        SavingManager.saveData();
    }

    [Fact]
    public void ColdStart()
    {
        // The static list of sent notifications is emptied, so the count of 7 covers only this
        // start.
        NotificationManager.sent.Clear();
        Scene.Add<SavingManager>();
        SavingManager.setDecData(0, "vol_snd", "0.5");
        SavingManager.setDecData(1, "00", "0");
        SavingManager.setDecData(1, "01", "1");
        Put(6, "lvls_unlck", "1");
        // Level times 63.53 and 65.75; 63.53 s appears as 01:03.53.
        Put(7, "time", "63.53", "artfct", "2");
        Put(8, "time", "65.75", "enm", "3", "spec", "2");
        BuildMenu();
        Host.Frame();

        Assert.Equal(0.5f, Get<Slider>(menu, "volume_sound").value);
        Assert.Same(maps.medal_sprites[0], maps.map_detail_time_medal[0].sprite);
        Assert.Same(maps.medal_sprites[1], maps.world_medal[1].sprite);
        Assert.Equal("01:03.53", Text(maps.map_detail_time_text_anim[0]));
        Assert.Equal(LocalizationSupport.GetString("collected"), Text(maps.map_detail_artifact_text[0]));
        Assert.Equal("done", maps.map_detail_enemy[1].lastPlayed);
        Host.Run(0.16f);
        Shows(2);

        // Seven notifications are sent, and the second stored time lies more than 23 hours ahead.
        Assert.Equal(7, NotificationManager.sent.Count);
        var times = PlayerPrefsX.GetStringArray("daytimeNotifi");
        Assert.True(DateTime.Parse(times[1]) > DateTime.Now.AddHours(23));
        Assert.Same(SkyFog.Instance.skyboxes[0], RenderSettings.skybox);
        Assert.Equal("1", Dec(0, "dayTime"));
    }

    [Fact]
    public void ReturnFromALevelShowsTheMap()
    {
        Played();
        // 20.1 s pass before the menu opens, after which the map pages 4 and 9 show.
        Host.Run(20.1f);
        Open();
        Shows(4);
        Shows(9);
    }

    [Fact]
    public void PlayBeforeTrainingLoadsLevel00WithBall27()
    {
        Open();
        // Before the training, play sets "first" to 1, balls 27 and 28, and loads level_00 within
        // 1 s; the reload shows ball 27 was saved.
        menu.start_game();
        Assert.Equal("1", Dec(0, "first"));
        Assert.Equal("28", Data(6, "pl_ball2"));
        Assert.Equal("27", Data(6, "pl_ball1"));
        Host.Run(1f);
        Assert.Equal("level_00", SceneManager.GetActiveScene().name);
        PlayerPrefs.Reload();
        Scene.Add<SavingManager>();
        Assert.Equal("27", Data(6, "pl_ball1"));
    }

    [Fact]
    public void LevelUpPresentGivesGold()
    {
        SceneManager.SetActiveForTest("start_game");
        Played();
        Put(1, "exp", "1300", "gold", "100");                  // level 3 on the menu's start
        SavingManager.saveData();
        Scene.Add<SavingManager>();
        Open();
        menu.start_game();
        Shows(34);
        Assert.Equal("present", Cam);
        Assert.Equal("3", NewLevel.Instance.level_text.text);

        NewLevel.Instance.closeInfo();
        // Closing the level-up present raises gold from 100 to 130 and clears lvl_new.
        Assert.Equal("130", Data(1, "gold"));
        Assert.Equal("0", Data(6, "lvl_new"));
        Host.Run(1.1f);
        Shows(9);
    }

    [Fact]
    public void MapFlowWritesResultsAndUnlocksNextLevel()
    {
        Played("stgs_unlck", "1", "lvls_unlck", "2", "lvl_upd", "0201211");
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        SavingManager.setData(9, "time", "88,60");                  // as the level saves it on a German phone
        Open();
        menu.start_game();
        Shows(12);
        // The German decimal comma is read as 88.60 s, shown as 01:28.60.
        Host.Run(1f);
        Assert.Equal("0", Dec(1, "02"));
        Assert.Same(maps.medal_sprites[0], maps.world_medal[2].sprite);
        Assert.Equal("01:28.60", Text(maps.map_detail_time_text_anim[2]));
        // Within 6 s the results are written back, level 3 is unlocked, the review page 41 shows,
        // and lvl_upd becomes "no".
        Host.Run(5f);
        Assert.Equal("2", Data(9, "artfct"));
        Assert.Equal("2", Data(9, "spec"));
        Assert.Equal("3", Data(6, "lvls_unlck"));
        Shows(41);
        Assert.Equal(LocalizationSupport.GetString("gameRate"), maps.textReview.text);
        Assert.Equal("no", Data(6, "lvl_upd"));
    }

    [Fact]
    public void UnlockingLevel8ShowsTheFollowUsAd()
    {
        // Unlocking raises lvls_unlck from 7 to 8 and shows page 38.
        Played("stgs_unlck", "3", "lvls_unlck", "7", "lvl_upd", "0710000");
        Open();
        menu.start_game();
        Host.Run(5f);
        Assert.Equal("8", Data(6, "lvls_unlck"));
        Shows(38);
    }

    [Fact]
    public void TapsOnStagesAndLevels()
    {
        Played();
        Open();
        // Stage 0 keeps the default stage_index 0; stage 1 and a level card are added beside it.
        var stage0 = Scene.Add<StageSelection>();
        var stage1 = Scene.Add<StageSelection>();
        stage1.stage_index = 1;
        var level0 = Scene.Add<StageMapSelection>();

        Host.Send(stage0.gameObject, "OnMouseDown");
        Assert.Equal("stage0", Cam);
        Assert.Contains("show", StageVisibilityDetail.Instance.world_map[0].triggers);
        Host.Send(stage1.gameObject, "OnMouseDown");
        Assert.Equal("stage1", Cam);
        Assert.Equal("show_3", StageTasksManager.Instance.anim_main.lastPlayed);

        SavingManager.setDecData(0, "sel_stage", "0");
        Host.Send(level0.gameObject, "OnMouseDown");
        Shows(10);
        // Closing the map card writes the save, hides page 10 and returns to the map page 9.
        Assert.True(Saves(() => maps.closeMap(0)));
        Hides(10);
        Shows(9);
    }

    [Fact]
    public void StageTasksTickAndContinueUnlocks()
    {
        Played("stgs_unlck", "2", "lvls_unlck", "3");
        // Counts for medals, enemy wins, specials and an entry in data object 28 meet stage 2's
        // tasks.
        Put(1, "all_mdl", "3", "all_ens", "1", "all_spc", "1");
        Put(28, "x_dr", "3");
        Open();
        var tasks = StageTasksManager.Instance;
        var stage2 = Scene.Add<StageSelection>();
        stage2.stage_index = 2;

        Host.Send(stage2.gameObject, "OnMouseDown");
        Assert.Equal("show", tasks.anim_main.lastPlayed);
        Host.Run(2.5f);
        // 2.5 s after opening, all four task animators have played "yes" and continue is enabled.
        foreach (var a in new[] { tasks.anim_task1, tasks.anim_task2, tasks.anim_task3, tasks.anim_task4 })
            Assert.Equal("yes", a.lastPlayed);
        Assert.Equal("11111", Data(5, "st_avl2"));
        Assert.True(tasks.but_continue.interactable);

        // Continue writes the save, unlocks level 4 and returns to the map.
        Assert.True(Saves(tasks.buttonContinue));
        Assert.Equal("4", Data(6, "lvls_unlck"));
        Shows(9);
    }

    [Fact]
    public void UnmetStageTasksLeadToWhatTheyNeed()
    {
        Played();
        Open();
        var tasks = StageTasksManager.Instance;
        // With only the training played, stage 4's tasks are unmet: back works, continue does not.
        maps.selectStage(4);
        Host.Run(2.5f);
        Assert.True(tasks.but_back.interactable);
        Assert.False(tasks.but_continue.interactable);

        // Task 4 leads to the upgrade page 3 and selects stage 3; task 1 leads to page 10 plus the
        // level getTask1Level returns.
        tasks.task4Select();
        Shows(3);
        Assert.Equal("3", Dec(0, "sel_stage"));
        maps.selectStage(4);
        Host.Run(2.5f);
        tasks.task1Select();
        Shows(10 + maps.getTask1Level());
    }

    [Fact]
    public void LevelCardLoadsTheLevelInEnemyMode()
    {
        Played();
        Open();
        SceneManager.SetActiveForTest("start_game");
        // The enemy card writes the save and sets isEnmOn; page 37 shows at once, page 33 at 0.3
        // s, and level_12 is active by 0.9 s.
        Assert.True(Saves(() => maps.loadMapEnemy(12)));
        Assert.Equal("1", Dec(0, "isEnmOn"));
        Shows(37);
        Host.Run(0.3f);
        Assert.Equal("start_game", SceneManager.GetActiveScene().name);
        Shows(33);
        Host.Run(0.6f);
        Assert.Equal("level_12", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheSpecialMissionTakesTheMissionBall()
    {
        Played();
        Open();
        // The special mission sets isSpecOn, takes ball 27 and loads level_03 within 1 s.
        maps.loadMapSpec(3);
        Assert.Equal("1", Dec(0, "isSpecOn"));
        Assert.Equal("27", Data(6, "pl_ball1"));
        Host.Run(1f);
        Assert.Equal("level_03", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuSections()
    {
        Played();
        Open();
        // Each section's show opens its page, and its hide writes the save and returns to the map
        // page 9.
        foreach (var (show, hide, page) in new (Action, Action, int)[] {
            (menu.showGoals, menu.hideGoals, 8), (menu.showUpgrade, menu.hideUpgrade, 3), (menu.showColor, menu.hideColor, 1), (menu.showCart, menu.hideCart, 6) })
        {
            show();
            Shows(page);
            Assert.True(Saves(hide));
            Hides(page);
            Shows(9);
        }
        menu.buyStart();
        Shows(40);
        // The shop pages 40, 39, 7 and 43 each close with their own hide.
        foreach (var (hide, page) in new (Action, int)[] { (menu.hideStart, 40), (menu.hideVip, 39), (menu.hideGold, 7), (menu.hideKey, 43) })
        {
            hide();
            Hides(page);
        }

        // Opening cloud save sets gp_log and shows page 36; closing it writes the save.
        menu.showCloudSave();
        Assert.Equal("1", Dec(0, "gp_log"));
        Shows(36);
        Assert.True(Saves(menu.hideCloudSave));
        Hides(36);

        var options = CanvSwitchOptions.Instance;
        var opt = options.canv_groups.Select(g => g.GetComponent<Animator>()).ToArray();
        // Options hide main page 2 and open options group 1; right_options moves to group 2;
        // closing writes the save, shows page 2 with the camera at "start" and stores set_page 2.
        options.show_options(2);
        Hides(2);
        Assert.Equal("show", opt[1].lastPlayed);
        options.right_options();
        Assert.Equal("right_show", opt[2].lastPlayed);
        Assert.True(Saves(options.hide_options));
        Shows(2);
        Assert.Equal("start", Cam);
        Assert.Equal("2", Dec(0, "set_page"));
    }

    [Fact]
    public void Settings()
    {
        Open();
        // With no saved quality the menu starts on lighting 2.
        Assert.True(cam.lighting[2].activeSelf);
        Get<Slider>(menu, "volume_sound").value = 0.25f;
        Get<Slider>(menu, "volume_music").value = 0.5f;
        menu.changeVolumeSound();
        menu.changeVolumeMusic();
        // Sound 0.25 is stored as "0.25" and drives AudioListener.volume; music 0.5 goes to the
        // music source.
        Assert.Equal("0.25", Dec(0, "vol_snd"));
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(0.5f, AudioManager.Instance.music.volume);

        var set = SettingsSelection.Instance;
        // Quality "1" turns on lighting 1; vision "0" gives a fog end of 2500; control 1 is
        // stored; each selects its button.
        menu.setQuality("1");
        Assert.True(cam.lighting[1].activeSelf);
        Assert.Equal("selected", set.but_light_medium.lastPlayed);
        menu.setVision("0");
        Assert.Equal(2500f, RenderSettings.fogEndDistance);
        Assert.Equal("selected", set.but_vis_near.lastPlayed);
        menu.setControl1();
        Assert.Equal("1", Dec(0, "control"));
        Assert.Equal("selected", set.but_cont1.lastPlayed);
    }

    [Fact]
    public void SlowDeviceLowersQuality()
    {
        float frame = Host.frameTime;
        try
        {
            // A frame time of 1/57.5 s makes the counter see 57.5 frames per second; by 2.5 s the
            // quality check has stored quality 1.
            Host.frameTime = 1f / 57.5f;
            Scene.Add<SavingManager>();
            Scene.Fill(Scene.Add<CameraFollow>());
            var level = Scene.Add<QualityCheck>().gameObject;
            level.AddComponent<FPSCounter>();
            var game = new GameObject("MenuInGame");
            game.SetActive(false);
            // fps is called on a MenuInGame whose object stays inactive.
            game.AddComponent<MenuInGame>().fps();
            Host.Run(2.5f);
            Assert.Equal("1", Dec(0, "quality"));
            UnityEngine.Object.Destroy(level);

            // The next menu start applies the lowered quality: shadows off, lighting 0, the low
            // button selected, and 57.5 stored as fps to one decimal place.
            BuildMenu();
            Host.Frame();
            Assert.Equal("0", Dec(0, "shadows"));
            Assert.True(cam.lighting[0].activeSelf);
            Assert.Equal("selected", SettingsSelection.Instance.but_light_low.lastPlayed);
            Assert.Equal(57.5f, PlayerPrefs.GetFloat("fps"), 1);
        }
        finally
        {
            // frameTime and the static numberFPS are restored even when an assert fails, so later
            // tests run at the normal rate.
            Host.frameTime = frame;
            MenuInGame.numberFPS = 0;
        }
    }

    static IAPButton Iap(Action paid, Action<Product, PurchaseFailureReason> failed)
    {
        // A store button whose success calls paid and whose failure calls failed.
        var b = Scene.Add<IAPButton>();
        b.onPurchaseComplete.AddListener(p => paid());
        b.onPurchaseFailed.AddListener(failed);
        return b;
    }
    void Click(IAPButton b)
    {
        // Purchasing shows the indicator page 37, and completion or failure hides it again.
        menu.setupEventPurchaseIndicator();
        Shows(37);
        b.PurchaseProduct();
        Hides(37);
    }

    [Fact]
    public void Purchases()
    {
        Played();
        Open();
        var store = IAPButton.IAPButtonStoreManager.Instance;
        var color = Iap(menu.buyColorAction, menu.failPurchaseColor);
        var exp = Iap(menu.buyExpAction, menu.failPurchaseExp);
        var unbreak = Iap(menu.buyUnbreakAction, menu.failPurchaseUnbreak);

        menu.buyColor();
        Shows(32);
        // Payment is refused, so the color is not bought (pl_buy3 stays 0).
        Click(color);
        Assert.Equal("0", Data(6, "pl_buy3"));

        menu.buyExp();
        Shows(30);
        // A DuplicateTransaction failure still grants the booster: crtv4 and ad_buy become 1.
        store.AllowPaymentForTest(false, PurchaseFailureReason.DuplicateTransaction);
        Click(exp);
        Assert.Equal("1", Data(1, "crtv4"));
        Assert.Equal("1", Data(6, "ad_buy"));

        // With payment allowed, unbreak sets crtv5 and its label, and color sets pl_buy3, vip_buy
        // and hides the VIP object.
        store.AllowPaymentForTest(true);
        menu.buyUnbreak();
        Shows(31);
        Click(unbreak);
        Assert.Equal("1", Data(1, "crtv5"));
        Assert.Equal(LocalizationSupport.GetString("Get_unbreakOn"), Text(Get<LangText>(menu, "unbreak_lang")));
        menu.buyColor();
        Click(color);
        Assert.Equal("1", Data(6, "pl_buy3"));
        Assert.False(Get<GameObject>(menu, "obj_vip").activeSelf);
        Assert.Equal("1", Data(6, "vip_buy"));

        // Each further buyUnbreak toggles isUnbreakDisabled, 1 and then 0.
        menu.buyUnbreak();
        Assert.Equal(1, PlayerPrefs.GetInt("isUnbreakDisabled"));
        menu.buyUnbreak();
        Assert.Equal(0, PlayerPrefs.GetInt("isUnbreakDisabled"));
    }

    [Fact]
    public void RestorePurchases()
    {
        Open();
        var restore = Make<RestoreManager>();
        var body = InfoPopup.Instance.body_item;
        // Off the iPhone platform restore only hides the indicator and the popup never plays.
        restore.RestoreTransactions();
        Hides(37);
        Assert.Null(InfoPopup.Instance.anim.lastPlayed);

        // On the iPhone platform restore writes the save, shows restoreInfo and sets restored to
        // 1; a second restore shows restoreTwise.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.True(Saves(restore.RestoreTransactions));
        Assert.Equal("show", InfoPopup.Instance.anim.lastPlayed);
        Assert.Equal(LocalizationSupport.GetString("restoreInfo") + "\n", Text(body));
        Assert.Equal("1", Dec(0, "restored"));
        restore.RestoreTransactions();
        Assert.Equal(LocalizationSupport.GetString("restoreTwise"), Text(body));
    }

    [Fact]
    public void DailyBonusOncePerPassedNotification()
    {
        Scene.Add<SavingManager>();
        // Eight notification times: the first three one day in the past, entry i otherwise i days
        // ahead.
        PlayerPrefsX.SetStringArray("daytimeNotifi", Enumerable.Range(0, 8).Select(i => DateTime.Now.AddDays(i < 3 ? -1 : i).ToString()).ToArray());
        Open();
        // The daily bonus page 42 shows +260; after 3.1 s gold is 260 and keys 5, and a second
        // visit adds no gold.
        canv.switch_page_go_fast(99, 9);
        Shows(42);
        Assert.Equal("+260", Get<Text>(menu, "dayBonusText").text);
        Host.Run(3.1f);
        Assert.Equal("260", Data(1, "gold"));
        Assert.Equal("5", Data(1, "keys"));

        canv.switch_page_go_fast(99, 9);
        Host.Run(3.1f);
        Assert.Equal("260", Data(1, "gold"));
    }

    [Fact]
    public void VideoButtonAndFollowUs()
    {
        Open();
        var video = Get<Button>(menu, "but_video");
        // The video button follows rewarded video availability: shown while loaded, hidden once
        // removed from Appodeal.loaded.
        Appodeal.initialize("key", Appodeal.REWARDED_VIDEO, true);
        Host.Frame();
        Assert.True(video.gameObject.activeSelf);
        Appodeal.loaded.Remove(Appodeal.REWARDED_VIDEO);
        Host.Frame();
        Assert.False(video.gameObject.activeSelf);

        // Follow-us pays 50 gold once, hides its text and opens the English link; after followUs
        // is reset to "0" the Russian one pays again, 50 + 50 = 100.
        menu.openFollowUsEng();
        Assert.Equal("50", Data(1, "gold"));
        Assert.False(Get<GameObject>(menu, "followUsEng_text").activeSelf);
        Assert.Equal(AdsManager.custAd_en, Application.openedURLs.Last());
        menu.openFollowUsEng();
        Assert.Equal("50", Data(1, "gold"));
        Put(6, "followUs", "0");
        menu.openFollowUsRus();
        Assert.Equal("100", Data(1, "gold"));
    }

    [Fact]
    public void ReviewDevNoteAndQuitWindow()
    {
        Open();
        menu.setGameReviewGood(5);
        Hides(41);
        Assert.StartsWith("market://", Application.openedURLs.Last());
        menu.setGameReviewBad(2);
        Assert.StartsWith("mailto:", Application.openedURLs.Last());
        canv.switch_page_go_fast(99, 41);
        menu.closeGameReviewWindow();
        Hides(41);
        // dev_note sets gold to 1000.
        menu.dev_note();
        Assert.Equal("1000", Data(1, "gold"));

        // Escape opens the quit page 35; cancel hides it, and quitting writes the save before
        // asking the host to quit.
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Shows(35);
        menu.CancelAppQuit();
        Hides(35);
        Assert.True(Saves(menu.AppQuit));
        Assert.True(Host.QuitRequested);
    }

    static Rigidbody Rock(out level_08_rock_fall fall)
    {
        // A kinematic rock held by a filled level_08_rock_fall.
        var rock = new GameObject("rock").AddComponent<Rigidbody>();
        rock.isKinematic = true;
        fall = Make<level_08_rock_fall>(f => f.rocks = new[] { rock });
        return rock;
    }

    [Fact]
    public void IntroEndsInTraining()
    {
        Scene.Add<SavingManager>();
        canv = Make<CanvSwitch>(c => c.anims = Enumerable.Range(0, 44).Select(i => Page()).ToArray());
        Make<LoadManager>();
        var sky = Make<SkyFogIntro>(null, 8, typeof(Animator));
        var rock = Rock(out var fall);
        var intro = Make<Anim_Intro_Control>(i => i.rocks_fall = new[] { fall }, 18, typeof(Animator), typeof(AudioSource));
        intro.house_shadow.enabled = false;
        var anim = intro.GetComponent<Animator>();

        // The intro animator plays "1" by 5.7 s, "8" by 40.7 s, switches the sky by 58.7 s and
        // plays "13" by 68.2 s with the rock still kinematic; the rock has fallen below 0 by 73.3
        // s, and by 95.3 s "first" is 2 and level_00 is active.
        Host.Run(5.7f);
        Assert.Equal("1", anim.lastPlayed);
        Assert.False(intro.cinemachine_cam[0].enabled);
        Host.Run(35f);
        Assert.Equal("8", anim.lastPlayed);
        Assert.True(intro.house_shadow.enabled);
        Host.Run(18f);
        Assert.Same(sky.skyboxes[1], RenderSettings.skybox);
        Host.Run(9.5f);
        Assert.Equal("13", anim.lastPlayed);
        Assert.True(intro.exp1.isPlaying);
        Assert.True(rock.isKinematic);
        Host.Run(5.1f);
        Assert.True(rock.transform.position.y < 0);
        Host.Run(22f);
        Assert.Equal("2", Dec(0, "first"));
        Assert.Equal("level_00", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheTrainingStopsTheFallingRocks()
    {
        var rock = Rock(out var fall);
        var start = Make<Anim_Start_Control>(a => Field(a, "rocks").SetValue(a, new[] { fall }), 32, typeof(Animator));
        // Starting the fall gives the rock a downward velocity within 0.5 s; after stopRocks its
        // height no longer changes.
        start.startRocksFall();
        Host.Run(0.5f);
        Assert.True(rock.velocity.y < 0);
        start.stopRocks();
        float y = rock.transform.position.y;
        Host.Run(0.5f);
        Assert.Equal(y, rock.transform.position.y);
    }

    [Fact]
    public void RenderCulling()
    {
        // One object of each culling kind: a skin with a child collider, an animator, a group with
        // a child animator, and a parent.
        var skin = Scene.Add<SkinOptimize>();
        var col = new GameObject("col").AddComponent<BoxCollider>();
        col.transform.SetParent(skin.transform);
        var anim = Make<SkinAnimOptimize>(null, 0, typeof(Animator)).GetComponent<Animator>();
        var child = new GameObject("child").AddComponent<Animator>();
        var group = Make<SkinAnimGroupOptimize>(g => child.transform.SetParent(g.transform));
        var parent = Make<SkinAnimParentOptimize>();
        var all = new[] { skin.gameObject, anim.gameObject, group.gameObject, parent.gameObject };
        Host.Frame();

        // Becoming invisible disables the collider and animators at once; the parent's mesh stays
        // on until the 1.05 s run, then it and its animator are off.
        foreach (var go in all) Host.Send(go, "OnBecameInvisible");
        Assert.False(col.enabled || anim.enabled || child.enabled);
        Assert.True(parent.mesh.enabled);
        Host.Run(1.05f);
        Assert.False(parent.mesh.enabled || parent.anim.enabled);

        // Becoming visible again turns every one of them back on.
        foreach (var go in all) Host.Send(go, "OnBecameVisible");
        Assert.True(col.enabled && anim.enabled && child.enabled && parent.mesh.enabled && parent.anim.enabled);
    }
}
