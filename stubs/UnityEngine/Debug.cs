// Stand-in for UnityEngine.Debug: writes each message to standard error, a warning, error or exception
// after its kind ("Error: ...").
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string kind, string message)
        {
            Console.Error.WriteLine(kind == null ? message : kind + ": " + message);
        }

        /// <summary>
        /// A null message prints as an empty line here, because Convert.ToString gives an empty
        /// string; Unity prints Null.
        /// </summary>
        public static void Log(object message) { Write(null, Convert.ToString(message)); }
        public static void LogWarning(object message) { Write("Warning", Convert.ToString(message)); }
        public static void LogError(object message) { Write("Error", Convert.ToString(message)); }
        public static void LogException(Exception exception) { Write("Exception", exception.ToString()); }
        public static void LogFormat(string format, params object[] args) { Write(null, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
    }
}
