using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Puts a copy of prefab where original stands, under the same parent, and removes original.
    /// </summary>
    public static GameObject Replace(this GameObject original, GameObject prefab)
    {
        GameObject copy = Object.Instantiate(prefab, original.transform.position, original.transform.rotation, original.transform.parent);
        copy.name = prefab.name;
        Object.DestroyImmediate(original);
        return copy;
    }
}
