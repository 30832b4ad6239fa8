/*
 * Marks the achievement failed on any frame where the active player vehicle's speed exceeds 30.
 */
using UnityEngine;

public class AchTracker_Under30km : AchievementTracker {
    protected void Update() {
        if (RCC_SceneManager.Instance.activePlayerVehicle && RCC_SceneManager.Instance.activePlayerVehicle.speed > 30f) {
            Failed();
        }
    }
}
