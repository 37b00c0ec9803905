/*
 * Switches a panel's Animator off after a delay, once its show or hide animation has had time to
 * play. The hide variant also stops the child Animators and makes the CanvasGroup transparent, and
 * startAnimChild turns the children back on.
 */
using UnityEngine;

public class AnimDisable : MonoBehaviour
{
    public Animator[] animChild;
    Animator anim;
    CanvasGroup canv;

    public static AnimDisable Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        anim = GetComponent<Animator>();
        canv = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Switches the Animator off 3 s after a show; cancelling both timers first means only the
    /// latest show or hide request takes effect.
    /// </summary>
    public void stopAnim()
    {
        CancelInvoke("disableAnim");
        CancelInvoke("disableAnimHide");
        Invoke("disableAnim", 3f);
    }

    public void stopAnimHide()
    {
        CancelInvoke("disableAnim");
        CancelInvoke("disableAnimHide");
        Invoke("disableAnimHide", 1f);
    }

    public void disableAnim()
    {
        anim.enabled = false;
    }

    /// <summary>
    /// Hide end state: the panel's Animator and its children's Animators stop and the CanvasGroup
    /// alpha drops to 0. startAnimChild undoes only the child part.
    /// </summary>
    public void disableAnimHide()
    {
        anim.enabled = false;
        for (int i = 0; i < animChild.Length; i++)
        {
            animChild[i].enabled = false;
        }
        canv.alpha = 0;
    }

    public void startAnimChild()
    {
        for (int i = 0; i < animChild.Length; i++)
        {
            animChild[i].enabled = true;
        }
    }
}
