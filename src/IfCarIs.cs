/*
 * Every frame, shows all child objects only while the bus selected in marketing has the name held
 * in car.
 */
using UnityEngine;
using UnityEngine.UI;

public class IfCarIs : MonoBehaviour
{
    public Marketing marketing;
    public string car;

    private void Update()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(GameConfigs.Busses[marketing.selectedBusIndex] == car);
        }
    }
}
