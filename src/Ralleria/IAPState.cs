/*
 * On each enable, fires one event for the product named iapName. Owned takes precedence over
 * Purchable, and NotAvailable fires when neither holds.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ralleria
{
    public class IAPState : MonoBehaviour
    {
        public string iapName;
        public UnityEvent Purchable;
        public UnityEvent Owned;
        public UnityEvent NotAvailable;

        void OnEnable()
        {
            Check();
        }

        public void Check()
        {
            // Until the IAPMarketing instance exists, this logs and retries every second.
            if (IAPMarketing.instance == null)
            {
                Debug.LogError("IAPMarketing yok");
                Invoke("Check", 1);
                return;
            }

            if (IAPMarketing.instance.isOwned(iapName))
                Owned.Invoke();
            else if (IAPMarketing.instance.isPurchasable(iapName))
                Purchable.Invoke();
            else
                NotAvailable.Invoke();

        }
    }
}
