/*
 * Grants GiftPrice times GoldRate gold only once, guarded by fg_vote.
 */
using UnityEngine;

public class WarningGift : MonoBehaviour
{
    public int GiftPrice;
    
    public void Gift()
    {
        if (!Database.Instance.fg_vote)
        {
            Database.Instance.fg_vote = true;
            Database.Instance.Gold += GiftPrice * Database.Instance.GoldRate;
        }
    }
}
