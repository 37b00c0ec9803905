/*
 * A pickup that reacts to any trigger contact. It disables its collider, stops and clears its
 * particles, halts the parent's getItemMove and calls IngameScores.increaseSpec, the star effect
 * and a sound. restore runs getMove.restorePosition and re-arms the pickup only if it was taken.
 * Start disables the component, which has no Update to stop.
 */
using UnityEngine;

public class spec_energy_pickup : MonoBehaviour {
    private GameObject obj;
    private SphereCollider col;
    private ParticleSystem spr;
    private getItemMove getMove;
    private bool isUsed;
    void Start() {
        col = GetComponent<SphereCollider>();
        getMove = GetComponentInParent<getItemMove>();
        spr = GetComponent<ParticleSystem>();
        enabled = false;
    }

    void OnTriggerEnter() {
        col.enabled = false;
        spr.Stop();
        spr.Clear();
        getMove.enabled = false;
        isUsed = true;
        IngameScores.Instance.increaseSpec();
        player_boom.Instance.setStar();
        AudioManager.Instance.playItemStar();
    }

    public void restore() {
        if (isUsed) {
            getMove.restorePosition();
            col.enabled = true;
            spr.Play();
            isUsed = false;
        }
    }
}
