/*
 * Scene singleton that holds the current level's mission settings: a mission type, a goal count
 * and two min/max laser ranges, which other scripts read through the getters. Instance stays null
 * until this Awake runs. setActive shows specObject and hides activities.
 */
using UnityEngine;

public class SpecialMission : MonoBehaviour {
    public enum missionType { bomb, teleport, collect, reactive, laserBoom }
    public missionType currentMission;

    public GameObject activities;
    public GameObject specObject;
    public int specGoal;
    public float laser_min;
    public float laser_max;

    public float laser_min2;
    public float laser_max2;

    public static SpecialMission Instance { get; private set; }

    void Awake() {
        Instance = this;
    }

    public missionType getMissionType() {
        return currentMission;
    }
    public int getSpecGoal() {
        return specGoal;
    }
    public float getSpecLaserMin() {
        return laser_min;
    }
    public float getSpecLaserMax() {
        return laser_max;
    }
    public float getSpecLaserMin2() {
        return laser_min2;
    }
    public float getSpecLaserMax2() {
        return laser_max2;
    }

    public void setActive() {
        specObject.SetActive(true);
        activities.SetActive(false);
    }
}
