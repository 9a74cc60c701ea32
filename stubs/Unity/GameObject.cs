// Stand-in for Unity's engine: GameObject, a named node of the scene holding components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_asset;
        internal bool m_dontDestroy;
        internal string m_scene;

        public GameObject(string name) : this(name, null, false)
        {
        }

        // A root (in the scene, or an asset outside it) or a child of parent.
        internal GameObject(string name, Transform parent, bool asset)
        {
            m_name = name;
            m_asset = asset;
            Transform t = new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            if (parent != null)
            {
                t.m_parent = parent;
                parent.m_children.Add(t);
            }
            else if (!asset)
            {
                m_scene = Engine.m_buildingScene;
                Engine.m_roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.m_parent;
                return m_activeSelf && !m_destroyed && (parent is null ? !m_asset : parent.gameObject.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// A type that is not a concrete Component throws here, from CreateInstance or the cast,
        /// while Unity logs an error and returns null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is Behaviour b)
            {
                Engine.UpdateState(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf != value)
            {
                m_activeSelf = value;
                Engine.Refresh(this);
            }
        }

        // First active object of that name; "a/b/c" is a path from a root.
        public static GameObject Find(string name)
        {
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Engine.AllObjects())
                {
                    if (go.m_name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                return null;
            }
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in Engine.m_roots.ToArray())
            {
                Transform t = root.m_name == parts[0] ? root.transform : null;
                for (int i = 1; i < parts.Length && !(t is null); i++)
                {
                    t = t.Find(parts[i]);
                }
                if (!(t is null) && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // Calls the method on every component that has it, with value when it takes one parameter.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                MethodInfo method = Engine.FindMethod(c.GetType(), methodName);
                if (method != null)
                {
                    received = true;
                    Engine.Invoke(c, method, value);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + m_name + "!");
            }
        }
    }
}
