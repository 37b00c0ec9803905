/*
 * Controls the scripted start and training scene from a single shared instance. It plays named
 * states on its Animator, switches between scene music and game music, and starts or stops the
 * falling rocks. It also shows and hides the text and skip panels. Each show or hide goes through
 * that panel's AnimDisable, which switches its Animator off after 3 s for a show and 1 s for a
 * hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class Anim_Start_Control : MonoBehaviour
{
    Animator anim;

    public static Anim_Start_Control Instance { get; private set; }

    [SerializeField]
    level_08_rock_fall[] rocks;

    [SerializeField]
    Animator canv_text;
    AnimDisable canv_text_dis;
    AnimDisable canv_skip_dis;
    [SerializeField]
    LangText lang_text;

    [SerializeField]
    AudioSource music;

    [SerializeField]
    AudioSource music_game;

    [SerializeField]
    Animator canv_skip;

    void Awake()
    {
        Instance = this;
        anim = GetComponent<Animator>();
        // Both panels carry an AnimDisable, which turns their Animator off after a show or hide
        // has played.
        canv_text_dis = canv_text.GetComponent<AnimDisable>();
        canv_skip_dis = canv_skip.GetComponent<AnimDisable>();
    }

    public void trainingView(string anim_name)
    {
        anim.Play(anim_name);
    }

    public void setSceneMusic()
    {
        music.Play();
        music_game.Stop();
    }

    public void setGameMusic()
    {
        music.Stop();
        music_game.Play();
    }

    public void startRocksFall()
    {
        for (int i = 0; i < rocks.Length; i++)
        {
            rocks[i].startFall();
        }
    }

    /// <summary>
    /// Only stops the rocks; stopRocks below also disables each rock component.
    /// </summary>
    void stopRocksFall()
    {
        for (int i = 0; i < rocks.Length; i++)
        {
            rocks[i].stopRocks();
        }
    }

    public void stopRocks()
    {
        for (int i = 0; i < rocks.Length; i++)
        {
            rocks[i].stopRocks();
            rocks[i].enabled = false;
        }
    }

    public void updateCanvText(string new_next)
    {
        lang_text.updateString(new_next);
        lang_text.SetText();
    }

    /// <summary>
    /// stopAnim cancels any pending hide timer before the show plays, and the children that a
    /// previous hide disabled are switched back on; the Animator goes off again 3 s later.
    /// </summary>
    public void showCanvText()
    {
        canv_text_dis.stopAnim();
        canv_text.enabled = true;
        canv_text_dis.startAnimChild();
        canv_text.Play("show");
    }
    /// <summary>
    /// The Animator is re-enabled for the hide animation; 1 s later AnimDisable turns it and its
    /// children off and sets alpha to 0.
    /// </summary>
    public void hideCanvText()
    {
        canv_text_dis.stopAnimHide();
        canv_text.enabled = true;
        canv_text.Play("hide");
    }

    public void showCanvSkip()
    {
        canv_skip_dis.stopAnim();
        canv_skip.enabled = true;
        canv_skip_dis.startAnimChild();
        canv_skip.Play("show");
    }
    /// <summary>
    /// Same sequence as hideCanvText, applied to the skip panel.
    /// </summary>
    public void hideCanvSkip()
    {
        canv_skip_dis.stopAnimHide();
        canv_skip.enabled = true;
        canv_skip.Play("hide");
    }

}
