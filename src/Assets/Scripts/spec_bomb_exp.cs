/*
 * A single shared explosion: playExplosion moves it to the given local position, then plays its
 * particles and sound, so every bomb reuses this one effect.
 */
using UnityEngine;

public class spec_bomb_exp : MonoBehaviour {
    public static spec_bomb_exp Instance { get; private set; }
    [SerializeField] private ParticleSystem spr_boom;
    private AudioSource sound;
    void Awake() {
        Instance = this;
        sound = GetComponent<AudioSource>();
    }

    public void playExplosion(Vector3 pos) {
        transform.localPosition = pos;
        spr_boom.Play();
        sound.Play();
    }
}
