/*
 * Kontrol opens AracSecim once when StarterAlindi is set and then clears the flag; AracSahiplen
 * adds the named bus to the database and hides this object.
 */
using UnityEngine;
using UnityEngine.Purchasing;

using Ralleria.Managers;
using Ralleria;

public class IAPStarterOzel : MonoBehaviour
{
    public bool StarterAlindi;
    public GameObject AracSecim;

    public void Kontrol()
    {
        if (StarterAlindi)
        {
            AracSecim.SetActive(true);
            StarterAlindi = false;
        }
    }
    public void AracSahiplen(string isim)
    {
        StarterAlindi = false;
        Database.Instance.addBus(isim);
        gameObject.SetActive(false);
    }
}
