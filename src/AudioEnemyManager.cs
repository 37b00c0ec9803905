/*
 * A second shared sound bank for item, go and water effects. The speed, protection and water loops
 * fade out instead of stopping at once: each stop method lowers the volume step by step until the
 * source is silent and stopped. Starting a loop again cancels its fade and restores full volume.
 * All these sources pause and resume together.
 */
using UnityEngine;

public class AudioEnemyManager : MonoBehaviour
{
    public static AudioEnemyManager Instance { get; private set; }
    public AudioSource[] gold;
    
    public AudioSource item_speed;

    public AudioSource item_protected;

    public AudioSource item_jump;

    public AudioSource item_star;
    
    public AudioSource sound_go;
    public AudioSource water_run;

    void Awake()
    {
        Instance = this;
    }


    public void playItemJump()
    {
        item_jump.Play();
    }

    public void playItemStar()
    {
        item_star.Play();
    }

    public void playSoundGo()
    {
        sound_go.Play();
    }

    /// <summary>
    /// Pauses and resumes the item loops, the go sound and the water loop together; gold sounds are
    /// not included.
    /// </summary>
    public void pauseSound()
    {
        item_jump.Pause();
        item_speed.Pause();
        item_protected.Pause();
        item_star.Pause();
        sound_go.Pause();
        water_run.Pause();
    }

    public void UnPauseSound()
    {
        item_jump.UnPause();
        item_speed.UnPause();
        item_protected.UnPause();
        item_star.UnPause();
        sound_go.UnPause();
        water_run.UnPause();
    }

    /// <summary>
    /// Cancels a running fade and resets full volume, so a pickup during a fade plays at volume 1.
    /// </summary>
    public void playItemSpeed()
    {
        CancelInvoke("stopItemSpeedInvoke");
        item_speed.volume = 1;
        item_speed.Play();
    }

    public void stopItemSpeed()
    {
        // Every 0.05 s the volume drops by 0.1; AudioSource keeps volume at 0 or above, so a fade
        // from 1 ends in about ten ticks, roughly half a second, with Stop and cancel.
        InvokeRepeating("stopItemSpeedInvoke", 0f, 0.05f);
    }

    void stopItemSpeedInvoke()
    {

        item_speed.volume -= 0.1f;
        if (item_speed.volume <= 0)
        {
            CancelInvoke("stopItemSpeedInvoke");
            item_speed.Stop();
        }
    }

    public void playItemProtected()
    {
        CancelInvoke("stopItemProtectedInvoke");
        item_protected.volume = 1;
        item_protected.Play();
    }

    public void stopItemProtected()
    {
        InvokeRepeating("stopItemProtectedInvoke", 0f, 0.05f);
    }

    void stopItemProtectedInvoke()
    {

        item_protected.volume -= 0.1f;
        if (item_protected.volume <= 0)
        {
            CancelInvoke("stopItemProtectedInvoke");
            item_protected.Stop();
        }
    }

    public void playGold()
    {
        // Random.Range with ints excludes the upper bound, so any index from 0 to gold.Length - 1
        // can be picked; an empty array throws here.
        gold[Random.Range(0, gold.Length)].Play();
    }

    public void playWater()
    {
        CancelInvoke("stopWaterInvoke");
        water_run.volume = 1;
        water_run.Play();
    }

    public void stopWater()
    {
        InvokeRepeating("stopWaterInvoke", 0f, 0.05f);
    }

    void stopWaterInvoke()
    {

        water_run.volume -= 0.1f;
        if (water_run.volume <= 0)
        {
            CancelInvoke("stopWaterInvoke");
            water_run.Stop();
        }
    }
}
