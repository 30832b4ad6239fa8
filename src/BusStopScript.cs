using UnityEngine;

/// <summary>
/// A stop on the level's route. StartPointScript sets startPoint and id and activates the stop once,
/// so that this Awake links its area; the area's activation then starts the stop.
/// </summary>
public class BusStopScript : MonoBehaviour
{
    public GameObject startPoint;
    public int id;
    public BusStopAreaScript area;

    void Awake()
    {
        if (!area)
            area = GetComponentInChildren<BusStopAreaScript>(true);
        area.stop = this;
    }

    /// <summary>
    /// Called by the area when the bus reaches it; a disabled stop does not count.
    /// </summary>
    public void Arrived(BusStopAreaScript reached)
    {
        if (enabled)
            startPoint.GetComponent<StartPointScript>().NextStop(this, reached);
    }
}
