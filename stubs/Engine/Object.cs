// Stand-in for Unity's engine (UnityEngine): Object, the base of scene objects, components and loaded assets.
using System;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // Removes the object at the end of the frame, or at the end of the first frame t seconds later.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Scene.destroys.Add(new Scene.PendingDestroy { obj = obj, time = Scene.time + t });
            }
        }

        public static Object Instantiate(Object original)
        {
            return Clone.Instantiate(original);
        }

        // Keeps the root of the object's hierarchy through Application.LoadLevel.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            return (other == null || !ReferenceEquals(o, null)) && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
