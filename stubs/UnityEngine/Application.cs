// Stand-in for the engine (UnityEngine): Application (paths, version, platform, quit request to the host,
// the log callback).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, WindowsEditor = 7, Android = 11
    }

    public static class Application
    {
        internal static bool s_quitRequested;

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = "PlayerData";
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string version { get { return "1.0.0"; } }
        // The phone the game was made for (its back key is Escape); the device's own SDK calls fail as they would without it.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static bool isShowingSplashScreen { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Told each Debug log made on the engine's loop thread; EngineHost.Reset drops its listeners.
        public static event LogCallback logMessageReceived;

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            var listeners = logMessageReceived;
            if (listeners != null) listeners(condition, stackTrace, type);
        }

        internal static void ResetLog() { logMessageReceived = null; }

        public static void Quit() { s_quitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }
}
