/*
 * Editor context-menu tools that swap the parked cars under this object (children with CarColor)
 * for SpawnPoint markers and back. CarsToSpawnPoints passes each car to
 * GameObjectExtensions.Replace with a temporary SpawnPoint object, while the other two actions ask
 * each SpawnPoint to ReplaceWithCars. Each action ends by rebuilding a list from the current
 * children, and ResetCars chains both directions.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParkingCarSpawnPointCreator : MonoBehaviour
{
    public List<GameObject> Cars;
    public List<SpawnPoint> SpawnPoints;
    
    [ContextMenu("CarsToSpawnPoints")]
    private void CarsToSpawnPoints()
    {
        Cars = new List<GameObject>();
        // A template handed to Replace for every car; new GameObject() puts it at the scene root,
        // so the later child scan does not pick it up.
        var spawnPoint = new GameObject();
        spawnPoint.AddComponent<SpawnPoint>();
        spawnPoint.name = "SpawnPoint";
        
        GetComponentsInChildren<CarColor>().ForEach(x =>
        {
            Cars.Add(x.gameObject);
        });
        
        Cars.ForEach(car => GameObjectExtensions.Replace(car, spawnPoint));
        Cars.Clear();
        
        SpawnPoints.Clear();
        GetComponentsInChildren<SpawnPoint>().ForEach(x =>
        {
            SpawnPoints.Add(x);
        });
        
        DestroyImmediate(spawnPoint);
    }
    
    [ContextMenu("SpawnPointsToCars")]
    private void SpawnPointsToCars()
    {
        SpawnPoints = new List<SpawnPoint>();
        GetComponentsInChildren<SpawnPoint>().ForEach(x =>
        {
            SpawnPoints.Add(x);
        });
        SpawnPoints.ForEach(spawnPoint => spawnPoint.ReplaceWithCars());
        SpawnPoints.Clear();
        
        Cars.Clear();
        GetComponentsInChildren<CarColor>().ForEach(x =>
        {
            Cars.Add(x.gameObject);
        });
    }
    
    [ContextMenu("SpawnPointsToFerrari")]
    private void SpawnPointsToFerrari()
    {
        SpawnPoints = new List<SpawnPoint>();
        GetComponentsInChildren<SpawnPoint>().ForEach(x =>
        {
            SpawnPoints.Add(x);
        });
        SpawnPoints.ForEach(spawnPoint => spawnPoint.ReplaceWithCars(0));
        SpawnPoints.Clear();
        
        Cars.Clear();
        GetComponentsInChildren<CarColor>().ForEach(x =>
        {
            Cars.Add(x.gameObject);
        });
    }
    
    [ContextMenu("ResetCars")]
    private void ResetCars()
    {
        // Cars become markers first, so SpawnPointsToCars then finds a marker wherever a car
        // stood.
        CarsToSpawnPoints();
        SpawnPointsToCars();
    }
}
