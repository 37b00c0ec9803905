/*
 * The main shared sound bank. Start applies the saved sound and music volumes, and the menu, level
 * and in-game sounds play from fixed slots in the sounds and inGameSounds arrays. Music can be
 * muted, paused and resumed from a saved checkpoint position. The item and water loops fade out
 * the same way as in AudioEnemyManager.
 */
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }
    //sounds
    public AudioSource[] sounds;

    //sounds in game
    public AudioSource[] inGameSounds;

    //sounds gold
    public AudioSource[] gold;

    public AudioSource[] pl_break;

    public AudioSource[] rock_break;

    //music
    public AudioSource music;
    //item speed
    public AudioSource item_speed;

    //item protected
    public AudioSource item_protected;
    
    public AudioSource item_jump;

    public AudioSource item_artifact;

    public AudioSource item_star;
    //water sound
    public AudioSource water_run;

    //switch_camera
    public AudioSource cameraSwitch;

    //new_color
    public AudioSource newColor;

    /// <summary>
    /// Playback position saved by saveMusicCheckpoint and restored by playMusicCheckpoint.
    /// </summary>
    float music_time;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // float.Parse uses the current culture, so the saved volume strings must be in that
        // culture's number format.
        AudioListener.volume = float.Parse(SavingManager.getDecData(0, "vol_snd"));
        music.volume = float.Parse(SavingManager.getDecData(0, "vol_msc"));
        // Level index 0 plays music at 0.25 unless the music volume is saved as 0; the MenuInGame
        // check skips this in scenes without that menu.
        if (MenuInGame.Instance && MenuInGame.Instance.getLevelIndex() == 0 && music.volume != 0)
        {
            music.volume = 0.25f;
        }
        // Turns the component off after the one-time setup; the public methods stay callable from
        // other scripts.
        enabled = false;
    }

    /// <summary>
    /// Fixed slots: sounds needs at least 14 entries (0 to 13), and the order is not the method
    /// order, since slot 8 is the level time sound and 6 and 7 are stage and level.
    /// </summary>
    public void playGeneric()
    {
        sounds[0].Play();
    }

    public void playSelect()
    {
        sounds[1].Play();
    }

    public void playCancel()
    {
        sounds[2].Play();
    }

    public void playPresent()
    {
        sounds[3].Play();
    }

    public void playPresentShow()
    {
        sounds[4].Play();
    }

    public void playLevelMedal()
    {
        sounds[5].Play();
    }

    public void playLevelTime()
    {
        sounds[8].Play();
    }

    public void playNewStage()
    {
        sounds[6].Play();
    }

    public void playNewLevel()
    {
        sounds[7].Play();
    }

    public void playTaskYes()
    {
        sounds[9].Play();
    }

    public void playTaskBut()
    {
        sounds[10].Play();
    }

    public void playUnlockArtifact()
    {
        sounds[11].Play();
    }

    public void playUnlockEnemy()
    {
        sounds[12].Play();
    }

    public void playBuySmth()
    {
        sounds[13].Play();
    }

    public void playCamSwitch()
    {
        cameraSwitch.Play();
    }

    public void playColor()
    {
        newColor.Play();
    }

    /// <summary>
    /// inGameSounds needs at least 3 entries.
    /// </summary>
    public void playTimeChange()
    {
        inGameSounds[0].Play();
    }

    public void playTimeLast()
    {
        inGameSounds[1].Play();
    }

    public void playTimeLeft()
    {
        inGameSounds[2].Play();
    }

    public void changeVolumeSound()
    {
        AudioListener.volume = float.Parse(SavingManager.getDecData(0, "vol_snd"));
    }

    public void changeVolumeMusic()
    {
        music.volume = float.Parse(SavingManager.getDecData(0, "vol_msc"));
    }

    public void playMusic()
    {
        music.Play();
    }

    public void saveMusicCheckpoint()
    {
        music_time = music.time;
    }

    /// <summary>
    /// Restores the saved music position and stops the jump, speed and protection loops; water and
    /// star are left as they are.
    /// </summary>
    public void playMusicCheckpoint()
    {
        music.time = music_time;
        music.Play();
        item_jump.Stop();
        item_speed.Stop();
        item_protected.Stop();
    }

    public void muteMusic()
    {
        // Halves the current volume, so two calls take 0.8 to 0.4 to 0.2; unmuteMusic restores the
        // saved value, not the doubled one.
        music.volume *= 0.5f;
    }

    public void unmuteMusic()
    {
        music.volume = float.Parse(SavingManager.getDecData(0, "vol_msc"));
    }

    public void pauseMusic()
    {
        music.Pause();
    }

    /// <summary>
    /// Pauses only the three item loops; music has its own pauseMusic.
    /// </summary>
    public void pauseSound()
    {
        item_jump.Pause();
        item_speed.Pause();
        item_protected.Pause();
    }

    public void unPauseMusic()
    {
        music.UnPause();
    }
    
    public void unPauseSound()
    {
        item_jump.UnPause();
        item_speed.UnPause();
        item_protected.UnPause();
    }

    public void playItemJump()
    {
        item_jump.Play();
    }
    public void playItemStar()
    {
        item_star.Play();
    }

    

    public void playItemArtifact()
    {
        item_artifact.Play();
    }

    public void playItemSpeed()
    {
        // Cancels a running fade, so the fade cannot keep lowering the restarted loop.
        CancelInvoke("stopItemSpeedInvoke");
        item_speed.volume = 1;
        item_speed.Play();
    }

    public void stopItemSpeed()
    {
        // Every 0.05 s the volume drops by 0.1 until it reaches 0, then the source stops.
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
        // Plays a random source on each call; an empty array throws here, since Random.Range(0, 0)
        // returns 0.
        gold[UnityEngine.Random.Range(0, gold.Length)].Play();
    }


    public void playPlBreak()
    {
        pl_break[UnityEngine.Random.Range(0, pl_break.Length)].Play();
    }

    public void playRocksBreak()
    {
        rock_break[UnityEngine.Random.Range(0, rock_break.Length)].Play();
    }

}
