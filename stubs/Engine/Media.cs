// Stand-in for Unity's engine (UnityEngine): AudioSource and Animation, which keep their state (nothing is heard or drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> sounding = new List<AudioSource>();

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        double startTime;
        bool playing;

        public bool isPlaying
        {
            get { return playing && !destroyed; }
        }

        public void Play()
        {
            playing = true;
            startTime = Scene.time;
            if (!sounding.Contains(this))
            {
                sounding.Add(this);
            }
        }

        public void Stop()
        {
            playing = false;
            sounding.Remove(this);
        }

        // Each frame: a source that does not loop stops when its clip's length has passed.
        internal static void CheckEnds()
        {
            foreach (AudioSource source in sounding.ToArray())
            {
                if (source.destroyed || (!source.loop && Scene.time >= source.startTime + (source.clip != null ? source.clip.length : 0f)))
                {
                    source.Stop();
                }
            }
        }

        internal static void Clear()
        {
            sounding.Clear();
        }
    }

    public class Animation : Behaviour
    {
        string lastPlayed = "";
        bool playing;

        // The name of the clip played last.
        public string clipName
        {
            get { return lastPlayed; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        // Refused (false) while the object is inactive; the clip then plays until Stop.
        public bool Play(string animation)
        {
            if (!gameObject.activeInHierarchy)
            {
                return false;
            }
            lastPlayed = animation;
            playing = true;
            return true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
