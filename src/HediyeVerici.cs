/*
 * Gives gifts from OlasiHediyeler, either by index or at random among the non-null entries. With
 * Sadece1KereVer a given gift's slot is set to null so it cannot be given again. The list keeps
 * its length, so other indexes stay valid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ralleria.Objects;

public class HediyeVerici : MonoBehaviour
{
    public bool Sadece1KereVer;
    public bool useRate = true;
    public List<Hediye> OlasiHediyeler = new List<Hediye>();

    public void Ver(int index)
    {
        if (OlasiHediyeler.Count == 0)
        {
            Debug.Log("Verebilecek Hiç Hediyemiz Yok !!!");
            return;
        }

        // An index past the end, or a slot already emptied, only logs.
        if (index < OlasiHediyeler.Count && OlasiHediyeler[index] != null)
        {
            OlasiHediyeler[index].Give(useRate);
            if (Sadece1KereVer)
                OlasiHediyeler[index] = null;
        }

        else
        {
            Debug.Log(index + ". Hediye mevcut deil");
        }
    }

    public void RastgeleVer()
    {
        Predicate<Hediye> match = h=>{return h!=null;} ;

        if (OlasiHediyeler.Count == 0)
        {
            Debug.Log("Verebilecek Hiç Hediyemiz Yok !!!");
            return;
        }

        // Null slots are filtered out before GetRadom, so only gifts not yet given take part.
        Hediye secilen = OlasiHediyeler.FindAll(match).GetRadom();
        if (secilen != null)
            secilen.Give(useRate);
        // IndexOf finds the first slot holding the chosen gift and empties it.
        if (Sadece1KereVer)
            OlasiHediyeler[OlasiHediyeler.IndexOf(secilen)] = null;
    }

}
