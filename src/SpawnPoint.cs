using UnityEngine;

/// <summary>
/// An empty parking place; the editor commands fill it with a parked car from Resources/ParkingCars.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    public void ReplaceWithCars()
    {
        ReplaceWithCars(Random.Range(0, Resources.LoadAll<GameObject>("ParkingCars").Length));
    }

    public void ReplaceWithCars(int index)
    {
        GameObjectExtensions.Replace(gameObject, Resources.LoadAll<GameObject>("ParkingCars")[index]);
    }
}
