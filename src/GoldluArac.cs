/*
 * Holds only two integer indexes, matIndex and aracIndex, and has no behavior of its own.
 */
using UnityEngine;

public class GoldluArac : MonoBehaviour
{
    public int matIndex;
    public int aracIndex;
}
