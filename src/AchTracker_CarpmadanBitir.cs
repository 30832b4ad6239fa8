/*
 * Keeps the first instance that wakes in the static Instance; later copies leave it unchanged.
 */
using UnityEngine;

public class AchTracker_CarpmadanBitir : AchievementTracker {

    public static AchTracker_CarpmadanBitir Instance;

    private void Awake() {

        if (Instance != null && Instance != this) {
            return;
        }

        Instance = this;
    }
}
