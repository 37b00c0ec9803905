/*
 * Loads a named scene in the background with activation held back, and activates it once loading
 * is ready and the page switches have run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

public class LoadManager : MonoBehaviour {
    public static LoadManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        // Update stays off until loadScene has a load for it to poll.
        enabled = false;
    }

    public void loadCloudSave()
    {
        SceneManager.LoadScene("start_game");
    }

    public void loadScene(string x)
    {
        Time.timeScale = 1;
        CanvSwitch.Instance.switch_page_go_fast(99, 37);
        // StartCoroutine runs AsynchronousLoad up to its first yield at once, so ao is set before
        // Update is enabled.
        StartCoroutine(AsynchronousLoad(x));
        enabled = true;
    }

    IEnumerator AsynchronousLoad(string scene)
    {
        ao = SceneManager.LoadSceneAsync(scene);
        ao.allowSceneActivation = false;
        yield return ao;
    }

    private bool isFinish = false;
    private AsyncOperation ao;
    private void Update()
    {
        if(isFinish)
        {
            enabled = false;
            load();
        }else
        {
            // With activation held back, progress stops at 0.9, so reaching that value marks the
            // load as ready.
            if(ao.progress >= 0.9f)
            {
                isFinish = true;
            }
        }
    }

    void load()
    {        
        Analytics.FlushEvents();
        CanvSwitch.Instance.switch_page_go_fast(37, 99);
        CanvSwitch.Instance.switch_page_go_fast(99, 33);           
        // Activation waits 0.55 seconds of scaled time, which is why loadScene resets timeScale to
        // 1.
        Invoke("Activate", 0.55f);
    }

    void Activate()
    {
        ao.allowSceneActivation = true;
    }
}
