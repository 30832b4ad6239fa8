using UnityEngine;

/// <summary>
/// One live instance per type. Instance is the one registered in Awake, else the one found in the
/// scene, else null.
/// </summary>
public abstract class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (!instance)
                instance = FindObjectOfType<T>();
            return instance;
        }
    }

    /// <summary>
    /// The first live instance keeps the slot.
    /// </summary>
    protected virtual void Awake()
    {
        if (!instance)
            instance = this as T;
    }
}

/// <summary>
/// An asset loaded once from Resources under the type's name.
/// </summary>
public abstract class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (!instance)
                instance = Resources.Load<T>(typeof(T).Name);
            return instance;
        }
    }
}
