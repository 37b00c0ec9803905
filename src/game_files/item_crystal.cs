/*
 * Crystal pickup: any trigger entry plays the pickup sound, hides the crystal, stops its mover and
 * idle particles, notifies player_boom and calls CameraFollow.setTimeBool(0.25f, 0.25f).
 */
using UnityEngine;

public class item_crystal : MonoBehaviour
{
    SphereCollider col;
    
    public SphereCollider col_parent;
    
    MeshRenderer mesh;
    
    public ParticleSystem particle_idle;
    
    getItemMove getMove;

    void Awake()
	{
		col = GetComponent<SphereCollider>();
        mesh = GetComponent<MeshRenderer>();
        getMove = GetComponentInParent<getItemMove>();
	}
    void Start()
    {
        enabled = false;
    }
    
    public void OnTriggerEnter()
    {
        AudioManager.Instance.playItemArtifact();
        col.enabled = false;
        mesh.enabled = false;
        getMove.enabled = false;
        player_boom.Instance.setCrystal();
        particle_idle.Stop();
        particle_idle.Clear();
        CameraFollow.Instance.setTimeBool(0.25f,0.25f);
    }
}
