/*
 * Sets up the intro sky. dayTime starts at 0, and each changeAmbient call advances it by one,
 * switching the skybox and Animator state and restarting the slow animation. After each change,
 * Update copies sky, fog and ambient values every frame for half a second, and the repeating
 * invoke then copies them once per second.
 */
using UnityEngine;

public class SkyFogIntro : MonoBehaviour {
    // Connecting the instance
    public static SkyFogIntro Instance { get; private set; }
    public Material[] skyboxes;
    public float skyValue;
    public Color ambientSkyColor, ambientEquatorColor, fogColor;
    private Animator anim;
    private int dayTime;
    void Awake() {
        // Singleton assigment
        Instance = this;
        anim = GetComponent<Animator>();
    }
    void Start() {
        RenderSettings.skybox = skyboxes[dayTime];
        anim.Play(dayTime.ToString());
        startAnimation();
        Invoke("stopUpdate", 0.5f);
    }

    public void changeAmbient() {
        enabled = true;
        // This index never wraps, so each call needs one more skyboxes entry and one more Animator
        // state.
        dayTime++;
        RenderSettings.skybox = skyboxes[dayTime];
        anim.Play(dayTime.ToString());
        startAnimation();
        Invoke("stopUpdate", 0.5f);
    }

    // Warm up ambient
    public void startAnimation() {
        CancelInvoke("invokeUpdate");
        anim.speed = 0.015f;
        InvokeRepeating("invokeUpdate", 0f, 1f);
    }

    void stopUpdate() {
        enabled = false;
    }

    void Update() {
        invokeUpdate();
    }
	void invokeUpdate() {
        skyboxes[dayTime].SetFloat("_Intensity", skyValue);
        RenderSettings.fogColor = fogColor;
        RenderSettings.ambientSkyColor = ambientSkyColor;
        RenderSettings.ambientEquatorColor = ambientEquatorColor;
	}
}
