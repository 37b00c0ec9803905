/*
 * Handles an artifact pickup. Half a second after Start, getStatus checks the level's saved artfct
 * value; anything other than "0" hides and deactivates the artifact and sets isHidden, which turns
 * restore into a no-op. Touching the artifact sets getArt to "1", hides it, stops its mover and
 * idle particles, and calls the player, control and camera managers. restore sets getArt back to
 * "0" and shows the artifact again.
 */
using UnityEngine;

public class item_artifact : MonoBehaviour
{
    SphereCollider col;
    
    public SphereCollider col_parent;
    
    MeshRenderer mesh;
    
    public ParticleSystem particle_idle;
    
    public MeshRenderer mesh_sphere;
    
    getItemMove getMove;
    
    bool isHidden;

    void Awake()
	{
		col = GetComponent<SphereCollider>();
        mesh = GetComponent<MeshRenderer>();
        getMove = GetComponentInParent<getItemMove>();
	}
    void Start()
    {
        Invoke("getStatus",0.5f);
        enabled = false;
    }
    void getStatus(){
        if(SavingManager.getData(MenuInGame.Instance.getLevelIndex() + 7,"artfct") != "0"){
            hide();
            isHidden = true;
        }
    }
    
    /// <summary>
    /// Has no tag check, so any collider entering collects the artifact.
    /// </summary>
    public void OnTriggerEnter()
    {
        SavingManager.setData(0,"getArt","1");
        AudioManager.Instance.playItemArtifact();
        col.enabled = false;
        mesh.enabled = false;
        mesh_sphere.enabled = false;
        getMove.enabled = false;
        player_boom.Instance.setArtifact();
        particle_idle.Stop();
        particle_idle.Clear();
        ControlManager.Instance.showAbil();
        ControlManager.Instance.showMenu();
        CameraFollow.Instance.setFov(120f);
    }
    void hide(){
        col.enabled = false;
        col_parent.enabled = false;
        mesh.enabled = false;
        mesh_sphere.enabled = false;
        particle_idle.Stop();
        particle_idle.Clear();
        gameObject.SetActive(false);
    }
    
    public void restore(){
        if(isHidden == false){
            SavingManager.setData(0,"getArt","0");
            col.enabled = true;
            mesh.enabled = true;
            mesh_sphere.enabled = true;
            getMove.restorePosition();
            particle_idle.Play();
        }
    }
}
