/*
 * Starts the game's ending when its trigger is entered. It hides the in-game pages, switches the
 * camera, and plays the timeline, ending music and particles. A chain of Invokes then reveals the
 * credit animators. Counted from the trigger: showTitres runs at 6 s, the four credits at 6.5,
 * 10.5, 14.5 and 18.5 s, and endTitres at 28 s. endTitres hides the credits and hands off to
 * GameScores.
 */
using UnityEngine;
using UnityEngine.Playables;

public class GameFinishFinal : MonoBehaviour
{
    private MeshCollider col_mesh;
    public Animator anim, anim_canv;
    public Animator anim_gameName, anim_gameAuth, anim_dev, anim_music;
    private AudioSource music;
    public PlayableDirector timeLine;
    public ParticleSystem[] spr;
    public Camera cam_sun;
    public GameObject but_back;
    public GameObject lastScene;
    public MeshRenderer player_ball, player_normal;

    void Awake()
    {
        col_mesh = GetComponent<MeshCollider>();
        music = GetComponentInChildren<AudioSource>();
    }

    void Start()
    {
        // The ending's player models take the player's current materials.
        player_ball.material = player_control.Instance.getShaderMat();
        player_normal.material = player_control.Instance.getShaderNorm();
    }

    void OnTriggerEnter()
    {
        lastScene.SetActive(true);
        // When save slot 26 "time" is "999" the back button is hidden; otherwise the event system
        // is enabled and the button is shown.
        if (SavingManager.getData(26, "time") == "999")
            but_back.SetActive(false);
        else
        {
            MenuInGame.Instance.setupEvent(true);
            but_back.SetActive(true);
        }

        GameScores.Instance.setFinishTitres();
        cam_sun.enabled = false;
        // Disabling the collider stops the trigger from starting the ending again.
        col_mesh.enabled = false;
        anim.enabled = true;
        player_control.Instance.setKinematic();
        CameraFollow.Instance.setCamBlendTime(0);
        CameraFollow.Instance.setStartCamDamp(0);
        // Pages 9, 0 and 4 are each hidden by passing 99 as the target.
        CanvSwitchGame.Instance.switch_page_go_fast(9, 99);
        CameraFollow.Instance.switchCam(true);
        CanvSwitchGame.Instance.switch_page_go_fast(0, 99);
        CanvSwitchGame.Instance.switch_page_go_fast(4, 99);
        timeLine.Play();
        music.Play();
        // The normal game music is paused so only the ending music plays.
        AudioManager.Instance.pauseMusic();
        for (int a = 0; a < spr.Length; a++)
            spr[a].Play();

        Invoke("showTitres", 6);
    }

    void showTitres()
    {
        CanvSwitchGame.Instance.switch_page_go_fast(99, 9);
        anim_canv.enabled = true;
        anim_canv.Play("show");

        Invoke("anim1", 0.5f);
    }
    void anim1()
    {
        anim_gameName.enabled = true;

        Invoke("anim2", 4);
    }
    void anim2()
    {
        anim_gameAuth.enabled = true;

        Invoke("anim3", 4);
    }
    void anim3()
    {
        anim_dev.enabled = true;

        Invoke("anim4", 4);
    }
    void anim4()
    {
        anim_music.enabled = true;

        Invoke("endTitres", 9.5f);
    }

    public void endTitres()
    {
        // Hides the back button and all four credits, then lets GameScores show the score screen.
        but_back.SetActive(false);
        anim_gameName.Play("hide");
        anim_gameAuth.Play("hide");
        anim_dev.Play("hide");
       anim_music.Play("hide");
        GameScores.Instance.toScoreTitres();
    }
}
