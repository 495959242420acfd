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
        static string gameId;
        static int generation = -1;

        /// <summary>The SDK state lasts one engine lifetime: a reset forgets the initialization.</summary>
        static void Fresh()
        {
            if (generation == World.generation) return;
            generation = World.generation;
            gameId = null;
        }

        /// <summary>Initializes with a game id; ads load at once, so every placement is then ready. An empty id initializes nothing.</summary>
        public static void Initialize(string gameId)
        {
            Fresh();
            if (!string.IsNullOrEmpty(gameId)) Advertisement.gameId = gameId;
        }

        /// <summary>Ready once initialized.</summary>
        public static bool IsReady(string placementId)
        {
            Fresh();
            return gameId != null;
        }

        /// <summary>When ready: plays the placement to the end and calls back Finished; else calls back Failed.</summary>
        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Action<ShowResult> callback = showOptions == null ? null : showOptions.resultCallback;
            if (!IsReady(placementId))
            {
                callback?.Invoke(ShowResult.Failed);
                return;
            }
            Console.WriteLine("ad: Unity " + placementId + " shown");
            callback?.Invoke(ShowResult.Finished);
        }
    }
}
