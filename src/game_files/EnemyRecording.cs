/*
 * Starts an enemy's spline run with a duration read from the level's save slot (level index plus
 * 7, key etme), and passes checkpoint saving and resuming to the spline controller.
 */
using UnityEngine;

public class EnemyRecording : MonoBehaviour
{
    public SplineController spl_cont;
    
    public void goMove(){
        spl_cont.Duration = float.Parse(SavingManager.getData(MenuInGame.Instance.getLevelIndex() + 7,"etme"));
        spl_cont.compareTransforms();
        spl_cont.FollowSpline();
        player_EnemyBoom.Instance.startSpr();
    }
    public void saveCheckpoint(){
        spl_cont.saveSplineCheckpoint();
    }
    
    public void loadCheckpoint(){
        spl_cont.FollowSplineCheckpoint();
    }
}
