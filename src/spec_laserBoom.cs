/*
 * Delayed-explosion hazard whose trigger radius is drawn at load from SpecialMission's first or
 * second laser range, chosen by isTwo. Entering the trigger disables it and plays the first effect
 * and the sound. Three seconds later it enables the blast collider for 0.1 s and plays the second
 * effect. saveCheckpoint and loadCheckpoint store and restore that countdown along with the
 * effects' playback positions.
 */
using UnityEngine;

public class spec_laserBoom : MonoBehaviour {
    public ParticleSystem spr_boom1;
    public ParticleSystem spr_boom2;
    public SphereCollider col;
    public SphereCollider col_boom;
    AudioSource snd;

    bool isUsed_checkpoint = false;
    bool isExploded = false;
    bool isExploded_checkpoint = false;
    float colBoomTime;
    float colBoomTimeCheckpoint;
    float spr_frame;
    float spr2_frame;
    float snd_time;

    public bool isTwo;

    void Awake() {
        snd = this.GetComponent<AudioSource>();

        if (isTwo) {
            // Float Random.Range can return either bound, so the radius lies within min to max
            // inclusive.
            col.radius = Random.Range(SpecialMission.Instance.getSpecLaserMin2(), SpecialMission.Instance.getSpecLaserMax2());
        } else {
            col.radius = Random.Range(SpecialMission.Instance.getSpecLaserMin(), SpecialMission.Instance.getSpecLaserMax());
        }
    }

    private void OnTriggerEnter() {
        col.enabled = false;
        spr_boom1.Play();
        snd.Play();

        colBoomTime = Time.timeSinceLevelLoad;
        Invoke("colBoom", 3);
    }
    void colBoom() {
        isExploded = true;
        col_boom.enabled = true;
        spr_boom2.Play();
        Invoke("stopBoom", 0.1f);
    }
    void stopBoom() {
        col_boom.enabled = false;
    }

    public void saveCheckpoint() {
        // Records state only after the hazard has been triggered; if it had not been,
        // loadCheckpoint resets it to the untriggered state.
        if (col.enabled == false) {
            isUsed_checkpoint = true;

            if (isExploded == false) {
                // Time elapsed since triggering. Example: triggered at 10 s and saved at 11.2 s
                // stores 1.2, so loadCheckpoint reschedules colBoom in 1.8 s.
                colBoomTimeCheckpoint = (Time.timeSinceLevelLoad - colBoomTime);
            } else {
                isExploded_checkpoint = true;
            }

            spr_frame = spr_boom1.time;
            spr2_frame = spr_boom2.time;
            snd_time = snd.time;
        }
    }
    public void loadCheckpoint() {
        // Drops any countdown started after the checkpoint before the restored one is scheduled.
        CancelInvoke("colBoom");
        isExploded = isExploded_checkpoint;
        if (isUsed_checkpoint) {
            if (isExploded_checkpoint == false) {
                colBoomTime = Time.timeSinceLevelLoad - colBoomTimeCheckpoint;
                Invoke("colBoom", 3 - colBoomTimeCheckpoint);
            } else if (spr2_frame != 0) {
                spr_boom2.time = spr2_frame;
                spr_boom2.Play();
            }
            
            // A saved playback time of 0 counts as not playing, so that effect or sound is left
            // untouched.
            if (spr_frame != 0) {
                spr_boom1.time = spr_frame;
                spr_boom1.Play();
            }
            if (snd_time != 0) {
                snd.time = snd_time;
                snd.Play();
            }
        } else {
            col.enabled = true;
            col_boom.enabled = false;
            spr_boom1.Stop();
            spr_boom2.Stop();
            snd.Stop();
        }
    }
}
