// Stand-in for Unity's engine: the base of every engine object (name, instantiate, destroy, find).
namespace UnityEngine
{
    public class Object
    {
        internal string m_name = string.Empty;
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_destroyed;
            bool bNull = b is null || b.m_destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Here a destroyed object's Equals(null) is false, while Unity's Equals treats a destroyed
        /// object as null, the same as ==.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return m_name + " (" + GetType().Name + ")";
        }

        // A GameObject is cloned whole, with its children.
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here, and any other original fails the cast. Unity
            // also clones components and other assets.
            return Engine.Clone((GameObject)original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // Destroyed at the end of the frame, as Unity does.
        public static void Destroy(Object obj)
        {
            if (!(obj is null) && !Engine.m_toDestroy.Contains(obj))
            {
                Engine.m_toDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            Engine.RootOf(go).m_dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (c is T t)
                    {
                        return t;
                    }
                }
            }
            return null;
        }
    }
}
