/*
 * Alternates between two events on successive Trigger calls, starting with OnFlip while IsFlip is
 * true.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace Assets.Ralleria.Components.Common
{
    public class TriggerFlipFlop : TriggerBehaviour
    {
        /// <summary>
        /// Hides the inherited OnTriggered from serialization; this class fires OnFlip or OnFlop
        /// instead.
        /// </summary>
        [NonSerialized]
        public new UnityEvent OnTriggered;
        public UnityEvent OnFlip;
        public UnityEvent OnFlop;
        public bool IsFlip = true;


        private void Awake()
        {
            // The toggle is a listener on both events, so invoking OnFlip or OnFlop from anywhere
            // also flips the state.
            OnFlip.AddListener(OnTrigger);
            OnFlop.AddListener(OnTrigger);
        }

        public override void Trigger()
        {
            if (IsFlip)
                OnFlip.Invoke();
            else
                OnFlop.Invoke();
        }

        private void OnTrigger()
        {
            IsFlip = !IsFlip;
        }
    }
}
