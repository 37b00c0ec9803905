/*
 * Exercises a level scene end to end. BuildLevel creates the managers and the player under one
 * inactive root, records each component in Scene.shared so Get<T> can find it, fills their fields
 * and then activates the root so they all wake together. Tests then advance simulated time with
 * Host.Run or Host.Frame and fire triggers against the player's sphere collider. They check save
 * data through SavingManager and screens through the lastPlayed value of the page animators.
 * StartRun, Checkpoint and CheckpointThen chain the ready countdown, a checkpoint and a game over,
 * so each of them needs BuildLevel to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using GooglePlayGames;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// root parents every Part, so one SetActive call wakes the whole level; player is the ball
    /// that carries the Rigidbody and the ten playerParts components.
    /// </summary>
    GameObject root, player;
    /// <summary>
    /// Page animators in the order CanvSwitchGame receives them, so an assert such as Shown(7)
    /// means the eighth entry of this array last played "show".
    /// </summary>
    Animator[] pages = new Animator[14];
    /// <summary>
    /// Every component created by Add, kept so BuildLevel can fill them all while root is still
    /// inactive.
    /// </summary>
    readonly List<Component> made = new List<Component>();

    /// <summary>
    /// Each type here gets its own child object named after the type; Get&lt;T&gt; finds only types
    /// registered through Add (this list, playerParts and BuildLevel's extra types) plus the
    /// AnimDisable registered by hand.
    /// </summary>
    static readonly Type[] managers = {
        typeof(MenuInGame), typeof(ReadyManager), typeof(GameScores), typeof(GameTimer), typeof(start_place), typeof(ControlManager),
        typeof(CanvSwitchGame), typeof(LoadManagerGame), typeof(AudioManager), typeof(AudioEnemyManager), typeof(AdsManager),
        typeof(CameraFollow), typeof(PlayerRecording), typeof(SkyFog), typeof(NumbersManager), typeof(LangManager), typeof(IngameScores),
        typeof(IngameScoresShow), typeof(SpecialMission), typeof(gold_scores), typeof(KeyText), typeof(canv_control), typeof(QualityCheck),
        typeof(Anim_Start_Control), typeof(training_start_intro), typeof(player_EnemyBoom), typeof(player_enemy_help), typeof(player_boom) };
    static readonly Type[] playerParts = {
        typeof(player_control), typeof(player_affect), typeof(player_control_mobile), typeof(player_down), typeof(player_jump),
        typeof(player_speed), typeof(player_protected), typeof(player_teleport), typeof(player_abil2), typeof(player_abil3) };

    // A level scene: the managers, canvases and the player, filled as the scene would, then woken together.
    void BuildLevel(string level = "level_03", params Type[] extra)
    {
        PlayGamesPlatform.Activate().RefuseSignInForTest(true);
        PlayGamesPlatform.Instance.RefuseSignInForTest(false);
        IAPButton.IAPButtonStoreManager.Instance.AllowPaymentForTest(false);
        // The level name becomes the active scene before any component wakes; it defaults to
        // level_03.
        SceneManager.SetActiveForTest(level);
        // The SavingManager is not under root, so it is active from creation instead of waiting
        // for the level to wake.
        new GameObject("Saving").AddComponent<SavingManager>();
        root = new GameObject("Level");
        // Keeping root inactive defers Awake and OnEnable of everything parented under it until
        // the final SetActive(true), so every field assigned below is in place when the components
        // first run.
        root.SetActive(false);
        // Every Part carries an AnimDisable, so the popup's one is registered explicitly as the
        // shared AnimDisable.
        Scene.shared[typeof(AnimDisable)] = Part("popup").GetComponent<AnimDisable>();
        // Fourteen objects page0 to page13; their Animators fill pages, which is later handed to
        // CanvSwitchGame.
        for (int i = 0; i < pages.Length; i++) pages[i] = Part("page" + i).GetComponent<Animator>();
        foreach (var t in managers) Add(t, Part(t.Name));
        player = Part("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        foreach (var t in playerParts) Add(t, player);
        // ControlManager's object gets the Camera that Touch aims through.
        Get<ControlManager>().gameObject.AddComponent<Camera>();
        Get<player_enemy_help>().gameObject.AddComponent<TextMesh>();
        // Set writes by reflection, so it also reaches non-public fields; the same pages array is
        // passed, so any animation CanvSwitchGame plays on its anims is visible through pages.
        Set(Get<CanvSwitchGame>(), "anims", pages);
        Set(Get<Anim_Start_Control>(), "canv_text", Part("canv_text").GetComponent<Animator>());
        Set(Get<Anim_Start_Control>(), "canv_skip", Part("canv_skip").GetComponent<Animator>());
        // Extra types, such as GameFinishFinal or level_05_rocks, each get a part with mesh, box
        // and sphere colliders, and are registered like the managers.
        foreach (var t in extra) Add(t, Part(t.Name, true));
        Get<CameraFollow>().player = player.transform;
        // PlayerRecording receives 200 empty transforms, created outside root.
        Get<PlayerRecording>().pl_record_obj = Enumerable.Range(0, 200).Select(i => new GameObject("rec").transform).ToArray();
        // Every component from Add is filled with a size of 14, the same count as pages; rock
        // falls and spline controllers found in the scene get their own fill sizes.
        foreach (var c in made.ToList()) Scene.Fill(c, 14);
        foreach (var r in UnityEngine.Object.FindObjectsOfType<level_08_rock_fall>()) Scene.Fill(r, 2);
        foreach (var s in UnityEngine.Object.FindObjectsOfType<SplineController>()) Scene.Fill(s);
        Get<PlayerRecording>().lastBreakPoint.AddComponent<BoxCollider>();
        // These indicators start disabled, so a later assert that finds one enabled, as in the
        // ready countdown or the gold-time finish, shows the code under test turned it on.
        Get<start_place>().ready2on.enabled = Get<start_place>().ready3on.enabled = Get<GameScores>().new_best_time.enabled = false;
        // The checkpoint money button starts non-interactable, so ContinueForGold's check that it
        // became interactable is meaningful.
        Read<Button>(Get<MenuInGame>(), "butCheckpointMoney").interactable = false;
        // Every LangText without a Text on its object gets one.
        foreach (var l in UnityEngine.Object.FindObjectsOfType<LangText>()) if (l.GetComponent<Text>() == null) l.gameObject.AddComponent<Text>();
        // Wakes the whole level at once, after all fields are set.
        root.SetActive(true);
        // Pickup builds its objects outside root, so this artifact pickup wakes immediately.
        Pickup<item_artifact>();
    }

    GameObject Part(string name, bool colliders = false)
    {
        // Every part gets the same set of Animator, an AnimDisable with an empty animChild array,
        // CanvasGroup, AudioSource and Image, so a GetComponent for any of these on a part returns
        // one; colliders adds mesh, box and sphere colliders. Parts sit under root and stay
        // inactive until it is activated.
        var go = new GameObject(name);
        if (colliders) { go.AddComponent<MeshCollider>(); go.AddComponent<BoxCollider>(); go.AddComponent<SphereCollider>(); }
        go.transform.SetParent(root.transform);
        go.AddComponent<Animator>();
        go.AddComponent<AnimDisable>().animChild = new Animator[0];
        go.AddComponent<CanvasGroup>();
        go.AddComponent<AudioSource>();
        go.AddComponent<Image>();
        return go;
    }

    void Add(Type t, GameObject go)
    {
        // AddComponent is made generic at run time because the type is only known as a Type value;
        // the component is stored under t in Scene.shared, replacing any earlier one of that type,
        // and appended to made for filling.
        var c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
        Scene.shared[t] = c;
        made.Add(c);
    }

    /// <summary>
    /// Returns the component last registered under T.
    /// </summary>
    static T Get<T>() where T : Component { return (T)Scene.shared[typeof(T)]; }
    static void Set(object o, string field, object value) { Field(o.GetType(), field).SetValue(o, value); }
    static T Read<T>(object o, string field) { return (T)Field(o.GetType(), field).GetValue(o); }
    static FieldInfo Field(Type t, string name)
    {
        // Walks up the inheritance chain one type at a time with DeclaredOnly, so private fields
        // declared on a base class are found too; a name found on no type ends in an exception
        // once the walk passes object and t becomes null.
        return t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) ?? Field(t.BaseType, name);
    }
    /// <summary>
    /// The name of the animation page i last played; Shown asserts it was "show".
    /// </summary>
    string Page(int i) { return pages[i].lastPlayed; }
    void Shown(int i) { Assert.Equal("show", pages[i].lastPlayed); }
    /// <summary>
    /// Data and Saved use setData and getData, Dec and DecSaved use setDecData and getDecData; each
    /// takes the data object index first, as in Data(10, "t2", ...).
    /// </summary>
    static void Data(int obj, string key, string value) { SavingManager.setData(obj, key, value); }
    static void Dec(int obj, string key, string value) { SavingManager.setDecData(obj, key, value); }
    static void DecSaved(int obj, string key, string value) { Assert.Equal(value, SavingManager.getDecData(obj, key)); }
    static void Saved(int obj, string key, string value) { Assert.Equal(value, SavingManager.getData(obj, key)); }
    /// <summary>
    /// The player's sphere collider, passed as the entering collider by every trigger in these
    /// tests.
    /// </summary>
    Collider Hit => player.GetComponent<SphereCollider>();
    /// <summary>
    /// Creates a checkpoint trigger with index 1 on a collider part and has the player enter it at
    /// once.
    /// </summary>
    void Checkpoint() { var c = Part("checkpoint", true).AddComponent<TriggerCheckpoint>(); c.index = 1; Host.Trigger(c, Hit); }

    [Fact]
    public void ReadyShowsTheTimesAndLaunchesTheRun()
    {
        BuildLevel();
        // The silver time for data object 10 is set to 85.30 s, which the ready page must show as
        // 01:25.30 (85.30 = 60 + 25.30).
        Data(10, "t2", "85.30");
        Host.Run(0.3f);
        var ready = Get<ReadyManager>();
        Shown(7);
        Assert.Equal("01:20.00", ready.gold_time.text);
        Assert.Equal("01:25.30", ready.silver_time.text);
        Assert.Equal("01:30.00", ready.bronze_time.text);
        Assert.EndsWith("--:--.--", ready.best_time.text);

        ready.setReady();
        var start = Get<start_place>();
        // After setReady: at 2.1 s ready2on and ready3 are on; at 3.1 s ready3on, player_affect
        // and recording are on; at 4.6 s player_affect is off again and the ball moves along -z. A
        // timer reading of 1 to 1.6 s at 4.6 s means it started 3.0 to 3.6 s after setReady.
        Host.Run(2.1f);
        Assert.True(start.ready2on.enabled && start.ready3.enabled);
        Host.Run(1f);
        Assert.True(start.ready3on.enabled && Get<player_affect>().enabled);
        Assert.True(Get<PlayerRecording>().enabled);
        Host.Run(1.5f);
        Assert.False(Get<player_affect>().enabled);
        Assert.True(player.GetComponent<Rigidbody>().velocity.z < 0);
        Assert.InRange(Get<GameTimer>().getTimerTime(), 1f, 1.6f);
    }

    void StartRun(string level = "level_03", params Type[] extra)
    {
        BuildLevel(level, extra);
        StartRunReady();
    }

    void StartRunReady()
    {
        // The 0.3 s run lets the ready page open before setReady; the 4.2 s run covers the
        // countdown traced in ReadyShowsTheTimesAndLaunchesTheRun, so the run is under way when
        // this returns.
        Host.Run(0.3f);
        Get<ReadyManager>().setReady();
        Host.Run(4.2f);
    }

    void Touch(Collider button, string tag)
    {
        // Simulates a tap on a collider. The touch mask becomes LayerMask value 1, which is layer
        // 0 where new objects sit. The camera on ControlManager is lifted to y 100 and the button
        // is placed 10 units ahead along +z, the direction an unrotated camera faces. A touch at
        // the screen centre is added and one frame runs. The button then goes back to the origin,
        // out of the camera's line.
        var cm = Get<ControlManager>();
        Set(cm, "touchInputMask", (LayerMask)1);
        button.tag = tag;
        cm.transform.position = new Vector3(0, 100, 0);
        button.transform.position = cm.transform.position + new Vector3(0, 0, 10);
        Input.AddTouch(new Vector2(Screen.width / 2f, Screen.height / 2f), TouchPhase.Began);
        Host.Frame();
        button.transform.position = Vector3.zero;
    }

    [Fact]
    public void OwnedBoostersShowSetTheMultipliersAndOneOfEachIsUsed()
    {
        BuildLevel();
        // Owned counts before the ready page opens are crtv1 = 1, crtv2 = 3, crtv4 = 1 and crtv5 =
        // 1. The test expects mul1 and mul2 at 1.15, mul3 at 1, the crtv4 cart drawn white and the
        // crtv2 count sprite showing 3.
        Data(1, "crtv1", "1");
        Data(1, "crtv2", "3");
        Data(1, "crtv4", "1");
        Data(1, "crtv5", "1");
        var menu = Get<MenuInGame>();
        Host.Run(0.3f);
        Saved(1, "mul1", "1.15");
        Saved(1, "mul2", "1.15");
        Saved(1, "mul3", "1");
        Assert.Equal(Read<Color32>(menu, "white"), (Color32)Read<Image>(menu, "cart4a").color);
        var numbers = Get<NumbersManager>().SprImages;
        Assert.Same(numbers[3], Read<Image>(menu, "cart2s0a").sprite);

        // setReady uses one of each booster: crtv1 goes 1 to 0 and crtv2 goes 3 to 2, and the
        // second sprite shows the new count of 2.
        Get<ReadyManager>().setReady();
        Saved(1, "crtv1", "0");
        Saved(1, "crtv2", "2");
        Saved(1, "mul4", "2");
        Assert.Same(numbers[2], Read<Image>(menu, "cart2s0").sprite);
    }

    [Fact]
    public void ControlsChosenBeforeTheStartAndInPauseAreKept()
    {
        BuildLevel();
        Host.Run(0.3f);
        var menu = Get<MenuInGame>();
        var cm = Get<ControlManager>();
        // Choosing control 1 before the start saves "1", disables the left control, enables mobile
        // control and greys out the matching button.
        menu.setControl1();
        DecSaved(0, "control", "1");
        Assert.False(cm.control_left.enabled);
        Assert.True(Get<player_control_mobile>().enabled);
        Assert.False(Get<canv_control>().but1.interactable);

        Get<ReadyManager>().setReady();
        Host.Run(3.2f);
        // In pause, choosing control 2 saves "2", turns both side controls back on and mobile
        // control off.
        menu.setMenu();
        menu.setControl2ingame();
        DecSaved(0, "control", "2");
        Assert.True(cm.control_left.enabled && cm.control_right.enabled);
        Assert.False(Get<player_control_mobile>().enabled);
        Assert.False(Read<Button>(menu, "butControl2").interactable);
    }

    [Fact]
    public void MenuButtonPausesAndClosingCountsDownTwoSeconds()
    {
        StartRun();
        var cm = Get<ControlManager>();
        var music = Get<AudioManager>().music;
        Assert.True(music.isPlaying);
        // Tapping the menu collider pauses the game (timeScale 0), pauses the music and shows page
        // 1.
        Touch(cm.spr_menu_col, "menu");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(music.isPaused);
        Shown(1);
        Assert.False(cm.spr_menu.enabled);

        Get<MenuInGame>().closeMenu();
        // After closeMenu the game stays paused at 1.9 s and resumes by 2.1 s, with music and the
        // menu sprite back.
        Host.Run(1.9f);
        Assert.Equal(0f, Time.timeScale);
        Host.Run(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.True(cm.spr_menu.enabled);
    }

    [Fact]
    public void RestartAfterTheStartBanksTheRunShowsTheAdAndReloads()
    {
        AppodealAds.Unity.Api.Appodeal.initialize("key", 0, true);
        StartRun();
        bool reloaded = false;
        // The builder registered for level_03 only flags that a reload happened.
        SceneManager.builders["level_03"] = () => reloaded = true;
        // Gold 7 gathered in data object 0 must appear on the score page and be banked as 7 in
        // data object 1.
        Data(0, "gold", "7");
        var menu = Get<MenuInGame>();
        menu.setMenu();
        menu.setRestart();
        // Restart asks on page 2, "no" returns to page 1, and "yes" shows page 5, then page 11
        // after 3.1 s, and the reload has happened by 7.1 s.
        Shown(2);
        menu.noRestart();
        Shown(1);
        menu.setRestart();
        menu.yesRestart();
        Shown(5);
        Assert.Equal("7", Get<GameScores>().total_gold.text);
        Saved(1, "gold", "7");
        Host.Run(3.1f);
        Shown(11);
        Host.Run(4f);
        Assert.True(reloaded);
    }

    // A pickup as the level holds it: the moving holder with the item inside.
    T Pickup<T>() where T : MonoBehaviour, new()
    {
        // The holder carries a sphere collider and a filled getItemMove; the item is its child
        // with a sphere collider, particle system and renderer, and the filled T is returned.
        var holder = new GameObject("holder");
        holder.AddComponent<SphereCollider>();
        Scene.Fill(holder.AddComponent<getItemMove>());
        var item = new GameObject(typeof(T).Name);
        item.transform.SetParent(holder.transform);
        item.AddComponent<SphereCollider>();
        item.AddComponent<ParticleSystem>();
        item.AddComponent<MeshRenderer>();
        return Scene.Fill(item.AddComponent<T>());
    }

    [Fact]
    public void FinishingInGoldTimeKeepsTheRecordAndShowsTheScorePage()
    {
        BuildLevel();
        // Authenticating lets the test check, at the end, that a leaderboard score was posted for
        // level 3.
        PlayGamesPlatform.Instance.Authenticate(ok => { });
        // The gold limit t1 is set to 5 s. Finishing 6 s after setReady, with the timer started
        // about 3 s in, gives a time of about 3 s, under 5, so the gold medal (medals[0]) is
        // expected.
        Data(10, "t1", "5");
        Host.Run(0.3f);
        Get<ReadyManager>().setReady();
        Host.Run(6f);
        Data(0, "all_trees", "4");
        Data(0, "gold", "9");
        Data(0, "getArt", "1");
        var finish = new GameObject("finish").AddComponent<GameFinish>();
        finish.gameObject.AddComponent<BoxCollider>();
        Host.Trigger(finish, Hit);

        var scores = Get<GameScores>();
        Assert.Same(scores.medals[0], scores.medals_image.sprite);
        Assert.InRange(float.Parse(SavingManager.getData(10, "time")), 2.9f, 3.1f);
        Saved(10, "enm", "1");
        Saved(1, "all_mdl", "1");
        Host.Run(2.2f);
        Shown(5);
        Assert.Equal("4", scores.broken_trees.text);
        // Experience is the medal value plus broken trees: 110 + 4 = 114.
        Assert.Equal("110", scores.medal.text);
        Assert.Equal("114", scores.total_exp.text);
        Assert.Equal("9", scores.total_gold.text);
        Assert.True(scores.new_best_time.enabled);
        Saved(6, "lvl_upd", "0301010");
        Assert.True(PlayGamesPlatform.Instance.scores.ContainsKey(GameService.getScoresID(3)));
    }

    [Fact]
    public void TheLastLevelPlaysTheCreditsThenTheScorePage()
    {
        StartRun("level_19", typeof(GameFinishFinal));
        var final = Get<GameFinishFinal>();
        // Entering the final trigger starts the timeline and the credits audio and pauses the
        // level music.
        Host.Trigger(final, Hit);
        Assert.True(final.timeLine.playing);
        Assert.True(final.GetComponentInChildren<AudioSource>().isPlaying);
        Assert.True(Get<AudioManager>().music.isPaused);
        // At 6.1 s the credits canvas shows but not the score page; by 28.1 s the credits music
        // hides and the score page 5 shows.
        Host.Run(6.1f);
        Assert.Equal("show", final.anim_canv.lastPlayed);
        Assert.NotEqual("show", Page(5));
        Host.Run(22f);
        Assert.Equal("hide", final.anim_music.lastPlayed);
        Shown(5);
    }

    [Fact]
    public void GameOverWithoutACheckpointShowsTheScorePageThenTheMenu()
    {
        StartRun("level_03", typeof(TriggerGameOver));
        // With no checkpoint taken, game over shows page 6, then the score page 5 after 2.1 s;
        // finishToMenu loads start_game within 1 s.
        Host.Trigger(Get<TriggerGameOver>(), Hit);
        Shown(6);
        Host.Run(2.1f);
        Shown(5);
        Get<MenuInGame>().finishToMenu();
        Host.Run(1f);
        Assert.Equal("start_game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ContinueForGoldPutsBackThePickupsAndThePlayerAndASecondDeathIsFree()
    {
        StartRun();
        Data(1, "gold", "30");
        var coin = Pickup<gold_pickup>();
        var rb = player.GetComponent<Rigidbody>();
        // With gravity and drag off and velocity -10 along z, the ball's motion is predictable: it
        // is about 20 units past the checkpoint after the 2 s run.
        rb.useGravity = false;
        rb.drag = 0;
        rb.velocity = new Vector3(0, 0, -10);
        var menu = Get<MenuInGame>();
        Checkpoint();
        float at = player.transform.position.z;
        Host.Run(2f);
        Host.Trigger(coin, Hit);
        // The coin is taken after the checkpoint, so continuing must put it back.
        menu.setGameOver(true);
        Host.Run(2.1f);
        Shown(10);
        Assert.True(Read<Button>(menu, "butCheckpointMoney").interactable);
        // Continuing from page 10 costs 25 gold: 30 becomes 5.
        menu.checkpointGoCoins();
        Saved(1, "gold", "5");
        Host.Run(0.5f);
        // After 0.5 s the camera sits at player position plus offset; after 0.6 s the coin renders
        // again, play page 0 shows, the ball is within 3 units behind the checkpoint's position
        // and moves at -10 again.
        Assert.Equal(player.transform.position + Get<CameraFollow>().offset, Get<CameraFollow>().transform.position);
        Host.Run(0.1f);
        Assert.True(coin.rend1.enabled);
        Shown(0);
        Assert.InRange(player.transform.position.z, at - 3f, at);
        Assert.Equal(-10f, rb.velocity.z);

        // A second game over shows page 9 and returns to play page 0 by 1.5 s without the paid
        // page 10, and gold stays at 5.
        menu.setGameOver(true);
        Host.Run(1f);
        Shown(9);
        Assert.NotEqual("show", Page(10));
        Host.Run(0.5f);
        Shown(0);
        Saved(1, "gold", "5");
    }

    [Fact]
    public void ACheckpointKeepsTheTimerMusicAndRocksForAContinueByKey()
    {
        // level_05 with a rocks object; the rock state, music time and timer are taken at the
        // checkpoint and changed afterwards.
        BuildLevel("level_05", typeof(level_05_rocks));
        Data(12, "t3", "5");
        StartRunReady();
        var rocks = Read<Rigidbody[]>(Get<level_05_rocks>(), "rocks");
        rocks[0].isKinematic = true;
        rocks[0].transform.position = new Vector3(1, 2, 3);
        var music = Get<AudioManager>().music;
        music.time = 12f;
        var menu = Get<MenuInGame>();
        // At the checkpoint rock 0 is kinematic at (1, 2, 3), rock 1 is active and the music is at
        // 12 s; all three are changed before the death.
        Checkpoint();
        Host.Run(0.3f);
        float saved = Get<GameTimer>().getTimerTime();
        rocks[0].isKinematic = false;
        rocks[1].gameObject.SetActive(false);
        music.time = 30f;
        Host.Run(3f);
        menu.setGameOver(false);
        Host.Run(2.1f);
        // Continuing by key leaves 2 keys saved and after 0.6 s restores the rock state, music
        // time 12 with music playing, and a timer within 0.3 s below or 0.4 s above its checkpoint
        // value.
        menu.checkpointGoKey();
        Saved(1, "keys", "2");
        Host.Run(0.6f);
        Assert.True(rocks[0].isKinematic);
        Assert.Equal(new Vector3(1, 2, 3), rocks[0].transform.position);
        Assert.True(rocks[1].gameObject.activeSelf);
        Assert.Equal(12f, music.time);
        Assert.True(music.isPlaying);
        Assert.InRange(Get<GameTimer>().getTimerTime(), saved - 0.3f, saved + 0.4f);
        // The timer display hides 6.6 s later.
        Host.Run(6.6f);
        Assert.Equal("timer_hide", Get<GameTimer>().anim_timer.lastPlayed);
    }

    [Fact]
    public void WithoutKeysTheKeyShopSellsOnlyWhenPaidThenARewardedVideoContinues()
    {
        AppodealAds.Unity.Api.Appodeal.initialize("key", 0, true);
        StartRun();
        var menu = Get<MenuInGame>();
        var button = new GameObject("buy").AddComponent<IAPButton>();
        button.onPurchaseComplete.AddListener(p => menu.buyKey2());
        button.onPurchaseFailed.AddListener((p, r) => menu.stopPurchaseIndicator());
        Checkpoint();
        Host.Run(0.3f);
        menu.setGameOver(false);
        Host.Run(2.1f);
        // With no keys, checkpointGoKey opens the key shop page 13.
        Data(1, "keys", "0");
        menu.checkpointGoKey();
        Shown(13);
        menu.setupEventPurchaseIndicator();
        // Payment is refused, so the failure listener hides the purchase indicator page 12 and
        // keys stay 0.
        button.PurchaseProduct();
        Assert.Equal("hide", Page(12));
        Saved(1, "keys", "0");

        // Payment is allowed for one purchase only; success hides the shop and the indicator.
        IAPButton.IAPButtonStoreManager.Instance.AllowPaymentForTest(true);
        menu.setupEventPurchaseIndicator();
        button.PurchaseProduct();
        IAPButton.IAPButtonStoreManager.Instance.AllowPaymentForTest(false);
        Assert.Equal("hide", Page(13));
        Assert.Equal("hide", Page(12));
        // Reloading PlayerPrefs into a new SavingManager checks that the 25 keys and purchase
        // flags reached storage, not only memory.
        PlayerPrefs.Reload();
        new GameObject().AddComponent<SavingManager>();
        Saved(1, "keys", "25");
        Saved(6, "key_buy", "1");
        Saved(6, "ad_buy", "1");

        // A rewarded video continue returns to play page 0 and marks the video as watched.
        menu.checkpointGoAds();
        Host.Run(0.6f);
        Shown(0);
        Assert.True(menu.checkpointVideoLooked);
    }

    [Fact]
    public void TheAbilityButtonJumpsThenCoolsDown()
    {
        BuildLevel();
        // Ball 29 is selected and one crtv3 is owned before the run.
        Data(6, "pl_ball1", "29");
        Data(1, "crtv3", "1");
        StartRunReady();
        var cm = Get<ControlManager>();
        // A tap on the ability collider plays the jump sound and disables the collider; it is
        // still off at 14.9 s and back on by 15.1 s.
        Touch(cm.spr_abil_col, "ability");
        Assert.True(Get<AudioManager>().item_jump.isPlaying);
        Assert.False(cm.spr_abil_col.enabled);
        Host.Run(14.9f);
        Assert.False(cm.spr_abil_col.enabled);
        Host.Run(0.2f);
        Assert.True(cm.spr_abil_col.enabled);
    }

    [Fact]
    public void CoinsAndStarsShowOnTheCountersAndTheMissionCountsAgainstItsGoal()
    {
        BuildLevel();
        Dec(0, "isSpecOn", "1");
        var mission = Get<SpecialMission>();
        mission.currentMission = SpecialMission.missionType.collect;
        // A collect mission with goal 105, drawn as digit sprites 1, 0 and 5.
        mission.specGoal = 105;
        StartRunReady();
        var numbers = Get<NumbersManager>().SprImages;
        var scores = Get<IngameScores>();
        Assert.Equal(new[] { numbers[1], numbers[0], numbers[5] }, new[] { scores.specG1.sprite, scores.specG2.sprite, scores.specG3.sprite });
        // Upper counter digits start hidden, so the test can see them switched on when values
        // grow.
        scores.gld2.enabled = scores.gld3.enabled = scores.ex2.enabled = scores.ex3.enabled = scores.ex4.enabled = false;
        var (coin, star, energy) = (Pickup<gold_pickup>(), Pickup<item_star>(), Pickup<spec_energy_pickup>());
        var (coin2, star2) = (Pickup<gold_pickup>(), Pickup<item_star>());
        Host.Frame();
        Host.Trigger(coin, Hit);
        // The first coin raises gold in data object 0 from none to 1, shown as sprite 1, with the
        // gold counter's show animation.
        Saved(0, "gold", "1");
        Assert.Same(numbers[1], scores.gld1.sprite);
        Assert.Equal("show", Get<IngameScoresShow>().gold2_anim.lastPlayed);
        // With ex_stars at 12, taking a star leaves digit sprites 1 and 2.
        Data(0, "ex_stars", "12");
        Host.Trigger(star, Hit);
        Assert.Equal(new[] { numbers[1], numbers[2] }, new[] { scores.ex1.sprite, scores.ex2.sprite });
        Host.Trigger(energy, Hit);
        Assert.Same(numbers[1], scores.spec3.sprite);
        Assert.Equal(1, scores.getSpecCount());
        // Gold at 99 plus one coin needs a second digit, so gld2 becomes enabled; stars at 1000
        // enable ex2 and ex3.
        Data(0, "gold", "99");
        Host.Trigger(coin2, Hit);
        Assert.True(scores.gld2.enabled);
        Data(0, "ex_stars", "1000");
        Host.Trigger(star2, Hit);
        Assert.True(scores.ex2.enabled && scores.ex3.enabled);
        // The energy count was 1 at the checkpoint; the nine increases made after it (1 + 9 = 10)
        // are undone by continuing, so the counter reads 0 and 1 again.
        CheckpointThen(() => { for (int i = 0; i < 9; i++) scores.increaseSpec(); });
        Assert.Equal(new[] { numbers[0], numbers[1] }, new[] { scores.spec2.sprite, scores.spec3.sprite });
    }

    [Fact]
    public void TheTrainingLevelWalksItsStepsThenStartsTheRun()
    {
        BuildLevel("level_00");
        // Quality 2 is set before the training; after the steps the training has saved quality 0.
        Dec(0, "quality", "2");
        var intro = Get<training_start_intro>();
        var step1 = Read<GameObject[]>(intro, "step1_obj")[0];
        step1.SetActive(false);
        var ready = Get<ReadyManager>();
        // The intro is skipped at 5.7 s; step 1 is active and train1 plays by 6.8 s, and the
        // description page 8 pauses time by 10.1 s.
        Host.Run(5.7f);
        ready.skipStartIntro();
        Host.Run(1.1f);
        Assert.True(step1.activeSelf);
        Assert.Equal("train1", Get<Anim_Start_Control>().GetComponent<Animator>().lastPlayed);
        Host.Run(3.3f);
        Shown(8);
        Assert.Equal(0f, Time.timeScale);
        // Each stopDescription moves on a step; the waits give each step's animation time before
        // the next one.
        foreach (float wait in new[] { 2.1f, 0.6f, 0.6f, 2.1f })
        {
            ready.stopDescription();
            Host.Run(wait);
        }
        Assert.Equal("train3", Read<Animator[]>(intro, "step3_anim")[0].lastPlayed);
        Assert.Equal("selected", Get<canv_control>().anim_but2.lastPlayed);
        DecSaved(0, "quality", "0");
        // The last stopDescription hides the controls, plays train9 and saves "first" as 2, and
        // within 4 s the run's timer passes 0.5 s.
        ready.stopDescription();
        Host.Frame();
        Assert.Equal("hide", Get<canv_control>().GetComponent<Animator>().lastPlayed);
        Assert.Equal("train9", Read<Animator[]>(intro, "step9_anim")[0].lastPlayed);
        DecSaved(0, "first", "2");
        Host.Run(4f);
        Assert.True(Get<GameTimer>().getTimerTime() > 0.5f);
    }

    [Fact]
    public void LevelTriggersHintsSlowMotionAndObjectsAndTheUnlockRepair()
    {
        BuildLevel();
        // Water hint count 2, stage 2 selected and three levels unlocked before the level wakes,
        // with an errorsave object present.
        Dec(23, "hlp3", "2");
        Dec(0, "sel_stage", "2");
        Data(6, "lvls_unlck", "3");
        new GameObject("errorsave").AddComponent<errorsave>();
        GameObject Trigger(string name) { var g = new GameObject(name); g.AddComponent<SphereCollider>(); g.AddComponent<BoxCollider>(); return g; }
        var help = Trigger("help").AddComponent<HelpInfo>();
        help.currentType = HelpInfo.helpType.water;
        var slow = Trigger("slow").AddComponent<slowMoTime>();
        var hide = Trigger("hide").AddComponent<Trigger_lvl14_1>();
        var show = Trigger("show").AddComponent<Trigger_lvl14_2>();
        hide.obj = show.obj = new GameObject("bridge");
        Host.Frame();
        // After one frame the unlocked count was raised from 3 to 4.
        Saved(6, "lvls_unlck", "4");
        // The water hint raises its count to 3; slow motion turns its own trigger collider off;
        // the two level 14 triggers hide then show the same bridge object.
        Host.Trigger(help, Hit);
        DecSaved(23, "hlp3", "3");
        Host.Trigger(slow, Hit);
        Assert.False(slow.GetComponent<BoxCollider>().enabled);
        Host.Trigger(hide, Hit);
        Assert.False(hide.obj.activeSelf);
        Host.Trigger(show, Hit);
        Assert.True(hide.obj.activeSelf);
        // A second water hint created after the first one was shown deactivates itself on its
        // first frame.
        var again = Trigger("help2").AddComponent<HelpInfo>();
        again.currentType = HelpInfo.helpType.water;
        Host.Frame();
        Assert.False(again.gameObject.activeSelf);
    }

    [Fact]
    public void SoundFollowsTheSettingsAndEachCallStartsOrStopsItsSource()
    {
        BuildLevel("level_00");
        // Sound 0.5 sets AudioListener.volume to 0.5; with music at 0.8 the music source is
        // expected at 0.25.
        Dec(0, "vol_snd", "0.5");
        Dec(0, "vol_msc", "0.8");
        Host.Frame();
        var audio = Get<AudioManager>();
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(0.25f, audio.music.volume);
        // stopItemSpeed does not stop the source at once: it still plays right after the call and
        // has stopped within 0.6 s.
        audio.playItemSpeed();
        audio.stopItemSpeed();
        Assert.True(audio.item_speed.isPlaying);
        Host.Run(0.6f);
        Assert.False(audio.item_speed.isPlaying);
        var enemy = Get<AudioEnemyManager>();
        // Pause and unpause act on the enemy's go sound.
        enemy.playSoundGo();
        enemy.pauseSound();
        Assert.True(enemy.sound_go.isPaused);
        enemy.UnPauseSound();
        Assert.True(enemy.sound_go.isPlaying);
    }

    void CheckpointThen(Action between)
    {
        Checkpoint();
        Host.Run(0.3f);
        between();
        Get<MenuInGame>().setGameOver(false);
        // Game over slows time to a quarter (CameraFollow.setTimeBool), so its page comes 0.5 game seconds, 2 s, later.
        Host.Run(2.1f);
        // 25 gold is the price of a coin continue traced in ContinueForGold (30 to 5), so
        // checkpointGoCoins can pay; the 0.6 s run lets the restore finish before the caller
        // checks.
        Data(1, "gold", "25");
        Get<MenuInGame>().checkpointGoCoins();
        Host.Run(0.6f);
    }

    [Fact]
    public void ContinueInLevel08PutsTheRockTriggerAndItsRocksBack()
    {
        StartRun("level_08", typeof(level_08_rock_trigger));
        var trigger = Get<level_08_rock_trigger>();
        var rock = Read<Rigidbody[]>(trigger, "rocks")[0];
        // The rock is kinematic at the checkpoint, and the trigger fires between checkpoint and
        // death.
        rock.isKinematic = true;
        CheckpointThen(() => Host.Trigger(trigger, Hit));
        // After the continue the rock is kinematic again and the trigger collider is re-enabled,
        // so a second entry releases the rock.
        Assert.True(rock.isKinematic);
        Assert.True(trigger.GetComponent<Collider>().enabled);
        Host.Trigger(trigger, Hit);
        Assert.False(rock.isKinematic);
    }

    [Fact]
    public void ContinueInLevel19ClosesTheOpenedBlocks()
    {
        StartRun("level_19", typeof(level_19_openblock));
        var block = Get<level_19_openblock>();
        // A block opened after the checkpoint plays "close" and gets its collider back on
        // continue.
        CheckpointThen(() => Host.Trigger(block, Hit));
        Assert.Equal("close", block.GetComponent<Animator>().lastPlayed);
        Assert.True(block.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void AnEnemyRunStartsTheRivalAndIsWonByFinishingFirst()
    {
        // The enemy is created before BuildLevel and outside root, so it is active from the start;
        // its spline controller is filled separately after BuildLevel.
        var enemy = new GameObject("enemy") { tag = "Enemy" }.AddComponent<EnemyRecording>();
        BuildLevel();
        Scene.Fill(Scene.Fill(enemy).spl_cont);
        Dec(0, "isEnmOn", "1");
        // Data object 10 holds a time of 50 and an enm value of 1 before the enemy run.
        Data(10, "time", "50");
        Data(10, "enm", "1");
        StartRunReady();
        Assert.Equal(LocalizationSupport.GetString("enemy"), Get<ReadyManager>().spec_header.GetComponent<Text>().text);
        Assert.Equal(73.99f, enemy.spl_cont.Duration);
        Assert.True(Get<AudioEnemyManager>().sound_go.isPlaying);
        // Finishing first gives the gold medal, raises enm from 1 to 2 and counts one enemy win in
        // all_ens.
        Host.Trigger(new GameObject("finish").AddComponent<GameFinish>(), Hit);
        var scores = Get<GameScores>();
        Assert.Same(scores.medals[0], scores.medals_image.sprite);
        Saved(10, "enm", "2");
        Saved(1, "all_ens", "1");
    }
}
