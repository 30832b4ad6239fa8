using UnityEngine;

/// <summary>
/// The menu's connection indicator, held by PanelController.
/// </summary>
public class InternetChecker : MonoBehaviour
{
}
