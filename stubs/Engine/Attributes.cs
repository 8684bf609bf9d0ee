// Stand-in for Unity's engine (UnityEngine): the attributes the scripts put on fields and classes.
using System;

namespace UnityEngine
{
    // A non-public field that is serialized (copied by Instantiate, set by prefab files).
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    // Hides a field in the editor's inspector; there is no inspector here.
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    // AddComponent adds the required component first when the object has none of that type.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    // Runs the script in the editor too; there is no editor here.
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
