/*
 * Holds a single float, RPMGostergeHassasiyet, which defaults to 50 and has no behavior of its
 * own.
 */
using UnityEngine;

public class DashBaglantiRPM : MonoBehaviour
{
    public float RPMGostergeHassasiyet = 50;
}
