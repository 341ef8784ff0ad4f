// Stand-in for Unity Ads (UnityEngine.Advertisements, UnityEngine.Monetization): no ad network.
// Placements are ready once Initialize has been called, a banner is only marked as shown, and a
// shown video reports at once how the viewer left it: Finished unless WatchTo says otherwise. What
// an ad would show is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static class Banner
        {
            /// <summary>The placement whose banner is on screen, or null.</summary>
            public static string Showing;

            public static void Show(string placementId)
            {
                Showing = placementId;
                Console.WriteLine("[ads] banner " + placementId + " shown");
            }

            public static void Hide()
            {
                Showing = null;
                Console.WriteLine("[ads] banner hidden");
            }
        }
    }
}

namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public delegate void ShowAdFinishCallback(ShowResult result);

    public static class Monetization
    {
        private static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return initialized ? new ShowAdPlacementContent(placementId) : null;
        }
    }

    public class PlacementContent
    {
        public PlacementContent(string placementId)
        {
            this.placementId = placementId;
        }

        public string placementId { get; private set; }
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        /// <summary>The placements shown, in order.</summary>
        public static List<string> Shown = new List<string>();

        private static ShowResult viewer = ShowResult.Finished;

        public ShowAdPlacementContent(string placementId) : base(placementId)
        {
        }

        /// <summary>How the viewer leaves the videos shown from now on (the player's typed line).</summary>
        public static void WatchTo(ShowResult result)
        {
            viewer = result;
        }

        public void Show(ShowAdFinishCallback finishCallback = null)
        {
            Shown.Add(placementId);
            Console.WriteLine("[ads] " + placementId + (viewer == ShowResult.Finished ? " shown to the end" : " shown, " + viewer));
            if (finishCallback != null)
            {
                finishCallback(viewer);
            }
        }
    }
}
