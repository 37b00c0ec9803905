using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets.SimpleAndroidNotifications;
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

    // The "start_game" scene: the save, the menu's singletons, pages, map and camera.
    void BuildMenu()
    {
        Scene.Add<SavingManager>();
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
        Make<GoalsManager>(null, 0);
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
        SavingManager.setData(8, "enm", "3");
        SavingManager.setData(8, "spec", "2");
        SavingManager.saveData();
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
}
