/*
 * Describes a reward that, when given, adds currency, an unowned car and a free-map flag to the
 * shared Database.
 */
using UnityEngine;

namespace Ralleria.Objects
{
    [System.Serializable]
    public class Hediye
    {
        public int Money, Gold;
        public string CarId;
        public bool FreeMap = false;
        public Sprite CarImage;


        public void Give()
        {
            Give(false);
        }

        public void Give(bool useRate)
        {
            // Money goes to Gold and Gold to Pearl; with useRate, Money 100 and GoldRate 2 add 200
            // Gold.
            Database.Instance.Gold += useRate ? Money * Database.Instance.GoldRate : Money;
            Database.Instance.Pearl += useRate ? Gold * Database.Instance.PearlRate : Gold;

            // The ownership check keeps repeated gives from adding the same car twice.
            if (!string.IsNullOrEmpty(CarId) && !Database.Instance.CheckBus(CarId))
            {
                Database.Instance.addBus(CarId);
            }

            if (FreeMap)
            {
                Database.Instance.FreeMap = 1;
            }

            Debug.Log("Hediye verildi  M:" + Money + " G:" + Gold + (!string.IsNullOrEmpty(CarId) ? " Car:" + CarId : string.Empty) + " F:" + FreeMap);
        }
    }
}
