/*
 * Describes purchasable items, each with Android and iOS store ids and optional sub-item names,
 * and a named list asset that looks items up by Name, logging an error and returning null when
 * none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

[Serializable]
public class IAPItem
{
	public string Name;
	[Space]
	public string AndroidId;
	public string IosId;
	[Space]
	public string[] SubItemNames;

	public string GetId()
    {
        return AndroidId;
    }
}

[CreateAssetMenu]
public class IAPItemList : SingletonScriptableObject<IAPItemList>
{
    public List<IAPItem> Items = new List<IAPItem>();

    public IAPItem Get(string key)
    {
        // Find returns the first match, so if two items share a Name the later one is never
        // returned.
        IAPItem item = Items.Find(i => i.Name == key);
        if(item == null)
        {
            Debug.LogError("IAPItem Bulunamadi : " + key);
        }
        return item;
    }
}
