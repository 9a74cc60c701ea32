// Stand-in for Unity's engine: Component, Behaviour and Transform (the parent chain of the scene).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        // This object, then its parents; inactive objects are passed over, as in Unity.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.m_parent)
            {
                T found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default(T);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        // The copy Instantiate makes: same fields, on the new object, not yet awake.
        internal Component CloneFor(GameObject go)
        {
            Component copy = (Component)MemberwiseClone();
            copy.m_gameObject = go;
            if (copy is Behaviour b)
            {
                b.m_awoken = b.m_started = b.m_onEnabled = false;
            }
            return copy;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_onEnabled;   // OnEnable was called and OnDisable not since

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    Engine.UpdateState(this);
                }
            }
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Transform parent
        {
            get { return m_parent; }
            set { Engine.SetParent(this, value); }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>
        /// A path such as "a/b" is matched here only as the whole name of one direct child, unlike
        /// Unity, whose Transform.Find walks a path down through the children.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform child in m_children)
            {
                if (child.gameObject.m_name == childName)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
