using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TriggerOverTime : TriggerBehaviour
{
    [ReadOnly]
    public bool Canceled;
    public float Seconds = 3.0f;
    public bool RealTime = true;

    public override void Trigger()
    {
        Canceled = false;
        StartCoroutine(TriggerCo());
    }

    /// <summary>
    /// Only stops a wait that is already running: the next Trigger clears the flag and fires again.
    /// </summary>
    public void Cancel()
    {
        Canceled = true;
    }

    IEnumerator TriggerCo()
    {

        // A real-time wait ignores Time.timeScale.
        if(RealTime)
            yield return new WaitForSecondsRealtime(Seconds);
        else
            yield return new WaitForSeconds(Seconds);


        if (!Canceled)
            OnTriggered.Invoke();
        Canceled = false;
    }

}
