using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;


namespace Ralleria
{
    /// <summary>
    /// What AdsManager asks of a module: AdsModule and AdsModule&lt;T&gt; both implement it.
    /// </summary>
    public interface IAdsModule
    {
        UnityEvent OnRewarded { get; }
        void ShowBanner();
        void HideBanner();
        void ShowInters();
        void ShowReward();
    }

    /// <summary>
    /// Each call is passed on to every module in Modules, in list order; with no modules registered
    /// it does nothing.
    /// </summary>
    public class AdsManager : SingletonBehaviour<AdsManager>
    {

        public static List<IAdsModule> Modules = new List<IAdsModule>();
        void Start()
        {

            Debug.Log("[ADS] Ad Module Count : " + Modules.Count);
        }
        public void ShowBanner()
        {
            Modules.ForEach(m => m.ShowBanner());

        }
        public void HideBanner()
        {
            Modules.ForEach(m => m.HideBanner());

        }
        public void ShowInters()
        {
            Modules.ForEach(m => m.ShowInters());
        }


        public void ShowReward()
        {
            Modules.ForEach(m =>
            {
                // Clears callbacks left from earlier reward requests so this reward doesn't run
                // them. Listeners set in the Inspector are not removed by RemoveAllListeners.
                m.OnRewarded.RemoveAllListeners();

            });
            Modules.ForEach(m => m.ShowReward());


        }
        public void ShowReward(UnityAction onRewarded)
        {
            Modules.ForEach(m =>
            {
                m.OnRewarded.RemoveAllListeners();

            });
            Modules.ForEach(m =>
            {
                m.OnRewarded.AddListener(onRewarded);
            });
            // This is added after onRewarded, so onRewarded runs first and is then removed, making it
            // fire once per request. The remover itself stays until the next ShowReward clears it.
            Modules.ForEach(m =>
            {
                m.OnRewarded.AddListener(() => {
                    m.OnRewarded.RemoveListener(onRewarded);
                });
            });
            Modules.ForEach(m => m.ShowReward());

        }
    }
}
