// Stand-in for the engine (UnityEngine): Debug (log to the console and to Application.logMessageReceived;
// lines are not drawn).
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        internal static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : (type == LogType.Warning ? "[Warning] " : (type == LogType.Exception ? "[Exception] " : "[Error] "));
            if (type == LogType.Log) Console.Out.WriteLine(prefix + text);
            else Console.Error.WriteLine(prefix + text);
            var ex = message as Exception;
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == EngineHost.s_loopThread)
                Application.Log(ex != null ? ex.GetType().Name + ": " + ex.Message : text, ex != null ? ex.StackTrace ?? "" : "", type);
        }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, null); }

    }
}
