// Stand-in for the Unity engine's player loop: the one small static class through which the host (the
// example, the tests) plays the engine's part — registers scene builders and prefabs, loads scenes,
// steps frames on the simulated clock, presses keys, sends pause, and resets the world between tests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class UnityHost
    {
        /// <summary>Runs engine-thread work: tasks continued on the main thread land here.</summary>
        sealed class EngineScheduler : TaskScheduler
        {
            internal readonly ConcurrentQueue<Task> queue = new ConcurrentQueue<Task>();
            protected override void QueueTask(Task task) { queue.Enqueue(task); signal.Release(); }
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => Thread.CurrentThread == thread && TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() => queue.ToArray();
            internal void RunQueued() { while (queue.TryDequeue(out var t)) TryExecuteTask(t); }
        }

        static readonly EngineScheduler engine = new EngineScheduler();
        internal static TaskScheduler MainThread => engine;
        static readonly ConcurrentQueue<Action> dispatched = new ConcurrentQueue<Action>();
        static readonly SemaphoreSlim signal = new SemaphoreSlim(0);
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static Thread thread;

        public static string PrefsPath { get; set; } = NewPrefsPath();
        public static string ResourcesPath { get; set; } = FindResources();
        public static bool QuitRequested { get; internal set; }

        static string NewPrefsPath() => Path.Combine(Path.GetTempPath(), "unityhost-" + Guid.NewGuid().ToString("N") + ".prefs.json");

        static string FindResources()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources"))) return Path.Combine(dir.FullName, "src", "Resources");
            return Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
        }

        /// <summary>A fresh world: no objects, scenes, prefabs or listeners; the clock at zero; PlayerPrefs
        /// emptied and read again from prefsPath (a new temporary file when null).</summary>
        public static void Reset(string prefsPath = null)
        {
            World.Clear();
            Scheduler.Clear();
            scenes.Clear();
            loads.Clear();
            Resources.prefabs.Clear();
            Resources.loaded.Clear();
            while (dispatched.TryDequeue(out _)) { }
            while (engine.queue.TryDequeue(out _)) { }
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Input.down.Clear();
            Input.pressed.Clear();
            PrefsPath = prefsPath ?? NewPrefsPath();
            PlayerPrefs.Unload();
            QuitRequested = false;
            Application.ResetState();
            SceneManager.ClearEvents();
            Social.ResetState();
            AudioListener.volume = 1;
            Analytics.Analytics.Events.Clear();
            Analytics.Analytics.enabled = true;
            SystemInfo.graphicsShaderLevel = 50;
            SystemInfo.graphicsMemorySize = 1024;
            SystemInfo.graphicsPixelFillrate = -1;
            QualitySettings.qualityLevel = 2;
            Debug.isDebugBuild = true;
            Screen.width = 1920;
            Screen.height = 1080;
        }

        /// <summary>The build index is the order of registration.</summary>
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static bool HasScene(int index) => index >= 0 && index < scenes.Count;

        /// <summary>Loads a registered scene at once (single mode).</summary>
        public static void LoadScene(string name) => Do(() => Load(SceneIndex(name), false));

        static void Load(int index, bool additive)
        {
            if (!additive)
            {
                foreach (var root in World.objects.Where(g => g.transform.parent == null && !g.keep && !g.asset).ToArray())
                    World.DestroyNow(root);
                World.FlushDestroys();
                Time.timeSinceLevelLoad = 0;
            }
            scenes[index].build();
            SceneManager.Raise(new Scene { name = scenes[index].name, buildIndex = index }, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
        }

        /// <summary>Keeps a prefab (built inactive) as an asset that Resources.Load(path) returns.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            foreach (var g in World.Tree(prefab)) g.asset = true;
            prefab.activeSelf_ = true;
            Resources.prefabs[path] = prefab;
        }

        /// <summary>A listener set in the inspector: RemoveAllListeners leaves it.</summary>
        public static void Wire(UnityEvent unityEvent, UnityAction call) => unityEvent.persistent.Add(call);

        public static void PressKey(KeyCode key) => Input.pressed.Add(key);
        public static void SendPause(bool paused) => Do(() => Messages.Broadcast("OnApplicationPause", paused));

        /// <summary>Thread-safe: the action runs on the engine thread during the next frame.</summary>
        public static void Dispatch(Action action) { dispatched.Enqueue(action); signal.Release(); }

        /// <summary>Runs host code as engine code: this thread becomes the engine thread.</summary>
        public static void Do(Action action)
        {
            thread = Thread.CurrentThread;
            action();
        }

        /// <summary>One frame: dispatched work, Start, Update, Invoke, coroutines, destroys, scene loads.</summary>
        public static void Step(float dt = 1 / 60f) => Do(() =>
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            Input.down.Clear();
            Input.down.UnionWith(Input.pressed);
            Input.pressed.Clear();
            World.inFrame = true;
            try
            {
                while (dispatched.TryDequeue(out var action)) action();
                engine.RunQueued();
                for (int pass = 0; pass < 10; pass++)
                {
                    var starting = World.All<MonoBehaviour>(false).Where(c => !c.started && c.awoken && c.enabled_).ToArray();
                    if (starting.Length == 0) break;
                    foreach (var c in starting.Where(c => !c.started && !c.destroyed && c.isActiveAndEnabled))
                    {
                        c.started = true;
                        Messages.Send(c, "Start");
                    }
                }
                foreach (var c in World.All<MonoBehaviour>(false).ToArray())
                    if (c.started && !c.destroyed && c.isActiveAndEnabled) Messages.Send(c, "Update");
                Scheduler.RunInvokes();
                Scheduler.RunCoroutines();
                World.FlushDestroys();
                foreach (var op in loads.ToArray())
                {
                    op.progress = 0.9f;
                    if (!op.allowSceneActivation) continue;
                    loads.Remove(op);
                    Load(op.scene, op.additive);
                    op.progress = 1;
                    op.isDone = true;
                }
                World.FlushDestroys();
            }
            finally { World.inFrame = false; }
        });

        public static void Run(float seconds, float dt = 1 / 60f)
        {
            for (float end = Time.unscaledTime + seconds - dt / 2; Time.unscaledTime < end && !QuitRequested;) Step(dt);
        }

        /// <summary>Steps frames until done() or maxSeconds of simulated time; while idle it waits a
        /// little real time for work that other threads hand back (HTTP replies).</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds = 10, float dt = 1 / 60f)
        {
            for (float end = Time.unscaledTime + maxSeconds; !done(); Step(dt))
            {
                if (Time.unscaledTime >= end) return false;
                signal.Wait(1);
            }
            return true;
        }
    }
}
