// Stand-in for the engine's ad service (UnityEngine.Advertisements): no ad network is reached. After
// Initialize every placement is ready, and Show writes the placement to standard output and reports
// that the ad was watched to the end.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement {
        static bool initialized;

        public static void Initialize (string gameId, bool testMode) => initialized = true;

        public static bool IsReady () => initialized;

        public static bool IsReady (string placementId) => initialized;

        public static void Show () => Show ("video", null);

        public static void Show (string placementId, ShowOptions options) {
            Console.WriteLine ("ad shown: " + placementId);
            options?.resultCallback?.Invoke (ShowResult.Finished);
        }
    }
}
