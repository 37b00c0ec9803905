/*
 * Starts training steps 1, 3 and 9. Each step activates its objects and plays, on each of its
 * Animators, the animation named after the step, enabling them first. Nothing here hides or stops
 * them again.
 */
using UnityEngine;

public class training_start_intro : MonoBehaviour
{
    public static training_start_intro Instance { get; private set; }

    [SerializeField] private GameObject[] step1_obj, step3_obj, step9_obj;
    [SerializeField] private Animator[] step1_anim, step3_anim, step9_anim;

    void Awake()
    {
        Instance = this;
    }

    public void train1()
    {
        showStep(step1_obj, step1_anim, "train1");
    }

    public void train3()
    {
        showStep(step3_obj, step3_anim, "train3");
    }

    public void train9()
    {
        showStep(step9_obj, step9_anim, "train9");
    }

    void showStep(GameObject[] objs, Animator[] anims, string anim_name)
    {
        for (int a = 0; a < objs.Length; a++)
            objs[a].SetActive(true);
        for (int a = 0; a < anims.Length; a++)
        {
            anims[a].enabled = true;
            anims[a].Play(anim_name);
        }
    }
}
