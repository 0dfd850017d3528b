// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ads are served; showing one
// writes a line, and a rewarded show reports on a later frame how the ad ended, as the host set it.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static string gameId;
        public static ShowResult NextResult;

        public static bool isInitialized { get; private set; }
        public static bool testMode { get; private set; }

        static Advertisement()
        {
            ResetState();
        }

        internal static void ResetState()
        {
            gameId = "1000000";
            NextResult = ShowResult.Finished;
            isInitialized = false;
            testMode = false;
        }

        public static void Initialize(string id, bool test)
        {
            isInitialized = true;
            testMode = test;
            Console.WriteLine("[unityads] initialized " + id + (test ? " (test mode)" : string.Empty));
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show()
        {
            Console.WriteLine("[unityads] show video");
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[unityads] show " + placementId);
            var result = NextResult;
            if (options != null && options.resultCallback != null)
                Engine.CallLater(() => options.resultCallback(result));
        }
    }
}
