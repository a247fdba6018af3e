// Stand-in for the engine (UnityEngine): Input (nothing pressed unless the host sets it), Screen, SystemInfo and the Android bridge of a desktop run.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    /// <summary>
    /// Key and pointer state as the host sets it (SetKey,
    /// SetTouchCount). A press shows in GetKeyDown/GetMouseButtonDown in the frame after it only.
    /// </summary>
    public static class Input
    {
        sealed class Button
        {
            public bool held;
            public int downFrame = -1;

            public bool Down()
            {
                return downFrame == Time.frameCount;
            }
        }

        static readonly Dictionary<KeyCode, Button> s_keys = new Dictionary<KeyCode, Button>();
        static readonly Dictionary<int, Button> s_mouse = new Dictionary<int, Button>();
        static Vector3 s_mousePosition;
        static int s_touchCount;

        static Button Key(KeyCode k) { Button b; if (!s_keys.TryGetValue(k, out b)) s_keys[k] = b = new Button(); return b; }
        static Button Mouse(int n) { Button b; if (!s_mouse.TryGetValue(n, out b)) s_mouse[n] = b = new Button(); return b; }

        static void Set(Button b, bool down)
        {
            if (b.held == down) return;
            b.held = down;
            if (down) b.downFrame = Time.frameCount + 1;
        }

        // ---- the host's side ----
        public static void SetKey(KeyCode key, bool down) { Set(Key(key), down); }
        public static void SetTouchCount(int count) { s_touchCount = Math.Max(0, count); }
        /// <summary>Back to nothing pressed (for tests).</summary>
        public static void ResetState() { s_keys.Clear(); s_mouse.Clear(); s_mousePosition = Vector3.zero; s_touchCount = 0; }

        // ---- the game's side ----
        public static bool GetKeyDown(KeyCode key) { return Key(key).Down(); }
        public static bool GetMouseButton(int button) { return Mouse(button).held; }
        public static bool GetMouseButtonDown(int button) { return Mouse(button).Down(); }
        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static int touchCount { get { return s_touchCount; } }
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

    /// <summary>A 1280x720 landscape screen unless the game sets another resolution.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>What this machine is; there is no graphics device.</summary>
    public static class SystemInfo
    {
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static string deviceModel { get { return "Desktop " + RuntimeInformation.OSArchitecture; } }
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorFrequency { get { return 0; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return ""; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return false; }
    }

    /// <summary>There is no Java VM here: constructing one fails as a missing Java class does.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new Exception("java.lang.ClassNotFoundException: " + className + " (no Android runtime)");
        }
        public T CallStatic<T>(string methodName, params object[] args) { throw new InvalidOperationException("no Android runtime"); }
        public void Dispose() { }
    }
}
