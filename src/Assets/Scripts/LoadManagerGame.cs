/*
 * Runs page switches, then loads the named scene synchronously after a 0.75 second delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadManagerGame : MonoBehaviour
{
    public static LoadManagerGame Instance { get; private set; }
    string scene_name;
    private void Awake()
    {
        Instance = this;
        enabled = false;
    }
    
    public void loadScene(string x)
    {
        scene_name = x;
        // Invoke uses scaled time, so timeScale is reset to 1; otherwise a paused game would never
        // load.
        Time.timeScale = 1;
        if (ReadyManager.Instance.getIsReady() && !AdsManager.Instance.isSimpleAdDisplayed())
        {            
            CanvSwitchGame.Instance.switch_page_go_fast(5, 99);
        }
        CanvSwitchGame.Instance.switch_page_go_fast(99, 9);
        Invoke("load", 0.75f);
    }

    void load()
    {
        SceneManager.LoadScene(scene_name);
    }
}
