// Stand-in for Unity's engine (UnityEngine): Application (level loads, the browser) and Debug (the console).
namespace UnityEngine
{
    public static class Application
    {
        // The player is running whenever this code runs.
        public static bool isPlaying
        {
            get { return true; }
        }

        // At the end of the frame: every root not kept by DontDestroyOnLoad goes, then the registered scene is built.
        public static void LoadLevel(string name)
        {
            Scene.pendingLevel = name;
        }

        public static void OpenURL(string url)
        {
            Host.Log.WriteLine("OpenURL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Log.WriteLine(message);
        }
    }
}
