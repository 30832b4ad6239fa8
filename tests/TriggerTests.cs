using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Ralleria.Components;
using Assets.Ralleria.Components.Common;
using Ralleria;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using Xunit;

/// <summary>Jobs 28 (triggers and conditions) and 30 (editor tools).</summary>
public class TriggerTests : TestBase
{
    readonly List<string> log = new List<string>();
    void On(UnityEvent e, string name) => UnityHost.Wire(e, () => log.Add(name));
    string Log => string.Join(" ", log);

    static T Trig<T>(GameObject root, TriggerMethod m) where T : TriggerBehaviour
    {
        var t = Obj<T>(typeof(T).Name, root);
        t.Method = m;
        return t;
    }

    [Fact] // lifecycle, chance, date window, flip-flop, prefs, collider, level/car conditions, Core.Invoke
    public void Job28_TriggersFireAndConditionsShowChildren()
    {
        PlayerPrefs.SetString("LoadingLevel", "st2");
        var root = Obj("Scene");
        root.AddComponent<Core>();
        On(Obj<TriggerOnEnable>("", root).OnTriggered, "enable");
        On(Obj<TriggerOnStart>("", root).OnTriggered, "start");
        On(Obj<TriggerOnDisable>("", root).OnTriggered, "disable");
        On(Trig<TriggerByPossibility>(root, TriggerMethod.OnStart).OnTriggered, "chance");
        var d = Trig<TriggerByDateTime>(root, TriggerMethod.OnEnable);
        (d.BeforeYear, d.AfterYear) = (DateTime.Now.Year - 1, DateTime.Now.Year + 1);
        On(d.OnTriggered, "date");
        var f = Trig<TriggerFlipFlop>(root, TriggerMethod.OnStart);
        On(f.OnFlip, "flip");
        On(f.OnFlop, "flop");
        var eq = Obj<TriggerIfEqual>("", root);
        (eq.Key, eq.Value) = ("LoadingLevel", "st2");
        On(eq.OnTriggered, "equal");
        var c = Obj<ColliderTrigger>("", root);
        c.tag = "Player";
        On(c.enter, "enter");
        On(c.exit, "exit");
        var has = Obj<IfHasLevel>("", root);
        has.level = "st1";
        var isL = Obj<IfLevelIs>("", root);
        isL.level = "st2";
        var car = Obj<IfCarIs>("", root);
        (car.marketing, car.car) = (root.AddComponent<Marketing>(), "fiat");
        var shown = new[] { Obj("x", has.gameObject), Obj("x", isL.gameObject), Obj("x", car.gameObject) };
        root.SetActive(true);
        UnityHost.Step();
        Assert.True(shown[0].activeSelf && shown[1].activeSelf && !shown[2].activeSelf);
        car.marketing.selectedBusIndex = Array.IndexOf(GameConfigs.Busses, "fiat");
        UnityHost.Step();
        Assert.True(shown[2].activeSelf);
        f.Trigger();
        eq.Trigger();
        var player = Obj<Collider>("bus");
        player.tag = "Player";
        player.gameObject.SetActive(true);
        c.SendMessage("OnTriggerEnter", player);
        c.SendMessage("OnTriggerExit", player);
        Core.Invoke(() => log.Add("later"), 1);
        UnityHost.Run(0.9f);
        Assert.DoesNotContain("later", log);
        UnityHost.Run(0.2f);
        root.SetActive(false);
        UnityHost.RegisterScene("Boot", () => { });
        UnityHost.RegisterScene("Menu", () => log.Add("menu"));
        var boot = Obj("Boot");
        var keep = Obj<DontDestroyOnLoad>("Managers", boot);
        boot.AddComponent<AutoSceneLoader>().SceneIndex = 1;
        boot.SetActive(true);
        UnityHost.Step();
        Assert.True(!boot && !root && keep && keep.transform.parent == null);
        Assert.Equal("enable date start chance flip flop equal enter exit later disable menu", Log);
    }

    [Fact] // unmet conditions stay silent; once per lifetime across runs; real-time waits run through a pause; cancel
    public void Rules28_ConditionsTimingAndOnce()
    {
        var root = Obj("Scene");
        var p = Trig<TriggerByPossibility>(root, TriggerMethod.OnEnable);
        p.TriggerPossibility = 0;
        On(p.OnTriggered, "chance");
        On(Trig<TriggerByDateTime>(root, TriggerMethod.OnEnable).OnTriggered, "date");
        var eq = Obj<TriggerIfEqual>("", root);
        (eq.Key, eq.Value) = ("LoadingLevel", "st2");
        On(eq.OnTriggered, "equal");
        var c = Obj<ColliderTrigger>("", root);
        c.tag = "Player";
        On(c.enter, "enter");
        var has = Obj<IfHasLevel>("", root);
        (has.level, has.hasNot) = ("st1", true);
        var hidden = Obj("x", has.gameObject);
        var once = Trig<TriggerOnceLifetime>(root, TriggerMethod.OnEnable);
        once.Key = "tutorial";
        On(once.OnTriggered, "once");
        var real = Trig<TriggerOverTime>(root, TriggerMethod.OnStart);
        real.Seconds = 2;
        On(real.OnTriggered, "real");
        var scaled = Trig<TriggerOverTime>(root, TriggerMethod.OnStart);
        (scaled.Seconds, scaled.RealTime) = (2, false);
        On(scaled.OnTriggered, "scaled");
        root.SetActive(true);
        Time.timeScale = 0;
        UnityHost.Run(2.1f);
        eq.Trigger();
        var wall = Obj<Collider>("wall");
        wall.gameObject.SetActive(true);
        c.SendMessage("OnTriggerEnter", wall);
        wall.tag = "Player";
        c.enabled = false;
        c.SendMessage("OnTriggerEnter", wall);
        Time.timeScale = 1;
        UnityHost.Run(2.1f);
        real.Trigger();
        real.Cancel();
        UnityHost.Run(2.1f);
        root.SetActive(false);
        root.SetActive(true);
        real.Trigger();
        UnityHost.Run(2.1f);
        Assert.False(hidden.activeSelf);
        Assert.Equal("once real scaled real", Log);
        var prefs = UnityHost.PrefsPath;
        Application.Quit();
        UnityHost.Reset(prefs);
        var again = Obj("Scene");
        var o2 = Trig<TriggerOnceLifetime>(again, TriggerMethod.OnEnable);
        o2.Key = "tutorial";
        On(o2.OnTriggered, "again");
        again.SetActive(true);
        Assert.DoesNotContain("again", log);
    }

    [Fact] // ground snap, road re-parenting, cars to spawn points and back, agent run, remover
    public void Job30_EditorToolsMoveReplaceAndReparent()
    {
        var car = Obj("ferrari");
        car.AddComponent<MeshRenderer>();
        car.AddComponent<CarColor>().carColors = new[] { Color.red };
        UnityHost.RegisterPrefab("ParkingCars/ferrari", car);
        var marker = Obj("marker");
        UnityHost.RegisterPrefab("marker", marker);
        var lvl = Obj("Level");
        lvl.AddComponent<LevelLoader>();
        var lamp = Obj<MoveToGround>("lamp", lvl);
        (lamp.Direction, lamp.Ofset, lamp.transform.position) = (Vector3.down, new Vector3(0, 0.5f, 0), new Vector3(3, 7, 3));
        var finder = Obj<roadfinder>("roads", lvl);
        finder.Layer.value = 1 << 8;
        var road = Obj("road", lvl);
        road.layer = 8;
        var park = Obj<ParkingCarSpawnPointCreator>("park", lvl);
        var old = UnityEngine.Object.Instantiate(car, park.transform);
        old.transform.position = new Vector3(5, 0, 1);
        var agent = Obj<DirectedAgent>("agent", lvl);
        var nav = agent.gameObject.AddComponent<NavMeshAgent>();
        (agent.StartPoint, agent.Destination, agent.DropObject) = (Obj("a", lvl), Obj("b", lvl).transform, marker);
        (agent.StartPoint.transform.position, agent.Destination.position) = (new Vector3(1, 0, 0), new Vector3(9, 0, 0));
        lvl.SetActive(true);
        UnityHost.Step();
        lamp.SendMessage("SetPositionToGround");
        Assert.Equal(new Vector3(0, 0.5f, 0), lamp.transform.position);
        finder.SendMessage("MoveObjectUnderMe");
        Assert.Same(finder.transform, road.transform.parent);
        park.SendMessage("CarsToSpawnPoints");
        var spot = park.SpawnPoints.Single();
        Assert.True(!old && spot.name == "SpawnPoint" && spot.transform.position == new Vector3(5, 0, 1) && spot.transform.parent == park.transform);
        Assert.Same(spot, Resources.FindObjectsOfTypeAll<SpawnPoint>().Single());
        park.SendMessage("SpawnPointsToCars");
        var parked = park.Cars.Single();
        Assert.True(!spot && parked.name == "ferrari" && parked.transform.position == new Vector3(5, 0, 1) && parked.transform.parent == park.transform);
        agent.SendMessage("MoveToLocation");
        nav.velocity = new Vector3(2, 0, 0);
        UnityHost.Run(1.1f);
        Assert.True(agent.transform.position == new Vector3(1, 0, 0) && nav.destination == new Vector3(9, 0, 0) && !nav.isStopped);
        Assert.Equal(1, GameObject.Find("Guides").transform.childCount);
        lvl.AddComponent<MoveToGroundRemover>().SendMessage("MoveToGroundRemoverMethod");
        Assert.Null(lamp.GetComponent<MoveToGround>());
    }
}
