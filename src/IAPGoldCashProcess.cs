/*
 * Credits purchased currency: Process matches the item string against ten fixed IDs, adds the
 * configured amount from the public fields to the shared Database singleton, and then always hands
 * the item to the base class. IDs cash1 to cash5 raise Database.Instance.Gold, while gold1 to
 * gold5 raise Database.Instance.Pearl. Check only defers to the base implementation.
 */
using System.Collections.Generic;
using UnityEngine;

public class IAPGoldCashProcess : IAPProcesser
{
    /// <summary>
    /// Amount added per pack; a zero left here grants nothing, while the purchase still reaches
    /// base.Process.
    /// </summary>
    public int cash1;
    public int cash2;
    public int cash3;
    public int cash4;
    public int cash5;

    public int gold1;
    public int gold2;
    public int gold3;
    public int gold4;
    public int gold5;

    static Dictionary<string, int> os;

    public override void Process(string item)
    {
        Debug.Log("IAPGoldCashProcess " + item);
        // Matching is exact and case-sensitive; an unrecognised item changes no balance but still
        // goes on to base.Process.
        switch (item)
        {
            case "cash1":
                {
                    Database.Instance.Gold += cash1;
                    break;
                }
            case "cash2":
                {
                    Database.Instance.Gold += cash2;
                    break;
                }
            case "cash3":
                {
                    Database.Instance.Gold += cash3;
                    break;
                }
            case "cash4":
                {
                    Database.Instance.Gold += cash4;
                    break;
                }
            case "cash5":
                {
                    Database.Instance.Gold += cash5;
                    break;
                }
            case "gold1":
                {
                    Database.Instance.Pearl += gold1;
                    break;
                }
            case "gold2":
                {
                    Database.Instance.Pearl += gold2;
                    break;
                }
            case "gold3":
                {
                    Database.Instance.Pearl += gold3;
                    break;
                }
            case "gold4":
                {
                    Database.Instance.Pearl += gold4;
                    break;
                }
            case "gold5":
                {
                    Database.Instance.Pearl += gold5;
                    break;
                }
        }

        base.Process(item);
    }

    public override void Check()
    {
        base.Check();
    }
}
