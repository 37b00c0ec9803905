/*
 * Drives the boot scene's Init through the host's frame loop. BuildBootScene makes the consent
 * panel, its labels and Init as the scene holds them. Each test then runs frames or calls Init's
 * button handlers, and checks the panel, the stored GDPR value, the ad SDK's consent and which
 * scene is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Api;
using Xunit;

public class BootTests : SceneTest
{
    GameObject panel, agreement, yes, no, learnMore;
    Init init;

    void BuildBootScene()
    {
        var canvas = new GameObject("Canvas");
        GameObject Make(string n, Transform parent, bool text = true)
        {
            var go = new GameObject(n);
            go.transform.SetParent(parent);
            if (text) go.AddComponent<Text>();
            return go;
        }
        panel = Make("GDPR", canvas.transform, false);
        agreement = Make("agreement", panel.transform);
        // The button objects carry no Text, so each button's label sits on a child named "Text",
        // and the tests read it there.
        yes = Make("Text", Make("yes", panel.transform, false).transform);
        no = Make("Text", Make("no", panel.transform, false).transform);
        learnMore = Make("learnMore", canvas.transform);
        init = new GameObject("Init").AddComponent<Init>();
    }

    [Fact]
    public void FirstStartInGermanAnsweredNoLoadsTheMenuWithoutConsent()
    {
        System.Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
        BuildBootScene();
        Host.Frame();
        Assert.True(panel.activeSelf);
        Assert.Equal("JA, ICH STIMME ZU", yes.GetComponent<Text>().text);
        Assert.Equal("Nein danke", no.GetComponent<Text>().text);

        init.learnMoreGDPR();
        Assert.True(learnMore.activeSelf);
        init.noGDPR();
        // A tenth of a second of frames after answering is enough for scene 1 to be active.
        // Compare this with the three-second wait when consent is already stored.
        Host.Run(0.1f);

        // Dropping the in-memory values makes GetInt read the file, so the check proves the answer
        // was saved and not only set.
        PlayerPrefs.Reload();
        Assert.Equal(2, PlayerPrefs.GetInt("GDPR"));
        Assert.True(Appodeal.initialized);
        Assert.False(Appodeal.consent);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void FirstStartInSpanishAsksForConsent()
    {
        System.Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
        BuildBootScene();
        Host.Frame();
        Assert.True(panel.activeSelf);
        Assert.False(Appodeal.initialized);
    }

    [Fact]
    public void StartWithConsentSavedLoadsTheMenuAfterThreeSeconds()
    {
        PlayerPrefs.SetInt("GDPR", 1);
        BuildBootScene();
        // The two runs bracket three seconds. At 2.9 s the boot scene (index 0) is still active
        // with the panel hidden, and by 3.1 s "start_game" has loaded.
        Host.Run(2.9f);
        Assert.False(panel.activeSelf);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Host.Run(0.2f);
        Assert.Equal("start_game", SceneManager.GetActiveScene().name);
        Assert.True(Appodeal.consent);
    }

    [Fact]
    public void FacebookHidingTheGamePausesTimeAndShowingItResumes()
    {
        BuildBootScene();
        // No frame has run at this point, so Facebook's Init was called while the scene was being
        // built. Passing false plays the game being hidden.
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Facebook.Unity.FB.onHideUnity(false);
        Assert.Equal(0f, Time.timeScale);
        Facebook.Unity.FB.onHideUnity(true);
        Assert.Equal(1f, Time.timeScale);
    }
}
