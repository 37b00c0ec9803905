/*
 * The child particle effect plays from Start. On any trigger entry it plays the artifact sound,
 * calls setCrystal, sets the camera field of view to 100 and moves the player to the assigned
 * transform field's position.
 */
using UnityEngine;

public class spec_teleport : MonoBehaviour {
    ParticleSystem spr;
    public Transform transform;

    void Awake() {
        spr = GetComponentInChildren<ParticleSystem>();
    }
    void Start() {
        spr.Play();
    }

    private void OnTriggerEnter() {
        AudioManager.Instance.playItemArtifact();
        player_boom.Instance.setCrystal();
        CameraFollow.Instance.setFov(100f);
        CameraFollow.Instance.setTeleport();
        player_control.Instance.teleportPlayer(transform.position);
    }
}
