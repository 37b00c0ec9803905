/*
 * Child trigger of enemyRed: once setRun has armed it, any trigger entry explodes the parent and
 * breaks the player's ball. restore disarms it.
 */
using UnityEngine;

public class enemyRedCol : MonoBehaviour
{
    enemyRed enemyRed;
    
    bool isRun;
    
    void Start(){
        enemyRed = GetComponentInParent<enemyRed>();
    }
    
    public void setRun(){
        isRun = true;
    }
    
    void OnTriggerEnter(){
        if(isRun == true){
            enemyRed.boom();
            player_control.Instance.breakBall();
        }
    }
    
    public void restore(){
        if(isRun == true){
            isRun = false;
        }
    }
}
