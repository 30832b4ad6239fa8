/*
 * Deletes MoveToGround components on this object and its active children, from the context menu.
 */
using UnityEngine;

public class MoveToGroundRemover : MonoBehaviour
{

    [ContextMenu("MoveToGroundRemover")]
    void MoveToGroundRemoverMethod()
    {
        Enumerables.ForEach(transform.GetComponentsInChildren<MoveToGround>(), x => DestroyImmediate(x));
    }
}
