// Stand-in for the Facebook SDK (Facebook.Unity), not the SDK itself: a sign-in and analytics service that
// is not rebuilt. Init succeeds at once, nobody is ever signed in, and app events are written to the console.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("[FB] SDK initialised");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Debug.Log("[FB] app activated"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string details = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}";
            Debug.Log("[FB] event " + logEvent + " = " + valueToSum + details);
        }

        internal static void Reset() { IsInitialized = false; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get { return null; } }
        public IEnumerable<string> Permissions { get { return new string[0]; } }
    }

    public interface ILoginResult { }
}
