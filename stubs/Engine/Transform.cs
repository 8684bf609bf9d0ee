// Stand-in for Unity's engine (UnityEngine): Transform, an object's place in the hierarchy and its local values.
using System.Collections.Generic;

namespace UnityEngine
{
    // Positions add up along the parents, each scaled by its parents' scale (NGUI's UI Root shrinks the UI to world units); rotation does not move the children.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parentTransform.lossyScale;
                Vector3 offset = value - parentTransform.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 scale = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
            }
        }

        public Vector3 eulerAngles
        {
            get { return parentTransform == null ? localRotation.eulerAngles : parentTransform.eulerAngles + localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(parentTransform == null ? value : value - parentTransform.eulerAngles); }
        }

        // Setting the parent keeps the local values; the child goes after the parent's other children.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform == value)
                {
                    return;
                }
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                Scene.HierarchyChanged(gameObject);
            }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // A '/' path of names, each a direct child of the one before (the first in child order).
        public Transform FindChild(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 scale = lossyScale;
            return this.position + new Vector3(position.x * scale.x, position.y * scale.y, position.z * scale.z);
        }
    }
}
