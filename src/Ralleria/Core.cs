/*
 * Defers an action through a coroutine started on the shared Core instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ralleria;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Ralleria
{
    public class Core : SingletonBehaviour<Core>
    {
        public static void Invoke(Action action, float delay = 0)
        {
            Instance.StartCoroutine(Instance.InvokeCo(action, delay));
        }

        IEnumerator InvokeCo(Action action, float delay)
        {
            // Realtime waiting ignores Time.timeScale; a zero or negative delay still defers the
            // call by one frame.
            if (delay > 0)
                yield return new WaitForSecondsRealtime(delay);
            else
                yield return null;

            action();
        }
    }
}
