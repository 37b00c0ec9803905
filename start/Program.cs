// The example host: plays Unity's part for the boot scene. It builds what the scene holds, adds Init,
// runs the frame loop, takes `yes`, `no` and `learn` as clicks on the GDPR buttons, prints what the
// screen shows, and ends when scene 1 ("start_game") has loaded.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static GameObject Make(string name, Transform parent, string text = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        if (text != null) go.AddComponent<Text>().text = text;
        return go;
    }

    static int Main()
    {
        var canvas = Make("Canvas", null);
        var panel = Make("GDPR", canvas.transform);
        var agreement = Make("agreement", panel.transform, "By agreeing, you confirm that you are over 16 and would like a personalised ad experience. Learn more.");
        var yes = Make("Text", Make("yes", panel.transform).transform, "YES, I AGREE");
        var no = Make("Text", Make("no", panel.transform).transform, "No, thank you");
        var learnMore = Make("learnMore", canvas.transform, "Our partners collect data to show personalised ads.");
        var init = new GameObject("Init").AddComponent<Init>();

        bool loaded = false;
        SceneManager.builders["start_game"] = () => loaded = true;

        var commands = new ConcurrentQueue<string>();
        bool inputClosed = false;
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Enqueue(line.Trim());
            inputClosed = true;
        }) { IsBackground = true }.Start();

        string last = null;
        while (!loaded && !Host.QuitRequested)
        {
            Host.Frame();
            if (loaded) break;
            string screen = panel.activeSelf
                ? $"[GDPR panel]\n  {Shown(agreement)}\n  [yes] {Shown(yes)}\n  [no] {Shown(no)}" + (learnMore.activeSelf ? $"\n  [LearnMore] {Shown(learnMore)}" : "")
                : "[no panel]" + (learnMore.activeSelf ? $" [LearnMore] {Shown(learnMore)}" : "");
            if (screen != last) { Console.WriteLine(screen); last = screen; }
            if (inputClosed && commands.IsEmpty && panel.activeSelf && !init.IsInvoking() && yes.GetComponent<Text>().text.IndexOf('%') < 0)
            {
                Console.WriteLine("input closed with the consent panel open");
                return 1;
            }
            // A command is a click on what the last frame showed: none reaches the scene before its first frame.
            if (commands.TryDequeue(out var cmd))
            {
                if (cmd == "yes") init.yesGDPR();
                else if (cmd == "no") init.noGDPR();
                else if (cmd == "learn") init.learnMoreGDPR();
                else if (cmd != "") Console.WriteLine("commands: yes, no, learn");
            }
            Thread.Sleep((int)(Host.frameTime * 1000));
        }
        Console.WriteLine($"GDPR={PlayerPrefs.GetInt("GDPR")}, ads consent={AppodealAds.Unity.Api.Appodeal.consent}, scene {SceneManager.GetActiveScene().buildIndex} (\"{SceneManager.GetActiveScene().name}\") loaded after {Time.time:F2} s");
        return 0;
    }

    static string Shown(GameObject go) { return go.activeSelf ? go.GetComponent<Text>().text : "(hidden)"; }
}
