// Stands in for Firebase Analytics (events and user properties are kept in memory and logged) and names Remote Config's namespace, which the game uses nothing from.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// Unlike Firebase's Parameter, which also takes a double value, this stub accepts only string
    /// and long values.
    /// </summary>
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public override string ToString() => Name + "=" + System.Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public static class FirebaseAnalytics
    {
        public static readonly List<(string name, Parameter[] parameters)> Events = new List<(string, Parameter[])>();
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Events.Add((name, parameters));
            Debug.Log("Analytics event " + name + "(" + string.Join(", ", parameters.Select(p => p.ToString())) + ")");
        }

        public static void SetUserProperty(string name, string property)
        {
            UserProperties[name] = property;
            Debug.Log("Analytics user property " + name + "=" + property);
        }
    }
}

namespace Firebase.RemoteConfig { internal static class NamespaceMarker { } }
