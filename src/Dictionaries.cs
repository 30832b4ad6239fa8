/*
 * Extension helpers for IDictionary: lookups with a fallback, insert-or-overwrite, and merging one
 * dictionary into another.
 */
using System.Collections.Generic;

public static class Dictionaries
{
    public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue defaultValue)
    {
        TValue value;
        // A missing key returns the fallback instead of throwing.
        return dict.TryGetValue(key, out value) ? value : defaultValue;
    }
    public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key)
    {
        TValue value;
        return dict.TryGetValue(key, out value) ? value : default(TValue);
    }

    /// <summary>
    /// Returns true when the key was new, false when an existing value was overwritten.
    /// </summary>
    public static bool AddOrChange<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        if (dict.ContainsKey(key))
        {
            dict[key] = value;
            return false;
        }
        else
        {
            dict.Add(key, value);
            return true;
        }
    }

    /// <summary>
    /// Entries from toAdd overwrite existing values under the same key.
    /// </summary>
    public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dict, IDictionary<TKey, TValue> toAdd)
    {
        foreach (var pair in toAdd)
            dict.AddOrChange(pair.Key, pair.Value);
    }
}
