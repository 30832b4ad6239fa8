/*
 * Fires OnTriggered every time this component is enabled, including the first activation.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerOnEnable : MonoBehaviour
{
    public UnityEvent OnTriggered;

    private void OnEnable()
    {
        OnTriggered.Invoke();
    }


}
