// Stand-in for UnityEngine.Debug: writes each message to Debug.writer (standard error unless set) and raises
// Debug.logged, so a host or a test can read what the game logs.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static TextWriter writer = Console.Error;
        public static event Action<LogType, string> logged;

        static void Write(LogType type, string message)
        {
            if (writer != null) writer.WriteLine(type == LogType.Log ? message : type + ": " + message);
            logged?.Invoke(type, message);
        }

        public static void Log(object message) { Write(LogType.Log, Convert.ToString(message)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Convert.ToString(message)); }
        public static void LogError(object message) { Write(LogType.Error, Convert.ToString(message)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
    }
}
