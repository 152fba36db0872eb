// Stand-in for UnityEngine.Advertisements (Unity Ads): a video ad is always ready and Show finishes at once
// (nothing is shown; each Show is logged).
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public enum DebugLevel { None }

        public static DebugLevel debugLevel { get; set; }

        public static void Initialize(string appId, bool testMode)
        {
        }

        public static bool IsReady()
        {
            return true;
        }

        public static void Show()
        {
            Debug.Log("Advertisement.Show: finished");
        }
    }
}
