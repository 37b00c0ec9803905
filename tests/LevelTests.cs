using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : SceneTest
{
    GameObject root, player;
    Animator[] pages = new Animator[14];
    readonly List<Component> made = new List<Component>();

    static readonly Type[] managers = {
        typeof(MenuInGame), typeof(ReadyManager), typeof(GameScores), typeof(GameTimer), typeof(start_place), typeof(ControlManager),
        typeof(CanvSwitchGame), typeof(LoadManagerGame), typeof(AudioManager), typeof(AudioEnemyManager), typeof(AdsManager),
        typeof(CameraFollow), typeof(PlayerRecording), typeof(SkyFog), typeof(NumbersManager), typeof(LangManager), typeof(IngameScores),
        typeof(IngameScoresShow), typeof(SpecialMission), typeof(gold_scores), typeof(KeyText), typeof(canv_control), typeof(QualityCheck),
        typeof(Anim_Start_Control), typeof(training_start_intro), typeof(player_EnemyBoom), typeof(player_enemy_help), typeof(player_boom) };
    static readonly Type[] playerParts = {
        typeof(player_control), typeof(player_affect), typeof(player_control_mobile), typeof(player_down), typeof(player_jump),
        typeof(player_speed), typeof(player_protected), typeof(player_teleport) };

    // A level scene: the managers, canvases and the player, filled as the scene would, then woken together.
    void BuildLevel(string level = "level_03", params Component[] extra)
    {
        SceneManager.SetActiveForTest(level);
        new GameObject("Saving").AddComponent<SavingManager>();
        root = new GameObject("Level");
        root.SetActive(false);
        for (int i = 0; i < pages.Length; i++) pages[i] = Part("page" + i).GetComponent<Animator>();
        foreach (var t in managers) Add(t, Part(t.Name));
        player = Part("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        foreach (var t in playerParts) Add(t, player);
        Get<ControlManager>().gameObject.AddComponent<Camera>();
        Set(Get<CanvSwitchGame>(), "anims", pages);
        Set(Get<Anim_Start_Control>(), "canv_text", Part("canv_text").GetComponent<Animator>());
        Set(Get<Anim_Start_Control>(), "canv_skip", Part("canv_skip").GetComponent<Animator>());
        made.AddRange(extra);
        foreach (var c in made.ToList()) Scene.Fill(c, 14);
        foreach (var l in Resources<LangText>()) if (l.GetComponent<Text>() == null) l.gameObject.AddComponent<Text>();
        root.SetActive(true);
    }

    GameObject Part(string name)
    {
        var go = new GameObject(name);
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
        var c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
        Scene.shared[t] = c;
        made.Add(c);
    }

    static T Get<T>() where T : Component { return (T)Scene.shared[typeof(T)]; }
    static IEnumerable<T> Resources<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>(); }
    static void Set(object o, string field, object value) { Field(o.GetType(), field).SetValue(o, value); }
    static T Read<T>(object o, string field) { return (T)Field(o.GetType(), field).GetValue(o); }
    static FieldInfo Field(Type t, string name)
    {
        for (; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new ArgumentException(name);
    }
    string Page(int i) { return pages[i].lastPlayed; }

    [Fact]
    public void ReadyShowsTheTimesAndLaunchesTheRun()
    {
        BuildLevel();
        SavingManager.setData(1, "crtv1", "2");
        SavingManager.setData(1, "crtv3", "12");
        Host.Run(0.3f);
        var ready = Get<ReadyManager>();
        Assert.Equal("show", Page(7));
        Assert.Equal("01:20.00", ready.gold_time.text);
        Assert.Equal("01:25.00", ready.silver_time.text);
        Assert.Equal("01:30.00", ready.bronze_time.text);
        Assert.EndsWith("--:--.--", ready.best_time.text);

        ready.setReady();
        Assert.Equal("1", SavingManager.getData(1, "crtv1"));
        Assert.Equal("11", SavingManager.getData(1, "crtv3"));
        var start = Get<start_place>();
        Host.Run(2.1f);
        Assert.True(start.ready2on.enabled);
        Assert.True(start.ready3.enabled);
        Assert.False(Get<player_affect>().enabled);
        Host.Run(1f);
        Assert.False(start.ready3.enabled);
        Assert.True(Get<player_affect>().enabled);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Get<PlayerRecording>().enabled);
        Host.Run(1.5f);
        Assert.False(Get<player_affect>().enabled);
        Assert.True(player.GetComponent<Rigidbody>().velocity.z < 0);
        Assert.InRange(Get<GameTimer>().getTimerTime(), 1f, 1.6f);
    }
}
