/*
 * Tests trigger, condition and editor-tool components against UnityHost, which steps frames,
 * advances time, loads registered scenes and resets prefs. Each test builds objects under a root
 * and wires UnityEvents to append names to a shared log. It then activates the root, drives time,
 * messages and direct calls, and asserts the log order and the resulting object state. xUnit
 * creates a new class instance per test, so each fact starts with an empty log.
 */
using System;
using System.Linq;
using Assets.Ralleria.Components;
using Assets.Ralleria.Components.Common;
using Ralleria;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using Xunit;

public class TriggerTests : TestBase
{
    /// <summary>
    /// Each recorded event appends its name plus a trailing space, so the final assertions check
    /// both which events fired and in what order.
    /// </summary>
    string log = "";

    void Record(UnityEvent unityEvent, string name) => UnityHost.Wire(unityEvent, () => log += name + " ");

    /// <summary>
    /// Method is set before the root is activated, so the trigger fires at the chosen lifecycle
    /// point.
    /// </summary>
    static T AddTrigger<T>(GameObject root, TriggerMethod method) where T : TriggerBehaviour
    {
        var trigger = Obj<T>("", root);
        trigger.Method = method;
        return trigger;
    }

    void AddOnceTrigger(GameObject root, string name)
    {
        // Both tests use the key "tutorial", so the second test can check that a stored key stops
        // the trigger firing after a simulated restart.
        var onceTrigger = AddTrigger<TriggerOnceLifetime>(root, TriggerMethod.OnEnable);
        onceTrigger.Key = "tutorial";
        Record(onceTrigger.OnTriggered, name);
    }

    (TriggerIfEqual, ColliderTrigger) Watch(GameObject root)
    {
        // The equal trigger fires only when the "LoadingLevel" pref equals "st2", and the collider
        // trigger reacts only to colliders tagged "Player".
        var ifEqual = Obj<TriggerIfEqual>("", root);
        var colliderTrigger = Obj<ColliderTrigger>("", root);
        ifEqual.Key = "LoadingLevel";
        ifEqual.Value = "st2";
        colliderTrigger.tag = "Player";
        Record(ifEqual.OnTriggered, "equal");
        Record(colliderTrigger.enter, "enter");
        return (ifEqual, colliderTrigger);
    }

    [Fact] // triggers fire, conditions show children, Core.Invoke waits, scene loader keeps managers
    public void TriggersFireAndConditionsShowChildren()
    {
        // Makes the ifEqual condition from Watch hold, so the later direct Trigger call logs
        // "equal".
        PlayerPrefs.SetString("LoadingLevel", "st2");
        var root = Obj("Scene");
        root.AddComponent<Core>();
        Record(Obj<TriggerOnEnable>("", root).OnTriggered, "enable");
        Record(Obj<TriggerOnStart>("", root).OnTriggered, "start");
        Record(Obj<TriggerOnDisable>("", root).OnTriggered, "disable");
        Record(AddTrigger<TriggerByPossibility>(root, TriggerMethod.OnStart).OnTriggered, "chance");
        var dateTrigger = AddTrigger<TriggerByDateTime>(root, TriggerMethod.OnEnable);
        // The window runs from last year to next year, so the current date falls inside it.
        dateTrigger.BeforeYear = DateTime.Now.Year - 1;
        dateTrigger.AfterYear = DateTime.Now.Year + 1;
        Record(dateTrigger.OnTriggered, "date");
        var flipFlop = AddTrigger<TriggerFlipFlop>(root, TriggerMethod.OnStart);
        var (ifEqual, colliderTrigger) = Watch(root);
        Record(flipFlop.OnFlip, "flip");
        Record(flipFlop.OnFlop, "flop");
        Record(colliderTrigger.exit, "exit");
        var ifHasLevel = Obj<IfHasLevel>("", root);
        var ifLevelIs = Obj<IfLevelIs>("", root);
        var ifCarIs = Obj<IfCarIs>("", root);
        ifHasLevel.level = "st1";
        ifLevelIs.level = "st2";
        ifCarIs.marketing = root.AddComponent<Marketing>();
        ifCarIs.car = GameConfigs.Busses[4];
        // These children are expected to be shown or hidden by their parent condition. The car
        // child stays hidden until selectedBusIndex matches car 4 and time has passed.
        var shown = new[] { Obj("x", ifHasLevel.gameObject), Obj("x", ifLevelIs.gameObject), Obj("x", ifCarIs.gameObject) };
        root.SetActive(true);
        UnityHost.Step();
        Assert.True(shown[0].activeSelf);
        Assert.True(shown[1].activeSelf);
        Assert.False(shown[2].activeSelf);
        ifCarIs.marketing.selectedBusIndex = 4;
        flipFlop.Trigger();
        ifEqual.Trigger();
        var bus = Obj<Collider>("b");
        bus.tag = "Player";
        colliderTrigger.SendMessage("OnTriggerEnter", bus);
        colliderTrigger.SendMessage("OnTriggerExit", bus);
        // The one-second delay is not reached at 0.9 s, but it has passed after another 0.2 s (1.1
        // s in total), so "later" comes before "disable".
        Core.Invoke(() => log += "later ", 1);
        UnityHost.Run(0.9f);
        Assert.True(shown[2].activeSelf);
        Assert.DoesNotContain("later", log);
        UnityHost.Run(0.2f);
        root.SetActive(false);
        UnityHost.RegisterScene("Boot", () => { });
        UnityHost.RegisterScene("Menu", () => log += "menu");
        var boot = Obj("Boot");
        var persistent = Obj<DontDestroyOnLoad>("M", boot);
        // Index 1 selects "Menu", the second scene registered. Loading it destroys boot and root,
        // while the DontDestroyOnLoad child survives and is detached to the top level.
        boot.AddComponent<AutoSceneLoader>().SceneIndex = 1;
        boot.SetActive(true);
        UnityHost.Step();
        Assert.True(!boot);
        Assert.True(!root);
        Assert.True(persistent);
        Assert.True(persistent.transform.parent == null);
        // "enable" and "date" fire on enable before the Start-time "start" and "chance".
        // Everything after them follows the order of the explicit calls.
        Assert.Equal("enable date start chance flip flop equal enter exit later disable menu", log);
    }

    [Fact] // unmet conditions silent; once per lifetime across runs; real-time wait through pause; cancel
    public void Rules28_TimingAndOnce()
    {
        var root = Obj("Scene");
        var (ifEqual, colliderTrigger) = Watch(root);
        AddOnceTrigger(root, "once");
        var realTimeTrigger = AddTrigger<TriggerOverTime>(root, TriggerMethod.OnStart);
        realTimeTrigger.Seconds = 2;
        Record(realTimeTrigger.OnTriggered, "real");
        root.SetActive(true);
        // The paused time scale still yields a "real" entry after 2.1 s, so TriggerOverTime counts
        // real time.
        Time.timeScale = 0;
        UnityHost.Run(2.1f);
        var wall = Obj<Collider>("w");
        // No pref is set in this test, so the equal condition fails and logs nothing.
        ifEqual.Trigger();
        // The wall first has the wrong tag, then the right tag on a disabled component, so neither
        // entry logs "enter".
        colliderTrigger.SendMessage("OnTriggerEnter", wall);
        wall.tag = "Player";
        colliderTrigger.enabled = false;
        colliderTrigger.SendMessage("OnTriggerEnter", wall);
        Time.timeScale = 1;
        // Cancelling right after Trigger means nothing fires during the following run.
        realTimeTrigger.Trigger();
        realTimeTrigger.Cancel();
        UnityHost.Run(2.1f);
        // Reactivating does not log "once" again, because the key is already stored.
        root.SetActive(false);
        root.SetActive(true);
        realTimeTrigger.Cancel();
        realTimeTrigger.Trigger();
        UnityHost.Run(2.1f);
        // The prefs path is kept across Reset to simulate a new run, and "again" must stay silent.
        var prefs = UnityHost.PrefsPath;
        Application.Quit();
        UnityHost.Reset(prefs);
        var again = Obj("Scene");
        AddOnceTrigger(again, "again");
        again.SetActive(true);
        Assert.Equal("once real real ", log);
    }

    [Fact] // ground snap, road re-parenting, cars to spawn points and back, agent run, remover
    public void EditorToolsPlaceObjects()
    {
        var car = Obj<CarColor>("ferrari");
        car.carColors = new[] { Color.red };
        car.gameObject.AddComponent<MeshRenderer>();
        UnityHost.RegisterPrefab("ParkingCars/ferrari", car.gameObject);
        var level = Obj("Level");
        level.AddComponent<LevelLoader>();
        // The lamp casts downward and is expected to end exactly at its Ofset.
        var lamp = Obj<MoveToGround>("lamp", level);
        lamp.Direction = Vector3.down;
        lamp.Ofset = Vector3.up;
        lamp.transform.position = new Vector3(3, 7, 3);
        var switchedOff = Obj<MoveToGround>("off", level);
        // The inactive snapper is expected to survive the remover at the end of the test.
        switchedOff.gameObject.SetActive(false);
        var roadFinder = Obj<roadfinder>("roads", level);
        var road = Obj("road", level);
        // The bit-8 mask matches the road's layer 8, so only the road is re-parented, while the
        // lamp stays under level.
        roadFinder.Layer.value = 1 << 8;
        road.layer = 8;
        var parking = Obj<ParkingCarSpawnPointCreator>("park", level);
        // The placed car is replaced by a spawn point at its position, then rebuilt from the
        // prefab registered as "ParkingCars/ferrari".
        var oldCar = UnityEngine.Object.Instantiate(car.gameObject, parking.transform);
        var carPosition = new Vector3(5, 0, 1);
        oldCar.transform.position = carPosition;
        var agent = Obj<DirectedAgent>("agent", level);
        var navMeshAgent = agent.gameObject.AddComponent<NavMeshAgent>();
        agent.StartPoint = Obj("a", level);
        agent.Destination = Obj("b", level).transform;
        agent.DropObject = Obj("marker");
        agent.StartPoint.transform.position = new Vector3(1, 1, 1);
        agent.Destination.position = Vector3.forward;
        level.SetActive(true);
        UnityHost.Step();
        lamp.SendMessage("SetPositionToGround");
        roadFinder.SendMessage("MoveObjectUnderMe");
        Assert.True(lamp.transform.position == lamp.Ofset);
        Assert.True(road.transform.parent == roadFinder.transform);
        Assert.True(lamp.transform.parent == level.transform);
        parking.SendMessage("CarsToSpawnPoints");
        bool IsParkedAtCarPosition(Component component, string name) => component.name == name && component.transform.position == carPosition && component.transform.parent == parking.transform;
        var spawnPoint = Assert.Single(parking.SpawnPoints);
        Assert.True(!oldCar);
        Assert.True(IsParkedAtCarPosition(spawnPoint, "SpawnPoint"));
        // Exactly one SpawnPoint may exist anywhere after conversion.
        Assert.True(Assert.Single(Resources.FindObjectsOfTypeAll<SpawnPoint>()) == spawnPoint);
        parking.SendMessage("SpawnPointsToCars");
        Assert.True(!spawnPoint);
        Assert.True(IsParkedAtCarPosition(Assert.Single(parking.Cars).transform, "ferrari"));
        agent.SendMessage("MoveToLocation");
        // After 1.1 s the agent is expected to stay at its start point, with its destination set
        // and not stopped. A single drop marker is placed under "Guides".
        navMeshAgent.velocity = new Vector3(1, 1, 1);
        UnityHost.Run(1.1f);
        Assert.True(agent.transform.position == new Vector3(1, 1, 1));
        Assert.True(navMeshAgent.destination == Vector3.forward);
        Assert.False(navMeshAgent.isStopped);
        Assert.Single(GameObject.Find("Guides").transform.Cast<Transform>());
        // The remover deletes the active lamp and leaves the inactive one.
        level.AddComponent<MoveToGroundRemover>().SendMessage("MoveToGroundRemoverMethod");
        Assert.True(!lamp);
        Assert.True(switchedOff);
    }
}
