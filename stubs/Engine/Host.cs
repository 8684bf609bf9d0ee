// Stand-in for Unity's engine (UnityEngine): Host, the player's controls for the example program and the tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        static string resourcesRoot;
        static bool rootSearched;

        // Raised by Reset, so that other stand-ins can clear their static registries.
        public static event Action Resetting;

        // Where Debug.Log, OpenURL, SendMessage errors, script exceptions and the ad stand-ins print.
        public static TextWriter Log { get; set; } = Console.Out;

        // The Assets/Resources folder; by default the first found walking up from the program's folder.
        public static string ResourcesRoot
        {
            get
            {
                if (resourcesRoot == null && !rootSearched)
                {
                    rootSearched = true;
                    for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null && resourcesRoot == null; dir = dir.Parent)
                    {
                        string candidate = Path.Combine(dir.FullName, "Assets", "Resources");
                        resourcesRoot = Directory.Exists(candidate) ? candidate : null;
                    }
                }
                return resourcesRoot;
            }
            set
            {
                resourcesRoot = value;
                Resources.Clear();
            }
        }

        // The PlayerPrefs file: setting it loads that file (missing: empty); null keeps the data in memory only.
        public static string PrefsFile
        {
            get { return PlayerPrefs.FileName; }
            set { PlayerPrefs.Open(value); }
        }

        // The saved keys in ordinal order, and the value saved under one (an int as its digits).
        public static List<string> PrefsKeys()
        {
            return PlayerPrefs.Keys();
        }

        public static string PrefsValue(string key)
        {
            return PlayerPrefs.Value(key);
        }

        // The live root objects, in creation order.
        public static List<GameObject> Roots
        {
            get { return Scene.Roots(); }
        }

        public static void RegisterScene(string name, Action build)
        {
            Scene.levels[name] = build;
        }

        // Builds a registered scene now (after removing the roots not kept by DontDestroyOnLoad).
        public static void LoadScene(string name)
        {
            if (!Scene.levels.ContainsKey(name))
            {
                throw new ArgumentException("No scene registered as " + name);
            }
            Scene.LoadLevel(name);
        }

        // One frame of dt seconds: Start, Update, coroutines, invokes, OnGUI, sounds, then destroys and a level load.
        public static void RunFrame(float dt)
        {
            Scene.RunFrame(dt);
        }

        // Drops every object (no OnDestroy), the scenes, the prefs, the time, everything pending and the loaded resources.
        public static void Reset()
        {
            Scene.Clear();
            PlayerPrefs.Open(null);
            AudioSource.Clear();
            Resources.Clear();
            Time.deltaTime = 0f;
            Screen.width = 640;
            Screen.height = 1136;
            Input.mousePosition = Vector3.zero;
            Input.acceleration = Vector3.zero;
            if (Resetting != null)
            {
                Resetting();
            }
        }
    }
}
