using UnityEngine;

/// <summary>
/// Base of the components that act on a bought item. IAPMarketing hands every bought item, and each of
/// its SubItemNames, to Process of every active IAPProcesser.
/// </summary>
public abstract class IAPProcesser : MonoBehaviour
{
    /// <summary>
    /// Brings the component in line with what is owned now.
    /// </summary>
    public virtual void Check()
    {
    }

    public virtual void Process(string item)
    {
    }
}
