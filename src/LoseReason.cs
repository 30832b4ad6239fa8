using UnityEngine;

/// <summary>
/// Why the level was lost: the child named after the reason is shown, the others hidden.
/// </summary>
public class LoseReason : MonoBehaviour
{
    public void ShowReason(Reason reason)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(child.name == reason.ToString());
        }
    }
}
