/*
 * Holds a single float, KMHGostergeHassasiyet, which defaults to 50 and has no behavior of its
 * own.
 */
using UnityEngine;

public class DashBaglantiKMH : MonoBehaviour
{
    public float KMHGostergeHassasiyet = 50;
}
