/*
 * Star pickup. A Player contact disables the collider, both renderers and the mover, marks the
 * star used, awards ex_stars times mul4 experience, increments all_stars and notifies player_boom.
 * An Enemy contact only plays enemy audio and calls player_EnemyBoom.setStar, leaving the star in
 * place. restore calls the mover's restorePosition and shows a used star again.
 */
using UnityEngine;

public class item_star : MonoBehaviour
{
    SphereCollider col;
    public MeshRenderer rend1,rend2;
    getItemMove getMove;
    bool isUsed;
    
    void Awake(){
        col = GetComponent<SphereCollider>();
        getMove = GetComponentInParent<getItemMove>();
        enabled = false;
    }
    
    void OnTriggerEnter(Collider obj_col){
        if(obj_col.tag == "Player"){
            col.enabled = false;
            rend1.enabled = false;
            rend2.enabled = false;
            getMove.enabled = false;
            isUsed = true;
            
            AudioManager.Instance.playItemStar();
            int getEx = intParse.ParseFast(SavingManager.getData(0,"ex_stars"));
            // For example, ex_stars "5" with mul4 "3" adds 15 to exp.
            getEx *= intParse.ParseFast(SavingManager.getData(1,"mul4"));
            IngameScoresShow.Instance.setExp(getEx);
            SavingManager.setData(0,"exp",(intParse.ParseFast(SavingManager.getData(0,"exp")) + getEx ).ToString());
            SavingManager.setData(0,"all_stars",(intParse.ParseFast(SavingManager.getData(0,"all_stars")) + 1 ).ToString());
        
            IngameScores.Instance.updateEx();
            player_boom.Instance.setStar();
        }
        else
        if(obj_col.tag == "Enemy"){
            AudioEnemyManager.Instance.playItemStar();
            player_EnemyBoom.Instance.setStar();
        }
    }
    
    public void restore(){
        if(isUsed == true){
            getMove.restorePosition();
            col.enabled = true;
            rend1.enabled = true;
            rend2.enabled = true;
            isUsed = false;
        }
    }
}
