using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage: the bus picked in it and the gold it shows.
/// </summary>
public class Marketing : MonoBehaviour
{
    public int selectedBusIndex;
    public Text GoldText;

    public void UpdateGoldText()
    {
        GoldText.text = Database.Instance.Gold.ToString();
    }
}
