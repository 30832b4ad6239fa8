/*
 * Base for components that run Trigger from a chosen Unity lifecycle callback; each subclass
 * decides in Trigger whether to fire OnTriggered. Manual matches none of the callbacks, so Trigger
 * must then be called from elsewhere.
 */
using UnityEngine;
using UnityEngine.Events;

public enum TriggerMethod {OnEnable, OnDisable, OnDestroy, OnStart, Manual }

public abstract class TriggerBehaviour : MonoBehaviour
{
	public TriggerMethod Method;
	public UnityEvent OnTriggered;

    public abstract void Trigger();

    /// <summary>
    /// The callbacks are virtual; an override has to call base to keep Method working.
    /// </summary>
    protected virtual void OnEnable()
    {
		if(Method == TriggerMethod.OnEnable)
			Trigger();
    }

    protected virtual void Start()
    {
        if (Method == TriggerMethod.OnStart)
            Trigger();
    }

    protected virtual void OnDisable()
    {
        if (Method == TriggerMethod.OnDisable)
            Trigger();
    }

    protected virtual void OnDestroy()
    {
        if (Method == TriggerMethod.OnDestroy)
            Trigger();
    }

}
