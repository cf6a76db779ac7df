// Stand-in for Unity Ads (UnityEngine.Advertisements), written for this project: the rewarded
// video is ready once initialized; showing it prints a line and reports it finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
            Console.WriteLine("[Unity Ads] initialized");
        }

        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[Unity Ads] " + placementId + " shown");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Reset() => initialized = false;
    }
}
