/*
 * Fires OnTriggered at most once per saved key. Trigger looks in
 * Database.Instance.StoredCustomParams for "OnceLifetime" plus Key, and adds that entry after
 * firing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class TriggerOnceLifetime : TriggerBehaviour
{
    public string Key;

    [ReadOnly]
    public bool TriggeredBefore;

    public override void Trigger()
    {
        // An empty Key is only logged; every component with an empty Key shares one entry.
        if (string.IsNullOrEmpty(Key))
        {
            Debug.LogError("TriggerOnceLifetime Key Empty !!!");
        }

        TriggeredBefore = Database.Instance.StoredCustomParams.Contains("OnceLifetime" + Key);

        if (!TriggeredBefore)
        {
            OnTriggered.Invoke();
            SaveKey();
        }
    }

    public void SaveKey()
    {
        // Can be called on its own to mark the trigger as done without firing it.
        Database.Instance.StoredCustomParams = Database.Instance.StoredCustomParams.Add("OnceLifetime" + Key);
    }
}
