/*
 * On enable, shows children when the LoadingLevel preference equals level; isNot inverts the test
 * so they show on a mismatch.
 */
using UnityEngine;

public class IfLevelIs : MonoBehaviour {
    public bool isNot;
    public string level;

    private void OnEnable () {
        foreach(Transform child in transform) {
            child.gameObject.SetActive((PlayerPrefs.GetString("LoadingLevel") == level) != isNot);
        }
    }
}
