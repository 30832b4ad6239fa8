// Stands in for Firebase Analytics (Firebase.Analytics): each event logged while collection is
// enabled is kept in Events and printed; while disabled it is dropped.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name, Value;
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public override string ToString() => Name + "=" + Value;
    }

    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";
        public const string EventJoinGroup = "join_group";
        public const string EventLogin = "login";
        public const string ParameterGroupId = "group_id";
        public const string ParameterLevelName = "level_name";

        public static bool CollectionEnabled { get; private set; } = true;
        /// <summary> Events collected, in order: name and parameters. </summary>
        public static readonly List<(string Name, Parameter[] Parameters)> Events = new List<(string, Parameter[])>();

        /// <summary> A fresh install for the next run (the host resets between tests). </summary>
        public static void Reset()
        {
            CollectionEnabled = true;
            Events.Clear();
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            CollectionEnabled = enabled;
            Debug.Log("[FIREBASE] Analytics collection " + (enabled ? "enabled" : "disabled"));
        }

        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);

        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            LogEvent(name, new Parameter(parameterName, parameterValue));

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (!CollectionEnabled)
            {
                Debug.Log("[FIREBASE] Event dropped (collection disabled): " + name);
                return;
            }
            Events.Add((name, parameters));
            Debug.Log("[FIREBASE] Event " + name + " " + string.Join(", ", parameters.Select(p => p.ToString())));
        }
    }
}
