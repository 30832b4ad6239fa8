/*
 * Keeps one instance alive across scenes and reports an app activation to the Facebook SDK. If the
 * SDK is not yet initialised, it initialises it first and logs from the init callback.
 */
using Facebook.Unity;
using UnityEngine;

//Facebook sdk'sına bkz: https://developers.facebook.com/docs/unity/reference/current

public class FBAnalitik : MonoBehaviour
{

    public static FBAnalitik Instance;

    void Awake()
    {
        // A second copy destroys itself and returns before any logging, so activation is reported
        // once per surviving instance.
        if (!Instance) Instance = this; else { Destroy(gameObject); return; }
        DontDestroyOnLoad(gameObject);

        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            FB.LogAppEvent(AppEventName.ActivatedApp);
        }
        else
        {
            FB.Init(delegate
            {
                FB.ActivateApp();
                FB.LogAppEvent(AppEventName.ActivatedApp);
            });
        }
    }
}
