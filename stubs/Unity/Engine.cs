// Stand-in for Unity's player loop (stub only): the scene, frames, lifecycle messages, coroutines,
// Instantiate's cloning and additive scenes. The host and the tests drive it with RunFrame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> m_roots = new List<GameObject>();
        internal static readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        internal static readonly List<Object> m_toDestroy = new List<Object>();
        internal static string m_buildingScene;
        internal static int m_frame;
        private static readonly List<Action> m_posted = new List<Action>();
        private static readonly Dictionary<string, Action> m_scenes = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> m_loads = new List<KeyValuePair<string, AsyncOperation>>();
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> m_methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        private static readonly Dictionary<Type, List<FieldInfo>> m_fields = new Dictionary<Type, List<FieldInfo>>();

        // Root objects of the scene in creation order.
        public static IEnumerable<GameObject> Roots
        {
            get { return m_roots.ToArray(); }
        }

        // Queues an action for the next frame; any thread may call it.
        public static void Post(Action action)
        {
            lock (m_posted)
            {
                m_posted.Add(action);
            }
        }

        // What a scene holds: build creates its objects when it is loaded.
        public static void DefineScene(string name, Action build)
        {
            m_scenes[name] = build;
        }

        public static void RunFrame(float deltaTime)
        {
            m_frame++;
            Time.deltaTime = deltaTime;
            KeyValuePair<string, AsyncOperation>[] loads = m_loads.ToArray();
            Action[] posted;
            lock (m_posted)
            {
                posted = m_posted.ToArray();
                m_posted.Clear();
            }
            foreach (Action action in posted)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            List<Behaviour> all = Behaviours();
            foreach (Behaviour b in all)
            {
                if (b.m_onEnabled && !b.m_started && !b.m_destroyed)
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in all)
            {
                if (b.m_onEnabled && b.m_started && !b.m_destroyed)
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine c in m_coroutines.ToArray())
            {
                if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy)
                {
                    c.m_done = true;
                }
                else if (c.m_startFrame != m_frame)
                {
                    c.Advance();
                }
            }
            m_coroutines.RemoveAll(delegate (Coroutine coroutine) { return coroutine.m_done; });
            foreach (Object obj in m_toDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            m_toDestroy.Clear();
            m_loads.RemoveRange(0, loads.Length);
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                CompleteLoad(load.Key, load.Value);
            }
        }

        // Destroys every object and forgets scenes, posted actions and time, so a test starts clean.
        public static void Reset()
        {
            foreach (GameObject go in m_roots.ToArray())
            {
                DestroyNow(go);
            }
            m_roots.Clear();
            m_coroutines.Clear();
            m_toDestroy.Clear();
            lock (m_posted)
            {
                m_posted.Clear();
            }
            m_scenes.Clear();
            m_loads.Clear();
            m_buildingScene = null;
            m_frame = 0;
            Time.deltaTime = 0;
            Application.QuitRequested = false;
            Application.LastOpenedURL = null;
            Resources.m_loaded.Clear();
        }

        internal static AsyncOperation LoadScene(string name)
        {
            // An undefined scene throws here, while Unity logs an error for a scene that is not in
            // the build and throws nothing.
            if (!m_scenes.ContainsKey(name))
            {
                throw new InvalidOperationException("Scene '" + name + "' is not defined: the host must call Engine.DefineScene(\"" + name + "\", build) first.");
            }
            AsyncOperation op = new AsyncOperation();
            m_loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        private static void CompleteLoad(string name, AsyncOperation op)
        {
            m_buildingScene = name;
            try
            {
                m_scenes[name]();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            m_buildingScene = null;
            op.isDone = true;
        }

        internal static void UnloadScene(string name)
        {
            foreach (GameObject go in m_roots.ToArray())
            {
                if (go.m_scene == name && !go.m_dontDestroy)
                {
                    DestroyNow(go);
                }
            }
        }

        internal static GameObject RootOf(GameObject go)
        {
            while (!(go.transform.m_parent is null))
            {
                go = go.transform.m_parent.gameObject;
            }
            return go;
        }

        // Every scene object, depth first from the roots.
        internal static List<GameObject> AllObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in m_roots)
            {
                Collect(root.transform, list);
            }
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.m_children)
            {
                Collect(child, list);
            }
        }

        private static List<Behaviour> Behaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in AllObjects())
            {
                foreach (Component c in go.m_components)
                {
                    if (c is Behaviour b)
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        internal static void SetParent(Transform t, Transform parent)
        {
            if (ReferenceEquals(t.m_parent, parent))
            {
                return;
            }
            GameObject go = t.gameObject;
            GameObject oldRoot = RootOf(go);
            if (t.m_parent is null)
            {
                m_roots.Remove(go);
            }
            else
            {
                t.m_parent.m_children.Remove(t);
            }
            t.m_parent = parent;
            if (!(parent is null))
            {
                parent.m_children.Add(t);
            }
            else if (!go.m_asset)
            {
                go.m_scene = oldRoot.m_scene;
                m_roots.Add(go);
            }
            Refresh(go);
        }

        // Brings the behaviours of go and its children in line with their active state.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Behaviour b)
                {
                    UpdateState(b);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        // Awake once when first active; OnEnable / OnDisable as active and enabled change.
        internal static void UpdateState(Behaviour b)
        {
            if (b.m_destroyed)
            {
                return;
            }
            if (!b.m_awoken && b.gameObject.activeInHierarchy)
            {
                b.m_awoken = true;
                Send(b, "Awake");
            }
            bool active = b.gameObject.activeInHierarchy;
            bool run = active && b.m_awoken && b.m_enabled && !b.m_destroyed;
            if (run != b.m_onEnabled)
            {
                b.m_onEnabled = run;
                Send(b, run ? "OnEnable" : "OnDisable");
            }
            if (!active && b is MonoBehaviour mb)
            {
                StopCoroutines(mb);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in m_coroutines)
            {
                if (ReferenceEquals(c.m_owner, owner))
                {
                    c.m_done = true;
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            // A Transform given here is left in place with no message, while Unity logs an error
            // that the transform component cannot be destroyed.
            if (obj is GameObject go)
            {
                if (go.m_destroyed)
                {
                    return;
                }
                if (go.transform.m_parent is null)
                {
                    m_roots.Remove(go);
                }
                else
                {
                    go.transform.m_parent.m_children.Remove(go.transform);
                }
                TearDown(go);
            }
            else if (obj is Component c && !c.m_destroyed && !(c is Transform))
            {
                TearDown(c);
                c.m_gameObject.m_components.Remove(c);
            }
            else if (!(obj is Component))
            {
                obj.m_destroyed = true;
            }
        }

        private static void TearDown(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components.ToArray())
            {
                TearDown(c);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                TearDown(child.gameObject);
            }
        }

        private static void TearDown(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_onEnabled)
                {
                    b.m_onEnabled = false;
                    Send(b, "OnDisable");
                }
                if (b.m_awoken)
                {
                    Send(b, "OnDestroy");
                }
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
            }
            c.m_destroyed = true;
        }

        // The first method of that name (taking at most one parameter), any access, most derived first.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            MethodInfo found;
            lock (m_methods)
            {
                if (m_methods.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            lock (m_methods)
            {
                m_methods[key] = found;
            }
            return found;
        }

        // Calls a message on a component; an exception is logged, as Unity does, and play goes on.
        internal static void Invoke(Component c, MethodInfo method, object value)
        {
            try
            {
                method.Invoke(c, method.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        private static void Send(Behaviour b, string message, object value = null)
        {
            MethodInfo method = FindMethod(b.GetType(), message);
            if (method != null)
            {
                Invoke(b, method, value);
            }
        }

        // Deep copy of a hierarchy; fields pointing inside it are pointed at the copies.
        internal static GameObject Clone(GameObject original)
        {
            // Unity's Instantiate copies only serialized fields and gives the copy its own lists
            // and arrays. This stub copies every field with MemberwiseClone, private and
            // non-serialized ones too, so list and array fields stay shared with the original.
            // Unity also points references inside such collections at the copies, but here only a
            // field that itself holds an Object is remapped.
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (Object o in map.Values)
            {
                if (o is Component c && !(c is Transform))
                {
                    foreach (FieldInfo field in Fields(c.GetType()))
                    {
                        Object value = field.GetValue(c) as Object;
                        Object mapped;
                        if (!(value is null) && map.TryGetValue(value, out mapped))
                        {
                            field.SetValue(c, mapped);
                        }
                    }
                }
            }
            copy.m_name = original.m_name + "(Clone)";
            Refresh(copy);
            return copy;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.m_name, parent, false);
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_components)
            {
                if (!(c is Transform))
                {
                    Component copy = c.CloneFor(go);
                    go.m_components.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in src.transform.m_children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        // Instance fields of the game's (and plug-ins') part of the type chain.
        private static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (!m_fields.TryGetValue(type, out list))
            {
                list = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                m_fields[type] = list;
            }
            return list;
        }
    }
}
