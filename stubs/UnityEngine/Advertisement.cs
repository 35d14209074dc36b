// Stands in for the Unity Ads service: it plays nothing. A video is ready one second of game time
// after Initialize and after each video shown; a shown video's result comes back in a later frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static float readyAt;

        public static string gameId { get; private set; }

        internal static void Reset() => gameId = null;

        public static void Initialize(string id)
        {
            gameId = id;
            readyAt = Time.time + 1f;
        }

        public static bool IsReady() => gameId != null && Time.time >= readyAt;

        public static void Show(ShowOptions options)
        {
            readyAt = Time.time + 1f;
            Engine.Later(0f, () => options.resultCallback(ShowResult.Finished));
        }
    }
}
