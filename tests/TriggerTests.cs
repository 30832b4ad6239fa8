using System;
using Assets.Ralleria.Components;
using Assets.Ralleria.Components.Common;
using Ralleria;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using Xunit;

public class TriggerTests : TestBase
{
    string log = "";
    void On(UnityEvent e, string n) => UnityHost.Wire(e, () => log += n + " ");

    static T Trig<T>(GameObject r, TriggerMethod m) where T : TriggerBehaviour { var t = Obj<T>("", r); t.Method = m; return t; }

    void Once(GameObject r, string n) { var o = Trig<TriggerOnceLifetime>(r, TriggerMethod.OnEnable); o.Key = "tutorial"; On(o.OnTriggered, n); }

    (TriggerIfEqual, ColliderTrigger) Watch(GameObject r)
    {
        var eq = Obj<TriggerIfEqual>("", r); var c = Obj<ColliderTrigger>("", r);
        (eq.Key, eq.Value, c.tag) = ("LoadingLevel", "st2", "Player");
        On(eq.OnTriggered, "equal"); On(c.enter, "enter");
        return (eq, c);
    }

    [Fact] // triggers fire, conditions show children, Core.Invoke waits, scene loader keeps managers
    public void Job28_Triggers()
    {
        PlayerPrefs.SetString("LoadingLevel", "st2");
        var r = Obj("Scene"); r.AddComponent<Core>();
        On(Obj<TriggerOnEnable>("", r).OnTriggered, "enable");
        On(Obj<TriggerOnStart>("", r).OnTriggered, "start");
        On(Obj<TriggerOnDisable>("", r).OnTriggered, "disable");
        On(Trig<TriggerByPossibility>(r, TriggerMethod.OnStart).OnTriggered, "chance");
        var d = Trig<TriggerByDateTime>(r, TriggerMethod.OnEnable);
        (d.BeforeYear, d.AfterYear) = (DateTime.Now.Year - 1, DateTime.Now.Year + 1); On(d.OnTriggered, "date");
        var f = Trig<TriggerFlipFlop>(r, TriggerMethod.OnStart);
        var (eq, c) = Watch(r);
        On(f.OnFlip, "flip"); On(f.OnFlop, "flop"); On(c.exit, "exit");
        var has = Obj<IfHasLevel>("", r); var isL = Obj<IfLevelIs>("", r); var car = Obj<IfCarIs>("", r);
        (has.level, isL.level, car.marketing, car.car) = ("st1", "st2", r.AddComponent<Marketing>(), GameConfigs.Busses[4]);
        var shown = new[] { Obj("x", has.gameObject), Obj("x", isL.gameObject), Obj("x", car.gameObject) };
        r.SetActive(true); UnityHost.Step();
        Assert.True(shown[0].activeSelf && shown[1].activeSelf && !shown[2].activeSelf);
        car.marketing.selectedBusIndex = 4; f.Trigger(); eq.Trigger();
        var bus = Obj<Collider>("b"); bus.tag = "Player";
        c.SendMessage("OnTriggerEnter", bus); c.SendMessage("OnTriggerExit", bus);
        Core.Invoke(() => log += "later ", 1);
        UnityHost.Run(0.9f); Assert.True(shown[2].activeSelf && !log.Contains("later"));
        UnityHost.Run(0.2f); r.SetActive(false);
        UnityHost.RegisterScene("Boot", () => { }); UnityHost.RegisterScene("Menu", () => log += "menu");
        var boot = Obj("Boot"); var keep = Obj<DontDestroyOnLoad>("M", boot);
        boot.AddComponent<AutoSceneLoader>().SceneIndex = 1;
        boot.SetActive(true); UnityHost.Step();
        Assert.True(!boot && !r && keep && keep.transform.parent == null);
        Assert.Equal("enable date start chance flip flop equal enter exit later disable menu", log);
    }

    [Fact] // unmet conditions silent; once per lifetime across runs; real-time wait through pause; cancel
    public void Rules28_TimingAndOnce()
    {
        var r = Obj("Scene"); var (eq, c) = Watch(r); Once(r, "once");
        var real = Trig<TriggerOverTime>(r, TriggerMethod.OnStart);
        real.Seconds = 2; On(real.OnTriggered, "real");
        r.SetActive(true); Time.timeScale = 0; UnityHost.Run(2.1f);
        var wall = Obj<Collider>("w");
        eq.Trigger(); c.SendMessage("OnTriggerEnter", wall);
        wall.tag = "Player"; c.enabled = false; c.SendMessage("OnTriggerEnter", wall);
        Time.timeScale = 1;
        real.Trigger(); real.Cancel(); UnityHost.Run(2.1f);
        r.SetActive(false); r.SetActive(true);
        real.Trigger(); UnityHost.Run(2.1f);
        var prefs = UnityHost.PrefsPath; Application.Quit(); UnityHost.Reset(prefs);
        var again = Obj("Scene"); Once(again, "again"); again.SetActive(true);
        Assert.Equal("once real real ", log);
    }

    [Fact] // ground snap, road re-parenting, cars to spawn points and back, agent run, remover
    public void Job30_EditorTools()
    {
        var car = Obj<CarColor>("ferrari");
        car.carColors = new[] { Color.red }; car.gameObject.AddComponent<MeshRenderer>();
        UnityHost.RegisterPrefab("ParkingCars/ferrari", car.gameObject);
        var lvl = Obj("Level"); lvl.AddComponent<LevelLoader>();
        var lamp = Obj<MoveToGround>("lamp", lvl);
        (lamp.Direction, lamp.Ofset, lamp.transform.position) = (Vector3.down, Vector3.up, new Vector3(3, 7, 3));
        var off = Obj<MoveToGround>("off", lvl); off.gameObject.SetActive(false);
        var finder = Obj<roadfinder>("roads", lvl); var road = Obj("road", lvl);
        (finder.Layer.value, road.layer) = (1 << 8, 8);
        var park = Obj<ParkingCarSpawnPointCreator>("park", lvl); var old = UnityEngine.Object.Instantiate(car.gameObject, park.transform);
        var at = old.transform.position = new Vector3(5, 0, 1);
        var agent = Obj<DirectedAgent>("agent", lvl); var nav = agent.gameObject.AddComponent<NavMeshAgent>();
        (agent.StartPoint, agent.Destination, agent.DropObject) = (Obj("a", lvl), Obj("b", lvl).transform, Obj("marker"));
        (agent.StartPoint.transform.position, agent.Destination.position) = (Vector3.one, Vector3.forward);
        lvl.SetActive(true); UnityHost.Step();
        lamp.SendMessage("SetPositionToGround"); finder.SendMessage("MoveObjectUnderMe");
        Assert.True(lamp.transform.position == lamp.Ofset && road.transform.parent == finder.transform && lamp.transform.parent == lvl.transform);
        park.SendMessage("CarsToSpawnPoints");
        bool In(Component c, string n) => c.name == n && c.transform.position == at && c.transform.parent == park.transform;
        var spot = Assert.Single(park.SpawnPoints);
        Assert.True(!old && In(spot, "SpawnPoint") && Assert.Single(Resources.FindObjectsOfTypeAll<SpawnPoint>()) == spot);
        park.SendMessage("SpawnPointsToCars");
        Assert.True(!spot && In(Assert.Single(park.Cars).transform, "ferrari"));
        agent.SendMessage("MoveToLocation"); nav.velocity = Vector3.one; UnityHost.Run(1.1f);
        Assert.True(agent.transform.position == Vector3.one && nav.destination == Vector3.forward && !nav.isStopped && GameObject.Find("Guides").transform.childCount == 1);
        lvl.AddComponent<MoveToGroundRemover>().SendMessage("MoveToGroundRemoverMethod");
        Assert.True(!lamp && off);
    }
}
