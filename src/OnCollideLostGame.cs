/*
 * Any collision with this object makes the current run lose with the collide reason, when a run is
 * active.
 */
using UnityEngine;

public class OnCollideLostGame : MonoBehaviour {
    private void OnCollisionEnter(Collision collision) {
        if (StartPointScript.activeScript != null) {
            StartPointScript.activeScript.Lose(Reason.collide);
        }
    }
}
