// Stand-in for Unity's engine (UnityEngine): Component, Behaviour and the colliders that NGUI's taps need.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            // Setting this only stores the flag, while Unity also sends OnEnable or OnDisable.
            set { m_Enabled = value; }
        }
    }

    // A tap target: the host's taps reach only objects whose collider is enabled.
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    // The box is in the object's own units, centred on it and scaled with its transform; no size holds only its own place.
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Size;

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }
}
