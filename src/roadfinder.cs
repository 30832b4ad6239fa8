/*
 * Reparents every active scene object whose layer bit is set in Layer under this transform,
 * printing each one.
 */
using UnityEngine;

public class roadfinder : MonoBehaviour
{
    public LayerMask Layer;
    [ContextMenu("MoveObjectUnderMe")]
    private void MoveObjectUnderMe()
    {
        FindObjectsOfType<GameObject>().ForEach(x =>
        {
            if (((1 << x.gameObject.layer) & Layer.value) != 0)
            {
                print(x);
                x.transform.SetParent(transform);
            }
        });
    }
}
