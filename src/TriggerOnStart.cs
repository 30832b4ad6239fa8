/*
 * Fires OnTriggered once, in Start, before this component's first frame update.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerOnStart : MonoBehaviour
{
    public UnityEvent OnTriggered;

    private void Start()
    {
        OnTriggered.Invoke();
    }
}
