// Stand-in for the Facebook SDK for Unity: the app-event tracking calls the game makes.
// There is no Facebook service here, so an event is only written to the log.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public sealed class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB.LogAppEvent " + logEvent);
        }
    }

    public static class Utilities
    {
        public static string ToStringNullOk(this object obj)
        {
            return obj == null ? "null" : obj.ToString();
        }
    }

    public class AccessToken
    {
    }
}
