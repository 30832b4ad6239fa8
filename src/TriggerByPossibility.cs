/*
 * Each Trigger fires OnTriggered with probability TriggerPossibility.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerByPossibility : TriggerBehaviour
{
    [Range(0, 1)]
    public float TriggerPossibility = 1f;

    public override void Trigger()
    {
		// At 0 this never fires, because Random.value is never below 0.
		if(Random.value < TriggerPossibility)
            OnTriggered.Invoke();
    }

}
