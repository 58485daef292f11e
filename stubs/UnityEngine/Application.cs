// Stand-in for Unity's Application, Screen, Display, Time and Debug. The player sets the data
// folders and drives the clock.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer = 13 }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static string dataPath { get; internal set; } = "";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        // The player ends when the game quits.
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, where Unity gives the window's size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Display
    {
        public static Display[] displays = { new Display() };
        public int systemWidth => Screen.width;
        public int systemHeight => Screen.height;
        public void Activate(int width, int height, int refreshRate) { }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Always 1/60 s here, where in Unity it is each frame's measured length.
        /// </summary>
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }
}
