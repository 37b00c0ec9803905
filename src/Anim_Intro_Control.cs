/*
 * Plays the intro cutscene as a chain of timed steps. Start plays state "0", and each nextScene
 * call increments scene_number, plays the Animator state with that number as its name and switches
 * to the matching virtual camera. The step then sets the playback speed and schedules the next
 * call with Invoke. Later steps change the ambient, trigger an explosion in slow motion, drop
 * rocks and set the fog. The last step calls loadTraining, which stores a value and loads
 * level_00.
 */
using UnityEngine;
using Cinemachine;

public class Anim_Intro_Control : MonoBehaviour
{
    /// <summary>
    /// Its states are named "0" to "17"; nextScene plays the state whose name is the current
    /// scene_number.
    /// </summary>
    Animator anim;
    /// <summary>
    /// Needs an entry for every scene number from 0 to 17, because changeCinemachine reads both
    /// scene_number and scene_number - 1.
    /// </summary>
    public CinemachineVirtualCamera[] cinemachine_cam;
    int scene_number = 0;
    public Animator anim_boom;
    public ParticleSystem exp1;

    public level_08_rock_fall[] rocks_fall;

    public MeshRenderer house_shadow;

    AudioSource sound;
    void Awake()
    {
        anim = GetComponent<Animator>();

        sound = GetComponent<AudioSource>();
    }
    void Start()
    {
        anim.Play(scene_number.ToString());
        // Step 0 plays slowly and lasts 5.65 s before the first nextScene.
        anim.speed = 0.03f;
        Invoke("nextScene", 5.65f);
    }

    public void nextScene()
    {
        scene_number++;
        anim.Play(scene_number.ToString());
        changeCinemachine();
        // Each case sets the speed for the new state and schedules the next step; the Invoke delay
        // is that step's length.
        switch (scene_number)
        {
            case 1:
                {
                    anim.speed = 0.125f;
                    Invoke("nextScene", 6f);
                }
                break;
            case 2:
                {
                    anim.speed = 0.075f;
                    Invoke("nextScene", 3f);
                }
                break;
            case 3:
                {
                    anim.speed = 0.05f;
                    Invoke("nextScene", 3.45f);
                }
                break;
            case 4:
                {
                    anim.speed = 0.1f;
                    Invoke("nextScene", 4f);
                }
                break;
            case 5:
                {
                    anim.speed = 0.025f;
                    Invoke("nextScene", 4.2f);
                }
                break;
            case 6:
                {
                    anim.speed = 0.06f;
                    Invoke("nextScene", 7.6f);
                }
                break;
            case 7:
                {
                    anim.speed = 0.15f;
                    Invoke("nextScene", 5f);
                }
                break;
            case 8:
                {
                    anim.speed = 0.15f;
                    house_shadow.enabled = true;
                    Invoke("nextScene", 4f);
                }
                break;
            case 9:
                {
                    anim.speed = 0.175f;
                    Invoke("nextScene", 2.75f);
                }
                break;
            case 10:
                {
                    anim.speed = 0.1f;
                    Invoke("nextScene", 6f);
                }
                break;
            case 11:
                {
                    SkyFogIntro.Instance.changeAmbient();
                    anim.speed = 0.035f;
                    Invoke("nextScene", 8.2f);
                }
                break;
            case 12:
                {
                    SkyFogIntro.Instance.changeAmbient();
                    anim.speed = 0.035f;
                    Invoke("nextScene", 8.2f);
                }
                break;
            case 13:
                {
                    SkyFogIntro.Instance.changeAmbient();
                    anim.speed = 0.2f;

                    anim_boom.enabled = true;
                    anim_boom.Play("anim_bone_rock_go");
                    exp1.Play();
                    sound.Play();

                    // Slow motion for the explosion; Invoke delays follow scaled time, so the 0.8
                    // s delay takes about 4 real seconds at a scale of 0.2.
                    Time.timeScale = 0.2f;
                    Invoke("nextScene", 0.8f);
                }
                break;
            case 14:
                {
                    SkyFogIntro.Instance.changeAmbient();
                    anim.speed = 0.04f;

                    for (int i = 0; i < rocks_fall.Length; i++)
                    {
                        rocks_fall[i].startFall();
                    }

                    // At a scale of 0.75 the 3.25 s delay lasts about 4.3 real seconds.
                    Time.timeScale = 0.75f;
                    Invoke("nextScene", 3.25f);
                }
                break;
            case 15:
                {
                    SkyFogIntro.Instance.changeAmbient();
                    RenderSettings.fogEndDistance = 4100;
                    anim.speed = 0.1f;
                    Invoke("nextScene", 3f);
                }
                break;
            case 16:
                {
                    // Fog distance follows the saved quality setting: "0" gives 2500 and any other
                    // value gives 3000.
                    if (SavingManager.getDecData(0, "quality") == "0")
                    {
                        RenderSettings.fogEndDistance = 2500;
                    }
                    else
                    {
                        RenderSettings.fogEndDistance = 3000;
                    }
                    SkyFogIntro.Instance.changeAmbient();
                    anim.speed = 0.1f;
                    Invoke("nextScene", 3.75f);
                }
                break;
            case 17:
                {
                    anim.speed = 0.15f;
                    // No case handles 18, so the chain ends here and loadTraining runs after 5 s
                    // instead of another nextScene.
                    Invoke("loadTraining", 5f);
                }
                break;
        }
    }

    /// <summary>
    /// Called after scene_number is incremented, so scene 1 switches from camera 0 to camera 1.
    /// </summary>
    void changeCinemachine()
    {
        cinemachine_cam[scene_number - 1].enabled = false;
        cinemachine_cam[scene_number].enabled = true;
    }

    /// <summary>
    /// Sets the "first" value to "2" and saves before the scene load, so the value is stored when
    /// level_00 replaces this scene.
    /// </summary>
    public void loadTraining()
    {
        SavingManager.setDecData(0, "first", "2");
        SavingManager.saveData();
        LoadManager.Instance.loadScene("level_00");
    }
}
