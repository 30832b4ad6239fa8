/*
 * Shows all children when ownership of item differs from hasNot, so setting hasNot shows them only
 * for unowned items; Check retries every second until IAPMarketing is ready and runs again on each
 * Process call.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IfHasItem : IAPProcesser
{
    public string item;
    public bool hasNot;
    void Start()
    {
        Debug.Log(name + " IfHasItem :" + item);
        Check();
    }
    public override void Check()
    {
        if (!IAPMarketing.Ready)
        {
            Invoke("Check", 1);
            return;
        }
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(IAPMarketing.instance.isOwned(item) != hasNot);
        }
    }
    public override void Process(string item)
    {
        Check();
    }
}
