using System;
using System.Collections.Generic;
using System.Linq;
using Ralleria;

public static class Enumerables
{
    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (var item in items)
            action(item);
    }

    /// <summary>
    /// Fisher-Yates, in place.
    /// </summary>
    public static void Shuffle<T>(this T[] items)
    {
        for (int i = items.Length - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = items[i];
            items[i] = items[j];
            items[j] = temp;
        }
    }

    /// <summary>
    /// count distinct items in random order; fewer when the array is shorter.
    /// </summary>
    public static T[] GetRandom<T>(this T[] items, int count)
    {
        T[] copy = (T[])items.Clone();
        copy.Shuffle();
        return copy.Take(count).ToArray();
    }

    /// <summary>
    /// One random item, or default for an empty list.
    /// </summary>
    public static T GetRadom<T>(this List<T> items)
    {
        return items.Count == 0 ? default(T) : items[UnityEngine.Random.Range(0, items.Count)];
    }

    /// <summary>
    /// A new array with the item at the end.
    /// </summary>
    public static string[] Add(this string[] items, string item)
    {
        return items.Concat(new[] { item }).ToArray();
    }
}

public static class MonoBehaviourExtensions
{
    /// <summary>
    /// Runs the action after the delay, through Core.Invoke.
    /// </summary>
    public static void Invoke(this UnityEngine.MonoBehaviour behaviour, Action action, float seconds)
    {
        Core.Invoke(action, seconds);
    }
}
