// Stand-in for UnityEngine.Advertisements (Unity Ads: Advertisement, ShowOptions, ShowResult): ready from the start (as Unity's built-in Ads extension initializes itself); an ad shows and finishes on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool showing;

        public static bool IsReady(string placementId)
        {
            return !showing;
        }

        /// <summary>Shows until the next frame, then calls resultCallback(Finished) (Failed when one is already showing).</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Action<ShowResult> done = showOptions == null ? null : showOptions.resultCallback;
            if (showing)
            {
                Debug.LogWarning("[ads] not ready: " + placementId);
                Engine.NextFrame(() => { if (done != null) done(ShowResult.Failed); });
                return;
            }
            showing = true;
            Debug.Log("[ads] showing " + placementId);
            Engine.NextFrame(() => {
                showing = false;
                Debug.Log("[ads] finished " + placementId);
                if (done != null) done(ShowResult.Finished);
            });
        }

        /// <summary>Stand-in only: nothing showing.</summary>
        public static void ResetStandIn()
        {
            showing = false;
        }
    }
}
