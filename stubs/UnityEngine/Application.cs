// Stand-in for UnityEngine.Application, Screen and SleepTimeout, with the RuntimePlatform and SystemLanguage
// enums. Scenes are the builders registered with Player; the platform is never Android; no URL is opened.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        English = 10, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Thai = 36,
        ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        // The folder named by the environment variable GAME_DATA, else save/ beside the program.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA");
                return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "save") : dir;
            }
        }

        // The scene is replaced at the end of the frame.
        public static void LoadLevel(string name) { Player.RequestLoad(name); }

        // The scene is added at the end of the frame; the operation is done once it is built.
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Player.RequestAdditive(levelName); }

        public static void Quit() { Player.Quit(); }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
