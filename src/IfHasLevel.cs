/*
 * On each enable, shows all children when the level is unlocked, or, with hasNot set, only when it
 * is not.
 */
using UnityEngine;

public class IfHasLevel : MonoBehaviour {
    public bool hasNot;
    public string level;

    private void OnEnable () {
        foreach(Transform child in transform) {
            child.gameObject.SetActive((Database.Instance.CheckLevel(level) != hasNot));
        }
    }
}
