using UnityEngine;
using UnityEngine.Events;

public class TriggerByPlatform : MonoBehaviour
{
    public UnityEvent onIos;
    public UnityEvent onAndroid;

    public void Trigger()
    {
        #if UNITY_IOS && !UNITY_ANDROID
            onIos.Invoke();
        #elif !UNITY_IOS && UNITY_ANDROID
            onAndroid.Invoke();
        #endif
    }

}
