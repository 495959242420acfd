// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized, Show finishes at once; no network.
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

        /// <summary>Ads load at once, so every placement is ready once initialized.</summary>
        public static void Initialize(string gameId) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        /// <summary>When ready: plays the placement to the end and calls back Finished; else calls back Failed.</summary>
        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Action<ShowResult> callback = showOptions == null ? null : showOptions.resultCallback;
            if (!initialized)
            {
                callback?.Invoke(ShowResult.Failed);
                return;
            }
            Console.WriteLine("ad: Unity " + placementId + " shown");
            callback?.Invoke(ShowResult.Finished);
        }
    }
}
