using UnityEngine;

/// <summary>
/// Added to the bus by StartPointScript: every collision goes to its collide().
/// </summary>
public class LifeScript : MonoBehaviour
{
    public StartPointScript sp;

    private void OnCollisionEnter(Collision collision)
    {
        sp.collide();
    }
}
