// Stand-in for Firebase Analytics: records nothing remotely; each call logs what it would record.
using System;
using UnityEngine;

namespace Firebase
{
    /// <summary>
    /// Only two values here; Firebase's own DependencyStatus also has values for missing, disabled
    /// or outdated services.
    /// </summary>
    public enum DependencyStatus { Available, UnavailableOther }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static void SetAnalyticsCollectionEnabled(bool enabled) => Debug.Log("Firebase: collection " + (enabled ? "on" : "off"));
        public static void SetUserProperty(string name, string value) => Debug.Log("Firebase: property " + name + " = " + value);
        public static void SetUserId(string id) => Debug.Log("Firebase: user " + id);
        public static void SetMinimumSessionDuration(TimeSpan time) => Debug.Log("Firebase: minimum session " + time);
        public static void SetSessionTimeoutDuration(TimeSpan time) => Debug.Log("Firebase: session timeout " + time);
        public static void LogEvent(string name) => Debug.Log("Firebase: event " + name);
        public static void LogEvent(string name, string parameter, long value) => Debug.Log("Firebase: event " + name + " " + parameter + "=" + value);
    }
}
