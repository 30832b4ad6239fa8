/*
 * Snaps the object to a surface from the editor context menu: it lifts the object one unit,
 * raycasts along Direction in local space, then moves it to the hit point plus Ofset.
 */
using UnityEngine;

public class MoveToGround : MonoBehaviour
{
    public Vector3 Direction;
    public Vector3 Ofset;

    // Use this for initialization
    void Start()
    {

    }

    [ContextMenu("SetPositionToGround")]
    void SetPositionToGround()
    {
        // Starting one unit higher lets the ray find a surface the object currently touches or
        // sits slightly below.
        transform.position += new Vector3(0, 1, 0);

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.TransformDirection(Direction.x, Direction.y, Direction.z), out hit, Mathf.Infinity))
        {
            Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.down) * hit.distance, Color.yellow);
        }
        Debug.Log("Did hit " + hit.distance);
        transform.position = new Vector3(hit.point.x, hit.point.y, hit.point.z) + Ofset;
    }

    [ContextMenu("SetPositionToGroundIfActive")]
    void SetPositionToGroundIfActive()
    {
        if (gameObject.activeSelf)
        {
            SetPositionToGround();
        }
    }
}
