// Stand-in for the Unity Ads service (UnityEngine.Advertisements). No ad service is reached: no ad is ever
// ready and nothing is shown. Only a test's own call (SetReadyForTest) may make an ad ready and choose how it ends.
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool s_Ready;
        private static ShowResult s_Result;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

        public static bool IsReady() { return s_Ready; }

        public static bool IsReady(string placementId) { return s_Ready; }

        public static void Show() { Show(null, null); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!s_Ready)
                return;
            s_Ready = false;
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(s_Result);
        }

        // For tests only: the next ad is ready and, when shown, ends with this result.
        public static void SetReadyForTest(bool ready, ShowResult result)
        {
            s_Ready = ready;
            s_Result = result;
        }
    }
}
