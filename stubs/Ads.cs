// Stand-in for the video ad service (UnityEngine.Advertisements): an ad is always ready, and a shown ad
// is watched to the end at once.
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
        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions options = null)
        {
            Console.WriteLine("ads: " + placementId + " shown and watched to the end");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
