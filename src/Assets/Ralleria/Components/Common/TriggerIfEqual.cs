/*
 * Fires OnTriggered only when the PlayerPrefs string saved under Key equals Value, using ordinal,
 * case-sensitive comparison.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Ralleria.Components.Common
{
    public class TriggerIfEqual : MonoBehaviour
    {
        [Header("If")]
        public string Key;
        [Header("... Equals to")]
        public string Value;
        [Header("... Execute")]
        public UnityEvent OnTriggered;


        public void Trigger()
        {
            if (PlayerPrefs.GetString(Key) == Value)
                OnTriggered.Invoke();
        }

    }
}
