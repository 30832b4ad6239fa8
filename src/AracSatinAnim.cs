/*
 * Fires AnimationStarted, schedules AnimationFinished after the clip's length, and enables the lut
 * component only at quality level 5 or above.
 */
using UnityEngine;
using UnityEngine.Events;

public class AracSatinAnim : MonoBehaviour
{
    public AnimationClip klip;
    public Lutify lut;
    public UnityEvent AnimationStarted, AnimationFinished;
    public void AracSatinAlindi()
    {
        AnimationStarted.Invoke();
        Invoke("AnimBitti", klip.length);
        if (Database.Instance.QualityLevel >= 5)
        {
            lut.enabled = true;
        }
        else
        {
            lut.enabled = false;
        }
    }
    void AnimBitti()
    {
        AnimationFinished.Invoke();
    }
}
