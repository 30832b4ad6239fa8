// Stand-in for the Unity engine's smaller modules that src/ calls: UnityEngine.Video, UnityEngine.AI,
// UnityEngine.EventSystems and UnityEngine.Profiling as plain state holders, and the Unity Analytics
// service (UnityEngine.Analytics), whose events are kept and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public class VideoClip : Object { public double length; }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        /// <summary>
        /// isPlaying stays true once Play has run, unlike Unity, where it turns false when the clip
        /// ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public bool isStopped;
        public Vector3 velocity;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        /// <summary>
        /// Both figures come from .NET here, the managed heap and the process working set, not from
        /// Unity's own allocator.
        /// </summary>
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
        public static long GetTotalReservedMemoryLong() => Environment.WorkingSet;
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, AnalyticsDisabled }

    public static class Analytics
    {
        /// <summary>Every event sent, in order.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();
        public static bool enabled { get; set; } = true;
        public static bool deviceStatsEnabled { get; set; } = true;

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (!enabled) return AnalyticsResult.AnalyticsDisabled;
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Console.WriteLine("[Unity Analytics] " + customEventName + " " + Newtonsoft.Json.JsonConvert.SerializeObject(eventData));
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult FlushEvents() => AnalyticsResult.Ok;
    }
}
