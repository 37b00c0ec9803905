/*
 * Awards experience once per pass through a trap: the first Player contact disables the mesh
 * collider, adds ex_trap_jump times mul4 to saved exp, counts all_trap_jump and refreshes the
 * score display. restore re-arms it.
 */
using UnityEngine;

public class danger_tricks : MonoBehaviour
{
    MeshCollider col;    

    bool isUsed;
    
    void Awake()
	{
		col = GetComponent<MeshCollider>();
	}

    void OnTriggerEnter(Collider col_obj){
        if(col_obj.tag == "Player"){
            if(isUsed == false){
                col.enabled = false;
                var getEx = intParse.ParseFast(SavingManager.getData(0,"ex_trap_jump"));
                // For example, ex_trap_jump "10" with mul4 "2" adds 20 exp.
                getEx *= intParse.ParseFast(SavingManager.getData(1,"mul4"));
                IngameScoresShow.Instance.setExp(getEx);
                SavingManager.setData(0,"exp",(intParse.ParseFast(SavingManager.getData(0,"exp")) + getEx ).ToString());
                SavingManager.setData(0,"all_trap_jump",(intParse.ParseFast(SavingManager.getData(0,"all_trap_jump")) + 1 ).ToString());
                IngameScores.Instance.updateEx();
            }
            isUsed = true;
        }
    }
    
    public void restore(){
        if(isUsed == true){
            col.enabled = true;
            isUsed = false;
        }
    }
}
