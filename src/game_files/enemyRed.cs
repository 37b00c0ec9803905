/*
 * Runs a one-shot exploding enemy. A trigger entry disables its own sphere collider; after 0.5 s,
 * go starts the spline with sound and particles, arms the child enemyRedCol and schedules boom
 * after time seconds. boom hides the meshes, widens col_boom to radius 80 and disables it 0.25 s
 * later. restore cancels pending calls and resets every part, including radius 2.25.
 */
using UnityEngine;

public class enemyRed : MonoBehaviour
{
    public SplineController spl_cont;
    
    public ParticleSystem spr1,spr_start1,spr_start2,spr_boom;
    public SphereCollider col_boom;
    AudioSource snd_start;
    public AudioSource snd_boom;
    public MeshRenderer mesh1,mesh2;
    
    public float time = 5f;
    enemyRedCol enemyRedCol;
    
    SphereCollider col;
    
    bool isUsed;
    
    void Start(){
        snd_start = GetComponent<AudioSource>();
        enemyRedCol = GetComponentInChildren<enemyRedCol>();
        col = GetComponent<SphereCollider>();
    }
    
    /// <summary>
    /// No tag check, so any collider entering starts the sequence.
    /// </summary>
    void OnTriggerEnter(){
        col.enabled = false;
        isUsed = true;
        Invoke("go",0.5f);
    }
    
    void go(){
        spl_cont.compareTransforms();
        spl_cont.FollowSpline();
        snd_start.Play();
        spr1.Play(false);
        spr_start1.Play();
        spr_start2.Play();
        Invoke("boom",time);
        enemyRedCol.setRun();
    }
    
    public void boom(){
        // Both the timer and enemyRedCol can call boom; hidden meshes make every later call do
        // nothing until restore.
        if(mesh1.enabled == true){
            snd_boom.Play();
            spr1.Stop();
            spr_boom.Play();
            mesh1.enabled = false;
            mesh2.enabled = false;
            col_boom.radius = 80;
            Invoke("stop_boom",0.25f);
        }
    }
    
    void stop_boom(){
        col_boom.enabled = false;
    }
    
    public void restore(){
        if(isUsed == true){
            isUsed = false;
            CancelInvoke("go");
            CancelInvoke("boom");
            CancelInvoke("stop_boom");
            col.enabled = true;
            spl_cont.reset();
            snd_start.Stop();
            spr1.Stop();
            spr_start1.Stop();
            spr_start2.Stop();
            enemyRedCol.restore();
            snd_boom.Stop();
            spr_boom.Stop();
            mesh1.enabled = true;
            mesh2.enabled = true;
            col_boom.radius = 2.25f;
            col_boom.enabled = true;
        }
    }
}
