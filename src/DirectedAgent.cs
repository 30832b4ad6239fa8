/*
 * Sends a NavMesh agent from StartPoint toward Destination again and again and drops DropObject
 * copies along its path. After a one-second wait, Start launches MoveToLocationCo every 4.5
 * seconds; each run puts the agent back at the start and creates a new Guides parent to hold that
 * run's copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class DirectedAgent : MonoBehaviour
{
    private NavMeshAgent agent;
    public GameObject StartPoint;
    public Transform Destination;
    private GameObject parentDropObject;
    public GameObject DropObject;
    private int timer;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }
    IEnumerator Start()
    {
        yield return new WaitForSecondsRealtime(1);
        while (true)
        {
            yield return new WaitForSecondsRealtime(4.5f);
            StartCoroutine("MoveToLocationCo");
        }
    }
    [ContextMenu("MoveToLocation")]
    public void MoveToLocation()
    {
        gameObject.transform.position = StartPoint.transform.position;
        agent.destination = Destination.position;
        agent.isStopped = false;
        parentDropObject = new GameObject() { name = "Guides"};
    InvokeRepeating("DropObjects", 1, 1);
}
    IEnumerator MoveToLocationCo()
    {
        gameObject.transform.position = StartPoint.transform.position;
        agent.destination = Destination.position;
        agent.isStopped = false;
        parentDropObject = new GameObject() { name = "Guides" };
        timer = 0;
        yield return new WaitForSecondsRealtime(1);
        // With timer going from 0 to 2, drops come 2, 3 and 4 seconds after the run starts, and
        // the parent and its copies are destroyed just before the next run at 4.5 seconds.
        while (timer < 3)
        {
            yield return new WaitForSecondsRealtime(1);
            DropObjects();
            timer++;
        }
        Destroy(parentDropObject);
        yield break;
    }
    private void DropObjects()
    {
        // Drops a copy only while the agent moves faster than 0.1, turning it 270 and 90 degrees
        // about X and Y from the agent's heading.
        if (agent.velocity.magnitude > 0.1f)
        {
            Instantiate(DropObject, this.transform.position, Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(270f,90, 0)), parentDropObject.transform);
        }
    }
}
