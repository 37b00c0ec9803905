/*
 * Sets up the menu camera on start: it shows the lighting object matching the saved quality and
 * sets the fog end from the saved "shadows" value. For example, "1" gives 3000 with the default
 * table. setMenuAnim plays a named camera animation.
 */
using UnityEngine;

public class CameraFollowMenu : MonoBehaviour
{
    public static CameraFollowMenu Instance { get; private set; }

    Animator anim;
    public GameObject[] lighting;
    public float[] vision_distance = { 2500f, 3000f, 3500f };

    void Awake()
    {
        Instance = this;
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        updateQuality();
        updateVision();
    }

    public void setMenuAnim(string anim_name)
    {
        anim.enabled = true;
        anim.Play(anim_name);
    }

    public void updateQuality()
    {
        int quality = intParse.ParseFast(SavingManager.getDecData(0, "quality"));
        for (int i = 0; i < lighting.Length; i++)
        {
            lighting[i].SetActive(i == quality);
        }
    }

    public void updateVision()
    {
        // The saved value must be an index into vision_distance, 0 to 2 with the default three
        // entries.
        RenderSettings.fogEndDistance = vision_distance[intParse.ParseFast(SavingManager.getDecData(0, "shadows"))];
    }
}
