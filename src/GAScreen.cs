/*
 * Runs init each time the object becomes enabled, including every re-enable.
 */
using UnityEngine;

public class GAScreen : MonoBehaviour {
    public string screen;
    public bool sendLoadingLevel;

    public void init () {
    }

    private void OnEnable() {
        init();
    }
}
