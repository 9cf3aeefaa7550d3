// Stand-in for the engine's video ads service (UnityEngine.Advertisements): a plain service
// whose video plays for VideoSeconds of real time, with no frame run meanwhile, and closes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        /// <summary>Whether a video is there to show, and how the next one ends (the start's `video` command chooses).</summary>
        public static bool VideoAvailable = true;
        public static ShowResult NextResult = ShowResult.Finished;
        public static float VideoSeconds = 5;

        public static bool isSupported { get { return true; } }
        public static bool allowPrecache { get; set; }
        public static void Initialize(string appId, bool testMode) { initialized = true; }
        public static bool isReady(string placement) { return initialized && VideoAvailable; }

        public static void Show(string placement, ShowOptions options)
        {
            Time.PassRealTime(VideoSeconds);
            Engine.Output.WriteLine("Ads: video " + NextResult);
            if (options != null && options.resultCallback != null) options.resultCallback(NextResult);
        }
    }
}
