/*
 * Chooses a skybox for each load from a saved counter and copies Animator-driven sky intensity,
 * fog colour, ambient colours and bloom values into the render settings. Awake freezes the
 * Animator. Start plays the state for the index and lets Update copy the values for half a second.
 * startAnimation then runs the Animator slowly and copies the values once per second.
 */
using UnityEngine;
using SleekRender;

public class SkyFog : MonoBehaviour {
    // Connecting the instance
    public static SkyFog Instance { get; private set; }
    public Material[] skyboxes;
    public float skyValue;
    public Color ambientSkyColor, ambientEquatorColor, fogColor;
    [SerializeField] private SleekRenderSettings bloomSettings;
    [SerializeField][Range(0f, 1f)] private float bloomThreshold;
    [SerializeField][Range(0f, 15f)] private float bloomIntensity;
    private Animator anim;
    [SerializeField] private int dayTime;
    void Awake() {
        // Singleton assigment
        Instance = this;
        anim = GetComponent<Animator>();
        anim.speed = 0f;
    }
    void Start() {
        // The saved counter advances for the next load while this load uses the value read. 0
        // becomes 1, 1 becomes 2, and 2 or more wraps to 0; for example, saved 2 shows skyboxes[2]
        // and stores 0.
        dayTime = intParse.ParseFast(SavingManager.getDecData(0, "dayTime"));
        if (dayTime > 1) {
            SavingManager.setDecData(0, "dayTime", "0");
        } else {
            SavingManager.setDecData(0, "dayTime", (dayTime+1).ToString());
        }
        RenderSettings.skybox = skyboxes[dayTime];
        // The state name is the index as text.
        anim.Play(dayTime.ToString());
        Invoke("stopUpdate", 0.5f);
    }

    void stopUpdate() {
        enabled = false;
    }

    // Warm up ambient
    public void startAnimation() {
        CancelInvoke("invokeUpdate");
        anim.speed = 0.015f;
        InvokeRepeating("invokeUpdate", 0f, 1f);
    }

    void Update() {
        invokeUpdate();
    }
    [ContextMenu("Update Sky,fog,ambient")]
	void invokeUpdate() {
        skyboxes[dayTime].SetFloat("_Intensity", skyValue);
        RenderSettings.fogColor = fogColor;
        RenderSettings.ambientSkyColor = ambientSkyColor;
        RenderSettings.ambientEquatorColor = ambientEquatorColor;
        bloomSettings.bloomIntensity = bloomIntensity;
        bloomSettings.bloomThreshold = bloomThreshold;
	}
}
