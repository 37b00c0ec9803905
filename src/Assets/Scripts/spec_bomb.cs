/*
 * A bomb whose trigger reacts to any collider. It disables itself, stops its particles, hides its
 * mesh and calls player_control.breakBall. It then has the shared spec_bomb_exp play at this
 * bomb's local position. restore re-arms the bomb only if it was used.
 */
using UnityEngine;

public class spec_bomb : MonoBehaviour {
    [SerializeField] private ParticleSystem spr_boom2;
    private MeshRenderer mesh;
    private SphereCollider col;
    private bool isUsed;
    void Awake() {
        mesh = GetComponent<MeshRenderer>();
        col = GetComponent<SphereCollider>();
    }

    void Start() {
        spr_boom2.Play();
    }

    void OnTriggerEnter() {
        col.enabled = false;
        spr_boom2.Stop();
        player_control.Instance.breakBall();
        mesh.enabled = false;
        isUsed = true;
        spec_bomb_exp.Instance.playExplosion(transform.localPosition);
    }

    public void restore() {
        if (isUsed) {
            col.enabled = true;
            spr_boom2.Play();
            mesh.enabled = true;
            isUsed = false;
        }
    }
}
