/*
 * Any collider entering this trigger makes player_control break the ball.
 */
using UnityEngine;

public class spec_laserBoomExp : MonoBehaviour {
    private void OnTriggerEnter() {
        player_control.Instance.breakBall();
    }
}
