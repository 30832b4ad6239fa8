using UnityEngine;

/// <summary>
/// The marked area of a stop; it is shown only while its stop is the current one.
/// </summary>
public class BusStopAreaScript : MonoBehaviour
{
    public BusStopScript stop;

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the bus, which carries the car controller, reaches a stop.
        if (other.GetComponentInParent<RCC_CarControllerV3>())
            stop.Arrived(this);
    }
}
