// Stand-in for UnityEngine.Advertisements (Unity Ads): the ad network is never ready, so Show reports Failed at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static string gameId;   // kept from Initialize

        public static void Initialize(string gameId) { Advertisement.gameId = gameId; }

        public static void Show(string placementId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
        }
    }
}
