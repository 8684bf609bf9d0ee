// Stand-in for Unity's engine (UnityEngine): MonoBehaviour (scripts), coroutines and WaitForSeconds.
using System.Collections;

namespace UnityEngine
{
    // Messages (Awake, Start, Update, OnGUI, OnDestroy ...) are found by name, private ones too.
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scene.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Scene.StartCoroutine(this, methodName, null, false);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Scene.StartCoroutine(this, methodName, value, true);
        }

        // Stops the coroutines started on this behaviour under that name.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Scene.coroutines)
            {
                if (ReferenceEquals(c.owner, this) && c.name == methodName)
                {
                    c.finished = true;
                }
            }
        }

        // Calls the method (no arguments) at the first frame at least `time` seconds later.
        public void Invoke(string methodName, float time)
        {
            Scene.invokes.Add(new Scene.PendingInvoke { owner = this, name = methodName, time = Scene.time + time, frame = Scene.frame });
        }

        public bool IsInvoking(string methodName)
        {
            return Scene.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.name == methodName);
        }

        public void CancelInvoke(string methodName)
        {
            Scene.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal bool finished;
        internal int readyFrame;
        internal double readyTime;
        internal Coroutine waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
