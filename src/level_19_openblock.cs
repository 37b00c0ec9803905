/*
 * Plays "open" once when the player enters and disables the trigger. restore plays "close" and
 * re-arms it, and does nothing if the block never opened.
 */
using UnityEngine;

public class level_19_openblock : MonoBehaviour
{
    private Animator anim;
    private Collider col;
    private bool isOpened;

    void Awake()
    {
        anim = GetComponent<Animator>();
        col = GetComponent<Collider>();
    }

    void OnTriggerEnter(Collider obj_col)
    {
        if (obj_col.tag == "Player" && !isOpened)
        {
            isOpened = true;
            col.enabled = false;
            anim.enabled = true;
            anim.Play("open");
        }
    }

    public void restore()
    {
        if (isOpened)
        {
            isOpened = false;
            col.enabled = true;
            anim.Play("close");
        }
    }
}
