/*
 * Fires OnTriggered every time this component or its GameObject is disabled, including just before
 * destruction.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerOnDisable : MonoBehaviour
{
    public UnityEvent OnTriggered;

    private void OnDisable()
    {
        OnTriggered.Invoke();
    }


}
