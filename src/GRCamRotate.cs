/*
 * Turns this object 0.3 degrees around its local up axis each frame, so its speed depends on frame
 * rate.
 */
using UnityEngine;

public class GRCamRotate : MonoBehaviour {
    private void Update() {
        transform.Rotate(Vector3.up * .3f);
    }
}
