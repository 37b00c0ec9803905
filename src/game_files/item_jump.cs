/*
 * Jump power-up shared by player and enemy. A Player contact awards ex_pk_act times mul4
 * experience, counts pk_ye, activates player_jump, stops the mover, and turns off the collider and
 * particles until restore. An Enemy contact only plays enemy audio and calls
 * player_EnemyBoom.setAbil2.
 */
using UnityEngine;

public class item_jump : MonoBehaviour
{
    SphereCollider col;
    public getItemMove getMove;
    ParticleSystem spr;
    
    bool isUsed;
    
    void Awake(){
        col = GetComponent<SphereCollider>();
        spr = GetComponent<ParticleSystem>();
        enabled = false;
    }
    
    void OnTriggerEnter(Collider obj_col){
        if(obj_col.tag == "Player"){
            AudioManager.Instance.playItemJump();
            int getEx = intParse.ParseFast(SavingManager.getData(0,"ex_pk_act"));
            getEx *= intParse.ParseFast(SavingManager.getData(1,"mul4"));
            IngameScoresShow.Instance.setExp(getEx);
            SavingManager.setData(0,"exp",(intParse.ParseFast(SavingManager.getData(0,"exp")) + getEx ).ToString());
            SavingManager.setData(0,"pk_ye",(intParse.ParseFast(SavingManager.getData(0,"pk_ye")) + 1 ).ToString());
            IngameScores.Instance.updateEx();
            player_jump.Instance.setActivity();
            getMove.stopMove();
            col.enabled = false;
            spr.Stop();
            spr.Clear();
            isUsed = true;
        }
        else
        if(obj_col.tag == "Enemy"){
            // The enemy branch leaves the collider on and isUsed unset, so the item stays
            // collectable and restore ignores it.
            AudioEnemyManager.Instance.playItemJump();
            player_EnemyBoom.Instance.setAbil2();
        }
    }
    
    public void restore(){
        if(isUsed == true){
            getMove.restorePosition();
            col.enabled = true;
            spr.Play();
            isUsed = false;
        }
    }
}
