using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets.SimpleAndroidNotifications;
using UnityEngine.Purchasing;
using AppodealAds.Unity.Api;
using Cinemachine;
using Xunit;

public class MenuTests : SceneTest
{
    MenuGame menu;
    MapsManager maps;
    CanvSwitch canv;
    CameraFollowMenu cam;

    // Makes a component on an inactive object, fills it, then wakes it as the scene would; singletons are shared.
    static T Make<T>(Action<T> set = null, int size = 32, params Type[] with) where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        foreach (var w in with) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(w).Invoke(go, null);
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        Scene.Fill(c, size);
        if (typeof(T).GetProperty("Instance", BindingFlags.Static | BindingFlags.Public) != null) Scene.shared[typeof(T)] = c;
        go.SetActive(true);
        return c;
    }

    static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
    }
    static T Get<T>(object o, string field)
    {
        return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    static AnimDisable Page(string name)
    {
        return Make<AnimDisable>(a => a.animChild = new Animator[0], 0, typeof(Animator), typeof(CanvasGroup));
    }

    static T WithText<T>() where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name);
        go.AddComponent<Text>();
        return go.AddComponent<T>();
    }

    static Image ImageWithText()
    {
        var img = new GameObject("cart").AddComponent<Image>();
        new GameObject("text").AddComponent<Text>().transform.SetParent(img.transform);
        return img;
    }

    static Animator Goal()
    {
        var goal = new GameObject("goal").AddComponent<Animator>();
        var slider = new GameObject("slider").AddComponent<Slider>();
        slider.transform.SetParent(goal.transform);
        WithText<LangText>().transform.SetParent(slider.transform);
        return goal;
    }

    // The "start_game" scene: the save, the menu's singletons, pages, map and camera.
    void BuildMenu()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.RefuseSignInForTest(true);
        GooglePlayGames.PlayGamesPlatform.Instance.RefuseSignInForTest(false);
        UnityEngine.Purchasing.IAPButton.IAPButtonStoreManager.Instance.AllowPaymentForTest(false);
        if (SavingManager.instance == null || !SavingManager.instance.gameObject) Scene.Add<SavingManager>();
        Page("shared");
        Make<AudioManager>();
        canv = Make<CanvSwitch>(c => c.anims = Enumerable.Range(0, 44).Select(i => Page("page" + i).GetComponent<Animator>()).ToArray());
        cam = Make<CameraFollowMenu>(null, 3, typeof(Animator));
        foreach (var t in new[] { typeof(LangSelection), typeof(GameService), typeof(KeyText), typeof(gold_scores),
            typeof(LoadManager), typeof(AdsManager), typeof(UpgradeManager), typeof(ball_selection), typeof(UpgradePopup), typeof(SettingsSelection), typeof(NewLevel) })
            typeof(MenuTests).GetMethod("Make", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(t).Invoke(null, new object[] { null, 32, new Type[0] });
        Make<UpdateStatus>(u => u.cart1_img = u.cart2_img = u.cart3_img = ImageWithText());
        Make<SkyFog>(null, 3, typeof(Animator));
        Make<InfoPopup>(p => p.body_item = WithText<LangText>());
        Make<StageVisibilityDetail>();
        Make<StageTasksManager>(null, 32, typeof(GraphicRaycaster));
        Make<GoalsManager>(g => g.goals_anim = Enumerable.Range(0, 40).Select(i => Goal()).ToArray());
        Make<CanvSwitchOptions>(o => o.canv_groups = Enumerable.Range(0, 10).Select(i => Page("opt" + i).GetComponent<CanvasGroup>()).ToArray());
        menu = Make<MenuGame>(m =>
        {
            Set(m, "timer_secords", WithText<ButtonTimer>());
            Set(m, "unbreak_lang", WithText<LangText>());
        });
        maps = Make<MapsManager>(m =>
        {
            m.world_line = Enumerable.Range(0, 19).Select(i => new GameObject("line" + i).AddComponent<Animator>()).ToArray();
            m.map_detail_time_text_anim = Enumerable.Range(0, 20).Select(i => WithText<Animator>()).ToArray();
            m.but_play_text = Enumerable.Range(0, 20).Select(i => { var l = WithText<LangText>(); l.gameObject.AddComponent<Animator>(); return l; }).ToArray();
        }, 20);
        foreach (var l in UnityEngine.Object.FindObjectsOfType<LangText>())
            if (l.GetComponent<Text>() == null) l.gameObject.AddComponent<Text>();
    }

    string Shown(int page) { return canv.anims[page].lastPlayed; }
    static string Text(Component c) { return c.GetComponent<Text>().text; }

    [Fact]
    public void ColdStartShowsSavedVolumesLevelMarkersStartPageNotificationsAndNextSky()
    {
        NotificationManager.sent.Clear();
        Scene.Add<SavingManager>();
        SavingManager.setDecData(0, "vol_snd", "0.5");
        SavingManager.setData(6, "lvls_unlck", "1");
        SavingManager.setDecData(1, "00", "0");
        SavingManager.setData(7, "time", "12.5");
        SavingManager.setData(7, "artfct", "2");
        SavingManager.setDecData(1, "01", "1");
        SavingManager.setData(8, "time", "65.75");
        SavingManager.setData(8, "enm", "3");
        SavingManager.setData(8, "spec", "2");
        BuildMenu();
        Host.Frame();

        Assert.Equal(0.5f, Get<Slider>(menu, "volume_sound").value);
        Assert.Equal(0.9f, Get<Slider>(menu, "volume_music").value);
        Assert.Same(maps.medal_sprites[0], maps.map_detail_time_medal[0].sprite);
        Assert.Same(maps.medal_sprites[1], maps.world_medal[1].sprite);
        Assert.Equal("00:12.50", Text(maps.map_detail_time_text_anim[0]));
        Assert.Equal("done", maps.map_detail_artifact[0].lastPlayed);
        Assert.Equal("done", maps.map_detail_enemy[1].lastPlayed);
        Assert.Equal("done", maps.map_detail_spec[1].lastPlayed);
        Assert.Equal(LocalizationSupport.GetString("collected"), Text(maps.map_detail_artifact_text[0]));
        Assert.Null(Shown(2));
        Host.Run(0.16f);
        Assert.Equal("show", Shown(2));

        Assert.Equal(7, NotificationManager.sent.Count);
        var times = PlayerPrefsX.GetStringArray("daytimeNotifi");
        Assert.Equal(8, times.Length);
        Assert.True(DateTime.Parse(times[1]) > DateTime.Now.AddHours(23));
        Assert.Same(SkyFog.Instance.skyboxes[0], RenderSettings.skybox);
        Assert.Equal("1", SavingManager.getDecData(0, "dayTime"));
    }

    static int mark;
    // Whether the action writes the save: a value set before it reaches PlayerPrefs only if it saves.
    static bool Saves(Action a)
    {
        SavingManager.setDecData(0, "updData", (++mark).ToString());
        string before = PlayerPrefs.GetString("gameData");
        a();
        return PlayerPrefs.GetString("gameData") != before;
    }

    void Played()
    {
        Scene.Add<SavingManager>();
        SavingManager.setData(7, "time", "30");
        SavingManager.setData(3, "gl00", "1");
        SavingManager.saveData();
    }

    [Fact]
    public void PlayBeforeTrainingTakesTheTrainingBallSavesAndLoadsLevel00()
    {
        BuildMenu();
        Host.Run(0.2f);
        menu.start_game();
        Assert.Equal("1", SavingManager.getDecData(0, "first"));
        Assert.Equal("28", SavingManager.getData(6, "pl_ball2"));
        Assert.Equal("27", SavingManager.getData(6, "pl_ball1"));
        Assert.Equal("show", Shown(37));
        Assert.Equal("hide", Shown(2));
        Host.Run(1f);
        Assert.Equal("level_00", SceneManager.GetActiveScene().name);
        PlayerPrefs.Reload();
        Scene.Add<SavingManager>();
        Assert.Equal("27", SavingManager.getData(6, "pl_ball1"));
    }

    [Fact]
    public void PlayAfterTrainingShowsTheMap()
    {
        Played();
        BuildMenu();
        Host.Run(0.2f);
        menu.start_game();
        Assert.Equal("show", Shown(4));
        Assert.Equal("show", Shown(9));
        Assert.Equal("stage0", cam.GetComponent<Animator>().lastPlayed);
    }

    [Fact]
    public void LevelUpPresentGivesLevelTimesMultiplierGoldOnce()
    {
        Played();
        SavingManager.setData(6, "lvl_new", "1");
        SavingManager.setData(1, "gold", "100");
        BuildMenu();
        Host.Run(0.2f);
        menu.start_game();
        Assert.Equal("show", Shown(34));
        Assert.Equal("present", cam.GetComponent<Animator>().lastPlayed);
        Assert.Equal(SavingManager.getCurrentLevel().ToString(), NewLevel.Instance.level_text.text);
        Assert.True(NewLevel.Instance.closeLvlBut.enabled);

        NewLevel.Instance.closeInfo();
        Assert.Equal((100 + SavingManager.getCurrentLevel() * 10).ToString(), SavingManager.getData(1, "gold"));
        Assert.Equal("0", SavingManager.getData(6, "lvl_new"));
        Assert.Equal("hide", Shown(34));
        Assert.False(NewLevel.Instance.closeLvlBut.enabled);
        Host.Run(1.1f);
        Assert.Equal("show", Shown(9));
    }

    [Fact]
    public void MapFlowAfterALevelShowsAndWritesItsResultsAndUnlocksTheNextLevel()
    {
        Played();
        SavingManager.setData(6, "stgs_unlck", "1");
        SavingManager.setData(6, "lvls_unlck", "2");
        SavingManager.setData(9, "time", "70.25");
        SavingManager.setData(6, "lvl_upd", "0201211");
        BuildMenu();
        Host.Run(0.2f);
        menu.start_game();
        Assert.Equal("show", Shown(12));
        Assert.Equal("lvl02", cam.GetComponent<Animator>().lastPlayed);
        Host.Run(1f);
        Assert.Equal("0", SavingManager.getDecData(1, "02"));
        Assert.Same(maps.medal_sprites[0], maps.world_medal[2].sprite);
        Assert.Equal("01:10.25", Text(maps.map_detail_time_text_anim[2]));
        Host.Run(5f);
        Assert.Equal("2", SavingManager.getData(9, "artfct"));
        Assert.Equal("3", SavingManager.getData(9, "enm"));
        Assert.Equal("2", SavingManager.getData(9, "spec"));
        Assert.Equal("show", maps.map_detail_spec[2].lastPlayed);
        Assert.True(maps.but_enemy[2].interactable);
        Assert.Equal("3", SavingManager.getData(6, "lvls_unlck"));
        Assert.Equal("show", Shown(41));
        Assert.Equal(LocalizationSupport.GetString("gameRate"), maps.textReview.text);
        Assert.Equal("no", SavingManager.getData(6, "lvl_upd"));
    }

    [Fact]
    public void UnlockingLevel8ShowsTheFollowUsAd()
    {
        Played();
        SavingManager.setData(6, "stgs_unlck", "3");
        SavingManager.setData(6, "lvls_unlck", "7");
        SavingManager.setData(6, "lvl_upd", "0710000");
        BuildMenu();
        Host.Run(0.2f);
        menu.start_game();
        Host.Run(5f);
        Assert.Equal("8", SavingManager.getData(6, "lvls_unlck"));
        Assert.Equal("show", Shown(38));
        Assert.Null(Shown(41));
    }

    [Fact]
    public void TapsOnStagesAndLevelsShowLevelsTasksAndCards()
    {
        Played();
        BuildMenu();
        Host.Run(0.2f);
        var stage0 = Scene.Add<StageSelection>();
        var stage1 = Scene.Add<StageSelection>();
        stage1.stage_index = 1;
        var level0 = Scene.Add<StageMapSelection>();
        var camAnim = cam.GetComponent<Animator>();

        Host.Send(stage0.gameObject, "OnMouseDown");
        Assert.Equal("stage0", camAnim.lastPlayed);
        Assert.Contains("show", StageVisibilityDetail.Instance.world_map[0].triggers);

        Host.Send(stage1.gameObject, "OnMouseDown");
        Assert.Equal("stage1", camAnim.lastPlayed);
        Assert.Equal("show_3", StageTasksManager.Instance.anim_main.lastPlayed);
        Assert.Equal("1", SavingManager.getDecData(0, "sel_stage"));

        SavingManager.setDecData(0, "sel_stage", "0");
        Host.Send(level0.gameObject, "OnMouseDown");
        Assert.Equal("show", Shown(10));
        Assert.Equal("lvl00", camAnim.lastPlayed);
        Assert.True(Saves(() => maps.closeMap(0)));
        Assert.Equal("hide", Shown(10));
        Assert.Equal("show", Shown(9));
        Assert.Equal("stage0", camAnim.lastPlayed);
    }

    [Fact]
    public void StageTasksTickAsTheProfileMeetsThemAndContinueUnlocksTheStage()
    {
        Played();
        SavingManager.setData(6, "stgs_unlck", "2");
        SavingManager.setData(6, "lvls_unlck", "3");
        SavingManager.setData(1, "all_mdl", "3");
        SavingManager.setData(1, "all_ens", "1");
        SavingManager.setData(1, "all_spc", "1");
        SavingManager.setData(28, "x_dr", "3");
        BuildMenu();
        Host.Run(0.2f);
        var tasks = StageTasksManager.Instance;
        var stage2 = Scene.Add<StageSelection>();
        stage2.stage_index = 2;

        Host.Send(stage2.gameObject, "OnMouseDown");
        Assert.Equal("show", tasks.anim_main.lastPlayed);
        Assert.Equal("stage2", cam.GetComponent<Animator>().lastPlayed);
        Assert.False(tasks.but_continue.interactable);
        Host.Run(2.5f);
        foreach (var a in new[] { tasks.anim_task1, tasks.anim_task2, tasks.anim_task3, tasks.anim_task4 })
            Assert.Equal("yes", a.lastPlayed);
        Assert.Equal("11111", SavingManager.getData(5, "st_avl2"));
        Assert.True(tasks.but_continue.interactable);
        Assert.False(tasks.but_back.interactable);

        Assert.True(Saves(() => tasks.buttonContinue()));
        Assert.Equal("hide", tasks.anim_main.lastPlayed);
        Assert.Equal("4", SavingManager.getData(6, "lvls_unlck"));
        Assert.Equal("show", Shown(9));
    }

    [Fact]
    public void UnmetStageTasksLeaveOnlyBackAndLeadToWhatTheyNeed()
    {
        Played();
        BuildMenu();
        Host.Run(0.2f);
        var tasks = StageTasksManager.Instance;
        maps.selectStage(4);
        Host.Run(2.5f);
        Assert.Equal("00000", SavingManager.getData(5, "st_avl4"));
        Assert.Null(tasks.anim_task1.lastPlayed);
        Assert.True(tasks.but_back.interactable);
        Assert.False(tasks.but_continue.interactable);

        tasks.task4Select();
        Assert.Equal("show", Shown(3));
        Assert.Equal("3", SavingManager.getDecData(0, "sel_stage"));
        maps.selectStage(4);
        Host.Run(2.5f);
        tasks.task1Select();
        Assert.Equal("show", Shown(10 + maps.getTask1Level()));
    }

    [Fact]
    public void PlayingALevelCardSetsTheModeSavesAndLoadsTheLevelOnceLoaded()
    {
        Played();
        BuildMenu();
        SceneManager.SetActiveForTest("start_game");
        Host.Run(0.2f);
        maps.loadMapEnemy(12);
        Assert.Equal("1", SavingManager.getDecData(0, "isEnmOn"));
        Assert.Equal("28", SavingManager.getData(6, "pl_ball1"));
        Assert.Equal("hide", Shown(22));
        Assert.Equal("show", Shown(37));
        PlayerPrefs.Reload();
        Assert.NotEqual("", PlayerPrefs.GetString("gameData"));
        Host.Run(0.3f);
        Assert.Equal("start_game", SceneManager.GetActiveScene().name);
        Assert.Equal("show", Shown(33));
        Host.Run(0.6f);
        Assert.Equal("level_12", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheSpecialMissionTakesTheMissionBall()
    {
        Played();
        BuildMenu();
        Host.Run(0.2f);
        maps.loadMapSpec(3);
        Assert.Equal("1", SavingManager.getDecData(0, "isSpecOn"));
        Assert.Equal("27", SavingManager.getData(6, "pl_ball1"));
        Assert.Equal("28", SavingManager.getData(6, "pl_ball2"));
        Host.Run(1f);
        Assert.Equal("level_03", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuSectionsShowAndHideTheirPagesAndSave()
    {
        Played();
        BuildMenu();
        Host.Run(0.2f);
        menu.showGoals();
        Assert.Equal("show", Shown(8));
        Assert.Equal("hide", Shown(9));
        Assert.True(Saves(menu.hideGoals));
        Assert.Equal("hide", Shown(8));
        Assert.Equal("show", Shown(9));
        menu.showUpgrade();
        Assert.Equal("show", Shown(3));
        Assert.True(Saves(menu.hideUpgrade));
        Assert.Equal("hide", Shown(3));
        menu.showColor();
        Assert.Equal("show", Shown(1));
        Assert.Equal("color", cam.GetComponent<Animator>().lastPlayed);
        Assert.True(Saves(menu.hideColor));
        menu.showCart();
        Assert.Equal("show", Shown(6));
        Assert.True(Saves(menu.hideCart));
        Get<Text>(menu, "text_exp").text = "+50%";
        menu.buyStart();
        Assert.Equal("show", Shown(40));
        Assert.Equal("+50%", Get<Text>(menu, "text_start_exp").text);
        menu.hideStart();
        Assert.Equal("hide", Shown(40));
        foreach (var (hide, page) in new (Action, int)[] { (menu.hideVip, 39), (menu.hideGold, 7), (menu.hideKey, 43) })
        {
            hide();
            Assert.Equal("hide", Shown(page));
        }

        menu.showCloudSave();
        Assert.Equal("1", SavingManager.getDecData(0, "gp_log"));
        Assert.Equal("show", Shown(36));
        Assert.True(Saves(menu.hideCloudSave));
        Assert.Equal("hide", Shown(36));

        var options = CanvSwitchOptions.Instance;
        var opt = options.canv_groups.Select(g => g.GetComponent<Animator>()).ToArray();
        options.show_options(2);
        Assert.Equal("hide", Shown(2));
        Assert.Equal("show", opt[1].lastPlayed);
        options.right_options();
        Assert.Equal("right_show", opt[2].lastPlayed);
        Assert.Equal("opt2", cam.GetComponent<Animator>().lastPlayed);
        options.left_options();
        options.right_options();
        Assert.True(Saves(options.hide_options));
        Assert.Equal("hide", opt[2].lastPlayed);
        Assert.Equal("show", Shown(2));
        Assert.Equal("start", cam.GetComponent<Animator>().lastPlayed);
        Assert.Equal("2", SavingManager.getDecData(0, "set_page"));
    }

    [Fact]
    public void SettingsKeepVolumesQualityVisionAndControlAndMarkTheChosenButtons()
    {
        BuildMenu();
        Host.Run(0.2f);
        var sound = Get<Slider>(menu, "volume_sound");
        var music = Get<Slider>(menu, "volume_music");
        sound.onValueChanged.AddListener(v => menu.changeVolumeSound());
        music.onValueChanged.AddListener(v => menu.changeVolumeMusic());
        Assert.True(cam.lighting[2].activeSelf);
        Assert.Equal(3500f, RenderSettings.fogEndDistance);

        sound.value = 0.25f;
        music.value = 0.5f;
        Assert.Equal("0.25", SavingManager.getDecData(0, "vol_snd"));
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal("0.5", SavingManager.getDecData(0, "vol_msc"));
        Assert.Equal(0.5f, AudioManager.Instance.music.volume);

        var set = SettingsSelection.Instance;
        menu.setQuality("1");
        Assert.Equal("1", SavingManager.getDecData(0, "quality"));
        Assert.True(cam.lighting[1].activeSelf);
        Assert.False(cam.lighting[2].activeSelf);
        Assert.Equal("selected", set.but_light_medium.lastPlayed);
        Assert.Equal("unselect", set.but_light_high.lastPlayed);
        menu.setVision("0");
        Assert.Equal("0", SavingManager.getDecData(0, "shadows"));
        Assert.Equal(2500f, RenderSettings.fogEndDistance);
        Assert.Equal("selected", set.but_vis_near.lastPlayed);
        menu.setControl1();
        Assert.Equal("1", SavingManager.getDecData(0, "control"));
        Assert.Equal("selected", set.but_cont1.lastPlayed);
        Assert.Equal("unselect", set.but_cont2.lastPlayed);
    }

    [Fact]
    public void ASlowDeviceGetsLowerQualityFromTheTrainingLevelThenTheMenu()
    {
        float frame = Host.frameTime;
        try
        {
            Host.frameTime = 1f / 57.5f;
            Scene.Add<SavingManager>();
            Scene.Add<CameraFollow>();
            var check = Scene.Add<QualityCheck>();
            var counter = Scene.Add<FPSCounter>();
            var level = new GameObject("MenuInGame");
            level.SetActive(false);
            level.AddComponent<MenuInGame>().fps();
            Host.Run(2.5f);
            Assert.Equal("1", SavingManager.getDecData(0, "quality"));
            Assert.Equal("1", SavingManager.getDecData(0, "shadows"));
            UnityEngine.Object.Destroy(check.gameObject);
            UnityEngine.Object.Destroy(counter.gameObject);

            BuildMenu();
            Host.Frame();
            Assert.Equal("0", SavingManager.getDecData(0, "quality"));
            Assert.Equal("0", SavingManager.getDecData(0, "shadows"));
            Assert.True(cam.lighting[0].activeSelf);
            Assert.Equal("selected", SettingsSelection.Instance.but_light_low.lastPlayed);
            Assert.Equal(57.5f, PlayerPrefs.GetFloat("fps"), 1);
        }
        finally
        {
            Host.frameTime = frame;
            MenuInGame.numberFPS = 0;
        }
    }

    static IAPButton Iap(Action paid, Action<Product, PurchaseFailureReason> failed)
    {
        var b = Scene.Add<IAPButton>();
        b.onPurchaseComplete.AddListener(p => paid());
        b.onPurchaseFailed.AddListener(failed);
        return b;
    }
    void Click(IAPButton b)
    {
        menu.setupEventPurchaseIndicator();
        Assert.Equal("show", Shown(37));
        b.PurchaseProduct();
    }

    [Fact]
    public void PurchasesFailUnpaidAndGrantOnDuplicateOrPaymentThenTheVipOfferHides()
    {
        Played();
        BuildMenu();
        Host.Run(0.2f);
        var store = IAPButton.IAPButtonStoreManager.Instance;
        var color = Iap(menu.buyColorAction, menu.failPurchaseColor);
        var exp = Iap(menu.buyExpAction, menu.failPurchaseExp);
        var unbreak = Iap(menu.buyUnbreakAction, menu.failPurchaseUnbreak);
        var unbreakText = Get<LangText>(menu, "unbreak_lang");

        menu.buyColor();
        Assert.Equal("show", Shown(32));
        Click(color);
        Assert.Equal("hide", Shown(37));
        Assert.Equal("0", SavingManager.getData(6, "pl_buy3"));
        Assert.Equal("0", SavingManager.getData(6, "ad_buy"));

        menu.buyExp();
        Assert.Equal("show", Shown(30));
        store.AllowPaymentForTest(false, PurchaseFailureReason.DuplicateTransaction);
        Click(exp);
        Assert.Equal("1", SavingManager.getData(1, "crtv4"));
        Assert.Equal("1", SavingManager.getData(6, "ad_buy"));
        Assert.Equal("hide", Shown(30));
        Assert.Equal("hide", Shown(37));

        store.AllowPaymentForTest(true);
        menu.buyUnbreak();
        Assert.Equal("show", Shown(31));
        Click(unbreak);
        Assert.Equal("1", SavingManager.getData(1, "crtv5"));
        Assert.Equal(LocalizationSupport.GetString("Get_unbreakOn"), Text(unbreakText));
        Assert.True(Get<GameObject>(menu, "obj_vip").activeSelf);
        menu.buyColor();
        Click(color);
        Assert.Equal("1", SavingManager.getData(6, "pl_buy3"));
        Assert.Equal("31", SavingManager.getData(6, "pl_ball1"));
        Assert.False(Get<GameObject>(menu, "obj_vip").activeSelf);
        Assert.Equal("1", SavingManager.getData(6, "vip_buy"));

        menu.buyUnbreak();
        Assert.Equal(1, PlayerPrefs.GetInt("isUnbreakDisabled"));
        Assert.Equal(LocalizationSupport.GetString("Get_unbreakOff"), Text(unbreakText));
        menu.buyUnbreak();
        Assert.Equal(0, PlayerPrefs.GetInt("isUnbreakDisabled"));
    }

    [Fact]
    public void RestoreWarnsOffApplePlatformsAndOnAppleShowsTheRestoreTextOnce()
    {
        BuildMenu();
        Host.Run(0.2f);
        var restore = Make<RestoreManager>();
        var body = InfoPopup.Instance.body_item;
        restore.RestoreTransactions();
        Assert.Equal("hide", Shown(37));
        Assert.Equal("0", SavingManager.getDecData(0, "restored"));
        Assert.Null(InfoPopup.Instance.anim.lastPlayed);

        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.True(Saves(restore.RestoreTransactions));
        Assert.Equal("hide", Shown(37));
        Assert.Equal("show", InfoPopup.Instance.anim.lastPlayed);
        Assert.Equal(LocalizationSupport.GetString("restoreInfo") + "\n", Text(body));
        Assert.Equal("1", SavingManager.getDecData(0, "restored"));

        restore.RestoreTransactions();
        Assert.Equal(LocalizationSupport.GetString("restoreTwise"), Text(body));
    }

    [Fact]
    public void DailyBonusGivesGoldAndKeysOnceForEachPassedNotification()
    {
        Scene.Add<SavingManager>();
        var times = Enumerable.Range(0, 8).Select(i => DateTime.Now.AddDays(i < 3 ? -1 : i).ToString()).ToArray();
        PlayerPrefsX.SetStringArray("daytimeNotifi", times);
        BuildMenu();
        Host.Run(0.2f);
        canv.switch_page_go_fast(99, 9);
        Assert.Equal("show", Shown(42));
        Assert.Equal("+260", Get<Text>(menu, "dayBonusText").text);
        Assert.Equal("+2", Get<Text>(menu, "dayBonusKeyText").text);
        Host.Run(3.1f);
        Assert.Equal("260", SavingManager.getData(1, "gold"));
        Assert.Equal("5", SavingManager.getData(1, "keys"));
        Assert.Equal(1, PlayerPrefs.GetInt("daytimeNotifi2"));
        Assert.Equal(0, PlayerPrefs.GetInt("daytimeNotifi3"));

        canv.switch_page_go_fast(99, 9);
        Host.Run(3.1f);
        Assert.Equal("260", SavingManager.getData(1, "gold"));
    }

    [Fact]
    public void VideoButtonFollowsTheLoadedAdAndFollowUsGivesGoldOnce()
    {
        BuildMenu();
        Host.Run(0.2f);
        var video = Get<Button>(menu, "but_video");
        Appodeal.initialize("key", Appodeal.REWARDED_VIDEO, true);
        Host.Frame();
        Assert.True(video.gameObject.activeSelf);
        Appodeal.loaded.Remove(Appodeal.REWARDED_VIDEO);
        Host.Frame();
        Assert.False(video.gameObject.activeSelf);

        menu.adsFinishMainMenu();
        Host.Run(4.9f);
        Assert.False(video.interactable);
        Host.Run(0.2f);
        Assert.True(video.interactable);
        Assert.Equal("0" + LocalizationSupport.GetString("timer_sec"), Text(Get<ButtonTimer>(menu, "timer_secords")));

        menu.openFollowUsEng();
        Assert.Equal("50", SavingManager.getData(1, "gold"));
        Assert.Equal("1", SavingManager.getData(6, "followUs"));
        Assert.False(Get<GameObject>(menu, "followUsEng_text").activeSelf);
        Assert.Equal(AdsManager.custAd_en, Application.openedURLs.Last());
        menu.openFollowUsEng();
        menu.openFollowUsRus();
        Assert.Equal("50", SavingManager.getData(1, "gold"));
    }

    [Fact]
    public void ReviewDevNoteAndQuitWindow()
    {
        BuildMenu();
        Host.Run(0.2f);
        menu.setGameReviewGood(5);
        Assert.Equal(1, PlayerPrefs.GetInt("gameReview"));
        Assert.Equal("hide", Shown(41));
        Assert.StartsWith("market://", Application.openedURLs.Last());
        menu.setGameReviewBad(2);
        Assert.StartsWith("mailto:", Application.openedURLs.Last());
        int opened = Application.openedURLs.Count;
        menu.setGameReviewBad(4);
        menu.closeGameReviewWindow();
        Assert.Equal(opened, Application.openedURLs.Count);
        menu.dev_note();
        Assert.Equal("1000", SavingManager.getData(1, "gold"));

        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("show", Shown(35));
        menu.CancelAppQuit();
        Assert.Equal("hide", Shown(35));
        Assert.True(Saves(menu.AppQuit));
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void IntroStepsSwitchCamerasChangeTheSkyDropTheRocksAndLoadTraining()
    {
        Scene.Add<SavingManager>();
        canv = Make<CanvSwitch>(c => c.anims = Enumerable.Range(0, 44).Select(i => Page("page" + i).GetComponent<Animator>()).ToArray());
        Make<LoadManager>();
        var sky = Make<SkyFogIntro>(null, 8, typeof(Animator));
        var rock = new GameObject("rock").AddComponent<Rigidbody>();
        rock.isKinematic = true;
        var fall = Make<level_08_rock_fall>(f => f.rocks = new[] { rock });
        var intro = Make<Anim_Intro_Control>(i => i.rocks_fall = new[] { fall }, 18, typeof(Animator), typeof(AudioSource));
        intro.house_shadow.enabled = false;
        var anim = intro.GetComponent<Animator>();

        Host.Run(5.7f);
        Assert.Equal("1", anim.lastPlayed);
        Assert.False(intro.cinemachine_cam[0].enabled);
        Assert.True(intro.cinemachine_cam[1].enabled);
        Host.Run(35f);
        Assert.Equal("8", anim.lastPlayed);
        Assert.True(intro.house_shadow.enabled);
        Host.Run(18f);
        Assert.Same(sky.skyboxes[1], RenderSettings.skybox);
        Host.Run(9.5f);
        Assert.Equal("13", anim.lastPlayed);
        Assert.True(intro.exp1.isPlaying);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(rock.isKinematic);
        Host.Run(4.1f);
        Assert.False(rock.isKinematic);
        Host.Run(1f);
        Assert.True(rock.transform.position.y < 0);
        Host.Run(22f);
        Assert.Equal("2", SavingManager.getDecData(0, "first"));
        Assert.Equal("level_00", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheTrainingStopsTheFallingRocks()
    {
        var rock = new GameObject("rock").AddComponent<Rigidbody>();
        rock.isKinematic = true;
        var fall = Make<level_08_rock_fall>(f => f.rocks = new[] { rock });
        var start = Make<Anim_Start_Control>(a => Set(a, "rocks", new[] { fall }), 32, typeof(Animator));
        start.startRocksFall();
        Host.Run(0.5f);
        Assert.True(rock.velocity.y < 0);
        start.stopRocks();
        float y = rock.transform.position.y;
        Host.Run(0.5f);
        Assert.Equal(y, rock.transform.position.y);
        Assert.False(fall.enabled);
    }

    [Fact]
    public void RenderCullingSwitchesAnimatorsRendererAndCollider()
    {
        var skin = Scene.Add<SkinOptimize>();
        var col = new GameObject("col").AddComponent<BoxCollider>();
        col.transform.SetParent(skin.transform);
        var animated = new GameObject("animated");
        var anim = animated.AddComponent<Animator>();
        animated.AddComponent<SkinAnimOptimize>();
        var child = new GameObject("child").AddComponent<Animator>();
        var group = Make<SkinAnimGroupOptimize>(g => child.transform.SetParent(g.transform));
        var parent = Make<SkinAnimParentOptimize>();
        Host.Frame();

        foreach (var go in new[] { skin.gameObject, animated, group.gameObject, parent.gameObject }) Host.Send(go, "OnBecameInvisible");
        Assert.False(col.enabled);
        Assert.False(anim.enabled);
        Assert.False(child.enabled);
        Assert.True(parent.mesh.enabled);
        Host.Run(1.05f);
        Assert.False(parent.mesh.enabled);
        Assert.False(parent.anim.enabled);

        foreach (var go in new[] { skin.gameObject, animated, group.gameObject, parent.gameObject }) Host.Send(go, "OnBecameVisible");
        Assert.True(col.enabled);
        Assert.True(anim.enabled);
        Assert.True(child.enabled);
        Assert.True(parent.mesh.enabled && parent.anim.enabled);
    }
}
