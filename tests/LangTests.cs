/*
 * Checks which language the game's texts come out in. Each test builds a menu or level scene from
 * components through Scene.Add and Scene.Wake, seeds the saved language and first-start values,
 * and runs one frame. It then reads label texts, the kept language or the first notification's
 * title. The constructor and Dispose both set English, so no test starts with another test's
 * choice.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;
using Xunit;

public class LangTests : SceneTest, IDisposable
{
    // Each test starts as a fresh run does: no language chosen yet, so English.
    public LangTests() { LocalizationSupport.SetLanguage("English"); NotificationManager.sent.Clear(); }
    /// <summary>
    /// LangTests lists IDisposable again, so disposing through that interface reaches this method
    /// and not SceneTest's. It resets the language before the base teardown runs.
    /// </summary>
    public new void Dispose() { LocalizationSupport.SetLanguage("English"); base.Dispose(); }

    static Animator[] Pages(int n)
    {
        // Each page is a new object woken as an AnimDisable with an empty animChild array, then
        // given an Animator. The menu asks for 44 of them and a level for 14.
        return Enumerable.Range(0, n).Select(i => Scene.Wake<AnimDisable>(a => a.animChild = new Animator[0]).gameObject.AddComponent<Animator>()).ToArray();
    }

    // The menu scene as far as its first frame needs it; the save is set before MenuGame starts.
    InfoPopup StartMenu(string lang, string first)
    {
        Scene.Add<SavingManager>();
        // The tests pass "0" as first for a first start and "2" for a later one, matching their
        // names.
        SavingManager.setDecData(0, "lang", lang);
        SavingManager.setDecData(0, "first", first);
        Scene.Wake<CanvSwitch>(c => c.anims = Pages(44));
        Scene.Wake<GameService>();
        Scene.Wake<LangSelection>();
        Scene.Wake<MenuGame>();
        var popup = Scene.Wake<InfoPopup>(p => p.body_item = Scene.Label());
        // Returns only after one frame, and every check made on the returned menu comes after that
        // frame.
        Host.Frame();
        return popup;
    }

    [Fact]
    public void ALabelShowsTheEnglishTextOfItsKeyAndAnotherKeyReplacesIt()
    {
        Scene.Add<SavingManager>();
        Scene.Wake<MenuGame>();
        var popup = Scene.Wake<InfoPopup>(p => p.body_item = Scene.Label());

        popup.showInfo("info_b1");
        Assert.Equal("Reach level 5 to unlock this ball.", popup.body_item.GetComponent<Text>().text);
        popup.showInfo("restoreFail");
        Assert.Equal("Could not restore purchases.", popup.body_item.GetComponent<Text>().text);
    }

    [Theory]
    [InlineData("ru_RU.UTF-8", "Russian", "Ваш бонус ждёт!")]
    [InlineData("fr_FR.UTF-8", "English", "Your daily bonus is ready!")]
    public void TheFirstStartTakesTheSystemsLanguageWhenItsTableShipsElseEnglish(string locale, string kept, string title)
    {
        Environment.SetEnvironmentVariable("LANG", locale);
        StartMenu("English", "0");

        Assert.Equal(kept, SavingManager.getDecData(0, "lang"));
        Assert.Equal(title, NotificationManager.sent[0].title);
    }

    [Fact]
    public void ALaterStartOfTheMenuUsesTheKeptLanguageNotTheSystems()
    {
        var popup = StartMenu("Russian", "2");

        popup.showInfo("info_b1");
        Assert.Equal("Этот шар откроется на 5 уровне.", popup.body_item.GetComponent<Text>().text);
        Assert.Equal("Russian", SavingManager.getDecData(0, "lang"));
    }

    [Fact]
    public void ALevelShowsItsTextsInTheKeptLanguage()
    {
        Scene.Add<SavingManager>();
        SavingManager.setDecData(0, "lang", "Russian");
        Scene.Wake<CanvSwitchGame>(c => c.anims = Pages(14));
        Scene.Wake<LangManager>();
        Scene.Wake<MenuInGame>();
        var label = Scene.Label();
        // lang_text is a private instance field, so reflection sets the label on it before the
        // component wakes.
        var intro = Scene.Wake<Anim_Start_Control>(a => typeof(Anim_Start_Control).GetField("lang_text", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(a, label));
        Host.Frame();

        intro.updateCanvText("train02");
        Assert.Equal("Земля дрожит...", label.GetComponent<Text>().text);
    }
}
