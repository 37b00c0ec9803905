/*
 * Builds the menu scene "start_game" or a level scene in a test harness and checks the shop,
 * header, ball choice, goals and ad flows against the saved profile. Each test writes saved values
 * with Data, builds the scene with Menu or Level, and calls the methods a player's taps reach. It
 * then reads both the saved values and the texts, buttons and animations shown. Host.Frame and
 * Host.Run advance frames and time, so delayed header updates, countdowns and scene loads can be
 * checked. xUnit builds a new instance for each test, so the constructor resets shared state
 * before every test.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Api;
using Xunit;

public class ShopTests : SceneTest
{
    /// <summary>
    /// Components built by Menu or Level, kept so tests can read them; they stay null until one of
    /// those runs, and Level sets only ads.
    /// </summary>
    UpgradeManager upgrades; UpgradePopup popup; ball_selection balls; GoalsManager goals; AdsManager ads;
    UpdateStatus status; gold_scores scores; KeyText keys; MenuGame menu; InfoPopup info; CanvSwitch pages;
    ButtonTimer videoTimer; GameObject tryFree, tryFreeUpg;

    /// <summary>
    /// The active scene name is set before SavingManager is added. The recorded Facebook events are
    /// cleared so checks such as Contains("show ads") only see this test's events.
    /// </summary>
    public ShopTests()
    {
        SceneManager.SetActiveForTest("start_game");
        Scene.Add<SavingManager>();
        Facebook.Unity.FB.events.Clear();
    }

    /// <summary>
    /// Saved values are strings: the read returns the stored text, and the write stores
    /// value.ToString(). So Data(1, "gold", 2000) stores "2000", and tests compare against "2000",
    /// not 2000.
    /// </summary>
    static string Data(int obj, string key) { return SavingManager.getData(obj, key); }
    static void Data(int obj, string key, object value) { SavingManager.setData(obj, key, value.ToString()); }

    // The saved profile with this experience, read again as the menu scene reads it (which sets the player level).
    static void Experience(int exp)
    {
        // Tests call this before Menu or Level, so the components built there see the new level.
        Data(1, "exp", exp);
        SavingManager.saveData();
        Scene.Add<SavingManager>();
    }

    /// <summary>
    /// Only instance non-public fields of the runtime type are looked up; an unknown name gives
    /// null, and the SetValue or GetValue that follows would then throw.
    /// </summary>
    static FieldInfo Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic); }

    // A canvas page: its Animator, with the AnimDisable and CanvasGroup beside it.
    static Animator Page(string name)
    {
        var go = new GameObject(name);
        var anim = go.AddComponent<Animator>();
        go.AddComponent<CanvasGroup>();
        // An empty array rather than null, so nothing inside AnimDisable meets a null child list.
        go.AddComponent<AnimDisable>().animChild = new Animator[0];
        return anim;
    }

    static T With<T>(string name) where T : Component, new()
    {
        // The Text is added before T, so a LangText or Image made here has a Text beside it. Tests
        // read cart counts from that Text through GetComponent<Text>.
        var go = new GameObject(name);
        go.AddComponent<Text>();
        return go.AddComponent<T>();
    }

    // Made asleep; `setup` sets what the scene holds in a special way, Fill the rest, a Text goes beside each LangText;
    // then woken, as Awake reads those fields. Singletons are shared with later fills.
    static T Add<T>(Action<T> setup = null, bool fill = true) where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name);
        // In Unity an inactive GameObject's components do not run Awake until it is activated, so
        // setup and Fill can wire fields before Awake reads them.
        go.SetActive(false);
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        // fill is false when setup already wires every field itself, as for MapsManager with its
        // empty arrays.
        if (fill) Scene.Fill(c, 44);
        // Objects that already carry a Text, such as those made by With, are skipped, so each
        // LangText ends up with exactly one Text.
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            if (f.GetValue(c) is LangText l && !l.GetComponent<Text>()) l.gameObject.AddComponent<Text>();
        // Registration depends only on a public static Instance property existing, not on its
        // value. Only components added earlier can be handed to later fills, so the order of Add
        // calls in Menu and Level matters.
        if (typeof(T).GetProperty("Instance", BindingFlags.Static | BindingFlags.Public) != null) Scene.shared[typeof(T)] = c;
        go.SetActive(true);
        return c;
    }

    static void Common()
    {
        // Registered first, so every later fill that needs an AnimDisable gets this one.
        Scene.shared[typeof(AnimDisable)] = Page("anim").GetComponent<AnimDisable>();
        Add<AudioManager>();
        Add<GameService>();
        // Both ad types the tests use are enabled: interstitials between runs and rewarded videos
        // for gold.
        Appodeal.initialize("app-key", Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO, true);
    }

    // The menu scene "start_game" with the objects of the shop, the header, the balls, the goals and the ads.
    void Menu()
    {
        Common();
        // The tests index this array directly: page 5 is the upgrade popup, 32 the store and 38
        // the custom ad.
        pages = Add<CanvSwitch>(c => c.anims = Enumerable.Range(0, 44).Select(i => Page("page" + i)).ToArray());
        Add<CameraFollowMenu>(c => c.gameObject.AddComponent<Animator>());
        status = Add<UpdateStatus>(c =>
        {
            // Built with With, so each cart image carries the Text that shows its count.
            c.cart1_img = With<Image>("cart1"); c.cart2_img = With<Image>("cart2"); c.cart3_img = With<Image>("cart3");
        });
        keys = Add<KeyText>();
        scores = Add<gold_scores>();
        // The popup's level and description texts are the Texts beside LangText objects, so both
        // components exist on each.
        popup = Add<UpgradePopup>(c => { c.item_level_text = With<LangText>("level").GetComponent<Text>(); c.item_desc_text = With<LangText>("desc").GetComponent<Text>(); });
        upgrades = Add<UpgradeManager>();
        info = Add<InfoPopup>();
        // The Text is added in setup, before Awake; tests read the countdown from it.
        videoTimer = Add<ButtonTimer>(c => c.gameObject.AddComponent<Text>());
        tryFree = Page("try_for_free").gameObject; tryFreeUpg = Page("try_for_free_upg").gameObject;
        // These private fields are set by reflection to the timer and the two try-for-free pages,
        // whose Animators are later checked for a "hide" trigger.
        menu = Add<MenuGame>(c => { Field(c, "timer_secords").SetValue(c, videoTimer); Field(c, "try_for_free").SetValue(c, tryFree); Field(c, "try_for_free_upg").SetValue(c, tryFreeUpg); });
        menu.enabled = false;   // its Start (start page, language, sign-in) belongs to the menu's own issue
        // Forty goals, each built by Goal from its saved target; tests read goals up to index 39.
        goals = Add<GoalsManager>(c => c.goals_anim = Enumerable.Range(0, 40).Select(Goal).ToArray());
        balls = Add<ball_selection>();
        ads = Add<AdsManager>();
        // One frame passes, so the components' first frame has run before any assertion reads a
        // text.
        Host.Frame();
    }

    // A goal of the goals page: its slider shows "count / target"; goals without a count show a word.
    static Animator Goal(int i)
    {
        // The key takes a two-digit index, so goal 1 reads "gl01" and goal 24 reads "gl24" from
        // slot 4.
        int target = int.Parse(Data(4, "gl" + i.ToString("00")));
        var anim = new GameObject("goal" + i).AddComponent<Animator>();
        var slider = new GameObject("slider").AddComponent<Slider>();
        slider.transform.SetParent(anim.transform);
        var text = new GameObject("count").AddComponent<Text>();
        text.transform.SetParent(slider.transform);
        // A goal with target 100 starts as "0 / 100"; a refresh later replaces this text with the
        // real count.
        text.text = "0 / " + target;
        if (target == 0) text.gameObject.AddComponent<LangText>();
        return anim;
    }

    /// <summary>
    /// activeSelf is the button's own flag, so the result does not depend on whether its parent
    /// page is active.
    /// </summary>
    bool Shown(GameObject button) { return button.activeSelf; }

    [Fact]
    public void BuyingAnUpgradeTakesItsPriceAndRaisesTheStatUpToItsCap()
    {
        Experience(20000);                                  // level 12
        Data(1, "gold", 2000);
        Menu();
        // At the starting step the turning speed reads 20%; one purchase later it reads 40%.
        Assert.Equal("20%", upgrades.turning_speed_lvl.text);

        upgrades.selectItem(2);                            // turning speed, step 1: 150 x 2
        Assert.Equal("show", pages.anims[5].lastPlayed);
        Assert.Equal("300", popup.item_cost.text);
        Assert.True(Shown(popup.but_yes));
        upgrades.buyItem();
        // 2000 gold minus the 300 price leaves 1700, and the step counter moves from 1 to 2.
        Assert.Equal("1700", Data(1, "gold"));
        Assert.Equal("2", Data(28, "x_sp_rot"));
        Assert.Equal(7200f, float.Parse(Data(28, "speed_rot")));
        Assert.Equal("-300", scores.text.text);
        Assert.Equal("40%", upgrades.turning_speed_lvl.text);
        Assert.Equal("upd_2", balls.abil_anim.lastPlayed);
        Assert.Equal("hide", pages.anims[5].lastPlayed);
        // The header still shows the old amount right after buying. It changes to the new amount
        // only after a second of run time.
        Assert.Equal("2,000", status.gold.text);
        Host.Run(1f);
        Assert.Equal("1,700", status.gold.text);

        Data(28, "x_sp_rot", 4);                           // the last step, for level 12: 150 x 5
        upgrades.selectItem(2);
        Assert.Equal("750", popup.item_cost.text);
        upgrades.buyItem();
        Assert.Equal("950", Data(1, "gold"));
        Assert.Equal("100%", upgrades.turning_speed_lvl.text);
        // Once the stat reaches 100%, its button can no longer be pressed.
        Assert.False(upgrades.but2.interactable);
    }

    [Fact]
    public void ThePopupRefusesBelowTheLevelAndWithTooLittleGold()
    {
        Data(1, "gold", 150);
        Data(28, "x_dr", 2);                               // the second drag step needs level 2
        Menu();
        upgrades.selectItem(1);
        // Below the needed level the popup offers the experience purchase instead of Yes, and
        // hides the cost.
        Assert.True(Shown(popup.but_buy_exp));
        Assert.False(Shown(popup.but_yes));
        Assert.False(popup.item_cost.enabled);

        Data(1, "crtv4", 1);                               // the exp booster is had already
        upgrades.selectItem(1);
        Assert.False(Shown(popup.but_buy_exp));
        Assert.True(Shown(popup.but_cancel2));

        Data(28, "x_dr", 1);                               // 100 x 2 gold, 150 had
        upgrades.selectItem(1);
        Assert.True(Shown(popup.but_watch_ad));
        Assert.True(Shown(popup.but_buy_gold));
        Assert.False(Shown(popup.but_yes));
        // Only opening the popup leaves the gold untouched.
        Assert.Equal("150", Data(1, "gold"));
    }

    [Fact]
    public void BuyingCartsAddsTenUpToTwenty()
    {
        Data(1, "gold", 100);
        Menu();
        Assert.False(status.cart1_img.enabled);
        upgrades.selectItem(6);
        // Carts cost 50. Buying one adds ten carts, takes the gold and counts the purchase under
        // "imp_buy" in slot 6.
        Assert.Equal("50", popup.item_cost.text);
        upgrades.buyItem();
        Assert.Equal("10", Data(1, "crtv1"));
        Assert.Equal("50", Data(1, "gold"));
        Assert.Equal("1", Data(6, "imp_buy"));
        Assert.True(status.cart1_img.enabled);
        Assert.Equal("10", status.cart1_img.GetComponent<Text>().text);

        // At 21 carts, above the cap of twenty, only Cancel is offered.
        Data(1, "crtv1", 21);
        upgrades.selectItem(6);
        Assert.True(Shown(popup.but_cancel2));
        Assert.False(Shown(popup.but_yes));
    }

    [Fact]
    public void TryingForFreeGivesTheUpgradeWithoutGoldOnce()
    {
        Data(1, "gold", 200);
        Menu();
        upgrades.selectItem(14);
        // The first free try shows the localized word "free" as its cost, not a number.
        Assert.Equal(LocalizationSupport.GetString("free"), popup.item_cost.text);
        Assert.True(Shown(popup.but_yes));
        upgrades.buyItem();
        Assert.Equal("10", Data(1, "crtv1"));
        Assert.Equal("1", Data(6, "freeImp"));
        Assert.Contains("hide", tryFree.GetComponent<Animator>().triggers);

        upgrades.selectItem(13);                           // the ability of ball 28
        upgrades.buyItem();
        Assert.Equal("2", Data(28, "x_abil"));
        Assert.Equal(5f, float.Parse(Data(28, "abil_time")));
        Assert.Equal("1", Data(6, "freeUpg"));
        Assert.Contains("hide", tryFreeUpg.GetComponent<Animator>().triggers);
        Assert.Equal("200", Data(1, "gold"));
        // A free purchase still shows the score line, as "-0", and the gold stays at 200.
        Assert.Equal("-0", scores.text.text);

        upgrades.selectItem(4);                            // the next is paid again: 100 x 2
        upgrades.buyItem();
        Assert.Equal("-200", scores.text.text);
    }

    [Fact]
    public void BallsAreChosenOrBoughtByLevelAndGold()
    {
        Experience(3500);                                  // level 5
        Data(1, "gold", 600);
        Menu();
        Assert.Contains("selected", balls.but_ball1.triggers);
        // At level 5 ball 1 starts selected and ball 3 starts locked.
        Assert.Equal("locked", balls.but_ball3.lastPlayed);

        balls.selectBall3();                               // level 10 needed
        Assert.Equal(LocalizationSupport.GetString("info_b2"), info.body_item.GetComponent<Text>().text);
        Assert.Equal("show", info.anim.lastPlayed);
        // The locked ball only shows an info popup, and the chosen ball in "pl_ball1" stays 28.
        Assert.Equal("28", Data(6, "pl_ball1"));

        balls.selectBall2();
        Assert.Equal("500", popup.item_cost.text);
        upgrades.buyItem();
        // Ball 2 costs 500: 600 minus 500 leaves 100. It is marked bought in "pl_buy1" and becomes
        // the chosen ball, 29.
        Assert.Equal("100", Data(1, "gold"));
        Assert.Equal("2", Data(6, "pl_buy1"));
        Assert.Equal("29", Data(6, "pl_ball1"));
        Assert.Contains("selected", balls.but_ball2.triggers);
        Assert.DoesNotContain("active", balls.but_ball2.triggers);

        balls.selectBall1();                               // free
        Assert.Equal("28", Data(6, "pl_ball1"));
        balls.selectBall2();                               // bought: chosen at once
        Assert.Equal("29", Data(6, "pl_ball1"));
        Assert.Equal("100", Data(1, "gold"));

        balls.selectBall4();                               // paid in the store: its page opens, nothing is bought
        Assert.Equal("show", pages.anims[32].lastPlayed);
        Assert.Equal("0", Data(6, "pl_buy3"));
        Assert.Equal("29", Data(6, "pl_ball1"));
    }

    [Fact]
    public void AFinishedRewardedVideoGivesEightyGoldAndRefreshesThePopup()
    {
        Data(1, "gold", 150);
        Menu();
        upgrades.selectItem(1);                            // 200 gold
        Assert.True(Shown(popup.but_watch_ad));

        // The reward is 80 gold: 150 plus 80 gives 230, now above the 200 price. So the popup
        // swaps Watch Ad for Yes.
        ads.tryAdsPurchase();
        Assert.Equal("230", Data(1, "gold"));
        Assert.Equal("+80", scores.text.text);
        Assert.True(Shown(popup.but_yes));
        Assert.False(Shown(popup.but_watch_ad));

        // A video closed early gives nothing.
        Appodeal.closeNextVideoEarly = true;
        ads.tryAdsMainMenu();
        Assert.Equal("230", Data(1, "gold"));

        ads.tryAdsMainMenu();
        Assert.Equal("310", Data(1, "gold"));
        // Reloading the prefs and the SavingManager shows the 310 was saved, not only held in
        // memory.
        PlayerPrefs.Reload();
        Scene.Add<SavingManager>();
        Assert.Equal("310", Data(1, "gold"));

        // With no ad loaded, the call gives no gold.
        Appodeal.loaded.Clear();
        ads.tryAdsMainMenu();
        Assert.Equal("310", Data(1, "gold"));
    }

    // A level scene: the in-game menu with its pages, the loader and the ads.
    CanvSwitchGame Level(string name)
    {
        // The scene name is set before any component is built, so they start inside "level_03".
        SceneManager.SetActiveForTest(name);
        Common();
        var gamePages = Add<CanvSwitchGame>(c => c.anims = Enumerable.Range(0, 14).Select(i => Page("page" + i)).ToArray());
        Add<LangManager>();
        Add<ReadyManager>().enabled = false;             // the run's start is not played here
        Add<LoadManagerGame>();
        ads = Add<AdsManager>();
        Add<MenuInGame>();
        Host.Frame();
        return gamePages;
    }

    [Fact]
    public void AnInterstitialIsShownBetweenRunsThenTheLevelRestarts()
    {
        var gamePages = Level("level_03");
        Data(1, "gold", 120);
        MenuInGame.Instance.yesAgain();
        // Page 11 is the notice shown before the interstitial.
        Assert.Equal("show", gamePages.anims[11].lastPlayed);   // the notice
        Assert.Contains("show ads", Facebook.Unity.FB.events);
        // A click after the ad was shown does not count twice: the close counter is 1.
        ads.onInterstitialClicked();                            // the ad was clicked too: handled once
        Assert.Equal(1, PlayerPrefs.GetInt("adsCloseIndex"));
        // The notice hides after about 2.8 seconds, then page 9, the loading page, shows. 0.8
        // seconds later the same level is loaded again.
        Host.Run(2.8f);
        Assert.Equal("hide", gamePages.anims[11].lastPlayed);
        Assert.Equal("show", gamePages.anims[9].lastPlayed);    // loading
        Host.Run(0.8f);
        Assert.Equal("level_03", SceneManager.GetActiveScene().name);
        Assert.False(MenuInGame.Instance);                      // the level was loaded again
        // Gold set during the run is still 120 after the reload.
        PlayerPrefs.Reload();
        Scene.Add<SavingManager>();
        Assert.Equal("120", Data(1, "gold"));
    }

    [Fact]
    public void FromTheThirdAdOnNoNoticeIsShownAndTheRunGoesToTheMenu()
    {
        // The close counter starts at 2, so this ad is the third one.
        PlayerPrefs.SetInt("adsCloseIndex", 2);
        var gamePages = Level("level_03");
        MenuInGame.Instance.finishToMenu();
        Assert.True(ads.isSimpleAdDisplayed());
        // No notice page was played; the menu scene is active after 1.6 seconds.
        Assert.Null(gamePages.anims[11].lastPlayed);
        Host.Run(1.6f);
        Assert.Equal("start_game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithAdsBoughtNoInterstitialIsShown()
    {
        var gamePages = Level("level_03");
        // "ad_buy" in slot 6 marks ads as bought.
        Data(6, "ad_buy", 1);
        MenuInGame.Instance.finishToMenu();
        Assert.False(ads.isSimpleAdDisplayed());
        Assert.Contains("no show ads", Facebook.Unity.FB.events);
        Assert.Equal("hide", gamePages.anims[12].lastPlayed);
        Host.Run(0.8f);
        Assert.Equal("start_game", SceneManager.GetActiveScene().name);
        // No interstitial was shown, so the close counter stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt("adsCloseIndex"));
    }

    /// <summary>
    /// The first Text under the goal, which is its count text.
    /// </summary>
    Text GoalText(int i) { return goals.goals_anim[i].GetComponentInChildren<Text>(); }

    [Fact]
    public void ARefreshCompletesOneGoalWhosePresentGivesItsGold()
    {
        // 50 trees fill goal 1 halfway (50 / 100) and goal 2 to 50 / 1000. The two slot 6 flags
        // complete goals 24 and 39.
        Data(1, "all_trees", 50);
        Data(6, "gld_buy", 1);                             // goal 24
        Data(6, "imp_buy", 1);                             // goal 39
        Menu();
        var play = GooglePlayGames.PlayGamesPlatform.Instance;
        // Cleared, so the later check sees only achievements reported in this test.
        play.achievements.Clear();

        // The refresh stops at the first completed goal, 24: it is marked "1" in slot 3 and its
        // present shown. Goal 39 stays "0", and no achievement is reported yet.
        goals.refreshAllGoals();
        Assert.Equal("50 / 100", GoalText(1).text);
        Assert.Equal(50f, goals.goals_anim[1].GetComponentInChildren<Slider>().value);
        Assert.Equal("50 / 1000", GoalText(2).text);
        Assert.Equal("0 / 30", GoalText(4).text);
        Assert.Equal("1", Data(3, "gl24"));
        Assert.Equal(LocalizationSupport.GetString("Done"), GoalText(24).text);
        Assert.Equal("0", Data(3, "gl39"));
        Assert.Empty(play.achievements);
        Assert.Equal("unlock_show", info.anim.lastPlayed);
        Assert.Equal(LocalizationSupport.GetString("gl25"), info.body_item2.GetComponent<Text>().text);

        // The local user is signed in, so goal 39's achievement can be reported when the refresh
        // resumes.
        Social.localUser.Authenticate(ok => { });
        info.closeInfo();                                  // the present opens
        // Opening goal 24's present gives 1000 gold. A second later goal 39 plays "done", reports
        // 100 percent and is marked "2".
        Assert.Equal("1000", Data(1, "gold"));
        Assert.Equal("+1,000", scores.text.text);
        Host.Run(1f);                                      // the refresh goes on from the next goal
        Assert.Equal("done", goals.goals_anim[39].lastPlayed);
        Assert.Equal(100.0, play.achievements["ACHIEVEMENT_ID_39"]);
        Assert.Equal("2", Data(3, "gl39"));
        Assert.Equal(LocalizationSupport.GetString("gl40"), info.body_item2.GetComponent<Text>().text);
    }

    [Fact]
    public void TheHeaderShowsTheProfileAndFollowsEachChange()
    {
        Experience(1250);                                  // level 3, the next at 2,250
        Data(1, "gold", 1500);
        Data(1, "crtv1", 20);
        Menu();
        Assert.Equal("1,500", status.gold.text);
        Assert.Equal("1,250", status.exp.text);
        Assert.EndsWith(" 3", status.current_level.text);
        // Level 3 runs from 1,250 experience toward the next level at 2,250.
        Assert.EndsWith(" 1,250 / 2,250", status.next_level.text);
        status.updateLvl();                                // again: the numbers are replaced, not added
        Assert.Equal(" 3", status.current_level.text);
        Assert.Equal(" 1,250 / 2,250", status.next_level.text);
        Assert.Equal("20", status.cart1_img.GetComponent<Text>().text);
        Assert.False(status.cart2_img.enabled);
        Assert.True(status.but_exp.interactable);
        // Three keys are shown at the start.
        Assert.Equal("3", keys.text.text);

        scores.getGold("80");
        // The saved gold is written after getGold. The header shows it only after the one-second
        // delay, while "+80" and "gold_get" play at once.
        Data(1, "gold", 1580);
        Assert.Equal("+80", scores.text.text);
        Assert.Equal("gold_get", status.anim.lastPlayed);
        Host.Run(1f);
        Assert.Equal("1,580", status.gold.text);

        scores.getKey("5");
        Data(1, "keys", 8);
        Assert.Equal("+5", scores.text.text);
        Assert.Equal("key_get", keys.anim.lastPlayed);
        // The key count still shows 3 until a second passes. After two more seconds the key
        // animator is disabled, and updateKey shows a new value at once.
        Assert.Equal("3", keys.text.text);
        Host.Run(1f);
        Assert.Equal("8", keys.text.text);
        Host.Run(2f);
        Assert.False(keys.anim.enabled);
        Data(1, "keys", 7);
        keys.updateKey();
        Assert.Equal("7", keys.text.text);

        Data(1, "crtv2", 10);
        status.updateCart2();
        Assert.Equal("10", status.cart2_img.GetComponent<Text>().text);
        Data(1, "crtv4", 1);
        status.updateCart4();
        Assert.True(status.cart4_img.enabled);
        // Owning the experience booster (crtv4) shows its cart and disables the experience button.
        Assert.False(status.but_exp.interactable);
    }

    [Fact]
    public void TheVideoButtonWaitsFiveSeconds()
    {
        Menu();
        var button = (Button)Field(menu, "but_video").GetValue(menu);
        menu.adsFinishMainMenu();
        Host.Frame();
        Assert.False(button.interactable);
        // The countdown starts at 5 seconds. After 4.5 seconds it reads 1, and the button turns
        // back on only after 5.5 seconds.
        Assert.Equal("5" + LocalizationSupport.GetString("timer_sec"), videoTimer.GetComponent<Text>().text);
        Host.Run(4.5f);
        Assert.Equal("1" + LocalizationSupport.GetString("timer_sec"), videoTimer.GetComponent<Text>().text);
        Assert.False(button.interactable);
        Host.Run(1f);
        Assert.True(button.interactable);
    }

    [Fact]
    public void TheStartPackageCountdownLowersItsPriceOverTwoDays()
    {
        Menu();
        string hour = LocalizationSupport.GetString("timer_hour"), min = LocalizationSupport.GetString("timer_min");
        void Back(double seconds)
        {
            // Moves the saved start time earlier by the given seconds, as if the package had been
            // opened that long ago. The value is parsed and written back with the current
            // culture's format.
            PlayerPrefs.SetString("startPackageTime", DateTime.Parse(PlayerPrefs.GetString("startPackageTime")).AddSeconds(-seconds).ToString());
        }
        videoTimer.setupMinutesTimer();
        Back(1830);                                        // opened 30.5 minutes ago
        videoTimer.startMinutesTimer();
        Host.Frame();
        // Opened 1830 seconds ago, the first window shows 23 hours 28 minutes left at a 40%
        // discount, in both the button and the popup.
        Assert.Equal("23" + hour + " 28" + min, videoTimer.GetComponent<Text>().text);
        Assert.Equal("40%", videoTimer.discount.text);
        Assert.Contains("23" + hour + " 28" + min, videoTimer.popup_text.text);

        // One day further back, the timer moves to its second window, numberTimer 2, at 45%. A day
        // after that it reaches the third window at 50%.
        Back(86400);                                       // a day later: the second window
        videoTimer.startMinutesTimer();
        Host.Run(0.04f);
        Assert.Equal(2, ButtonTimer.numberTimer);
        Assert.Equal("45%", videoTimer.discount.text);
        Assert.StartsWith("23" + hour, videoTimer.GetComponent<Text>().text);

        Back(86400);                                       // and a day after that: the last price
        videoTimer.startMinutesTimer();
        Host.Frame();
        Assert.Equal("50%", videoTimer.discount.text);
        Assert.Equal(3, ButtonTimer.numberTimer);
    }

    [Fact]
    public void TheFollowUsAdGivesItsGoldOnceAndOpensThePage()
    {
        Menu();
        // MapsManager is added unfilled and disabled, with empty arrays, so its own Start does not
        // run.
        Add<MapsManager>(c => { c.world_line = new Animator[0]; c.map_detail_time_text_anim = new Animator[0]; c.but_play_text = new LangText[0]; }, fill: false).enabled = false;
        // The blocking collider is on only while the custom ad page is shown.
        var block = (MeshCollider)Field(ads, "blockAd").GetValue(ads);
        ads.showCustomAd();
        Assert.Equal("show", pages.anims[38].lastPlayed);
        Assert.True(block.enabled);
        ads.closeCustomAd();
        Assert.Equal("hide", pages.anims[38].lastPlayed);
        Assert.False(block.enabled);
        // Closing the ad gives no gold and leaves "custAd_network" at 0.
        Assert.Equal("0", Data(1, "gold"));
        Assert.Equal(0, PlayerPrefs.GetInt("custAd_network"));

        // Choosing the ad gives 50 gold, opens the custAd_en link and sets "custAd_network" to 1.
        // A second choice gives nothing more.
        ads.selectCustomAd();
        Assert.Equal("50", Data(1, "gold"));
        Assert.Equal(AdsManager.custAd_en, Application.openedURLs.Last());
        Assert.Equal(1, PlayerPrefs.GetInt("custAd_network"));
        ads.selectCustomAd();
        Assert.Equal("50", Data(1, "gold"));
    }
}
