/*
 * Singleton flag for whether the seat belt is fastened; cleared on Start and on destroy, and set
 * only by FastenSeatBelt.
 */
using UnityEngine;

public class SeatBeltCheck : SingletonBehaviour<SeatBeltCheck>
{
    public bool _isFasten;

    public void FastenSeatBelt()
    {
        _isFasten = true;
        Debug.Log("Emniyet Kemeri Bağlandı");
    }

    void Start()
    {
        _isFasten = false;
    }
    void OnDestroy()
    {
        _isFasten = false;
    }
}
