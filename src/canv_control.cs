/*
 * Handles a two-button choice panel. Selecting a button plays "selected" on it and "unselected" on
 * the other, and leaves only the other button interactable, so the current choice cannot be
 * pressed again.
 */
using UnityEngine;
using UnityEngine.UI;

public class canv_control : MonoBehaviour
{
    Animator anim;

    public static canv_control Instance { get; private set; }
    public Animator anim_but1;
    public Animator anim_but2;

    public Button but1;
    public Button but2;

    void Awake()
    {
        Instance = this;

        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Opens with button 2 selected and only button 1 pressable; hideControls plays "hide".
    /// </summary>
    public void showControls()
    {
        anim.enabled = true;
        anim_but2.Play("selected");
        but1.interactable = true;
        but2.interactable = false;
    }

    public void hideControls()
    {
        anim.Play("hide");
    }

    public void selectBut1()
    {
        anim_but1.Play("selected");
        anim_but2.Play("unselected");
        but1.interactable = false;
        but2.interactable = true;
    }

    public void selectBut2()
    {
        anim_but1.Play("unselected");
        anim_but2.Play("selected");
        but1.interactable = true;
        but2.interactable = false;
    }

}
