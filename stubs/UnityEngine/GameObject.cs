// Stand-in for UnityEngine.GameObject (Unity engine): hierarchy, active flags, components; no rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool activeSelfFlag = true;
        internal bool asset;
        internal bool dontDestroyOnLoad;
        internal bool destroyPending;
        string tagValue = "Untagged";

        /// <summary>
        /// Any int is accepted in this stub; Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, components != null && components.Contains(typeof(RectTransform)))
        {
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t != typeof(Transform) && t != typeof(RectTransform))
                    {
                        AddComponent(t);
                    }
                }
            }
        }

        internal GameObject(string name, bool isAsset, bool rect)
        {
            objectName = name ?? "";
            asset = isAsset;
            transformRef = rect ? new RectTransform() : new Transform();
            transformRef.go = this;
            components.Add(transformRef);
            if (!asset)
            {
                PlayerLoop.AddRoot(this);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return transformRef; }
        }

        public string tag
        {
            get { return tagValue; }
            // Any string is accepted here, and null or empty becomes "Untagged"; Unity throws for
            // a tag not defined in the project's tag list.
            set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string t)
        {
            // A plain string comparison in this stub; Unity reports an error when the tag is not
            // defined.
            return tagValue == t;
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfFlag)
                {
                    return false;
                }
                Transform p = transformRef.parentRef;
                return p == null || p.go.activeInHierarchy;
            }
        }

        [Obsolete]
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        // live = in the scene (not an asset), not destroyed and active in hierarchy: lifecycle runs
        internal bool IsLive
        {
            get { return !asset && !destroyed && activeInHierarchy; }
        }

        public SceneManagement.Scene scene
        {
            // Always the active scene here; Unity returns the scene the object actually belongs
            // to.
            get { return SceneManagement.SceneManager.GetActiveScene(); }
        }

        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            bool was = IsLive;
            activeSelfFlag = value;
            bool now = IsLive;
            if (was != now)
            {
                if (now)
                {
                    PlayerLoop.Activate(this);
                }
                else
                {
                    PlayerLoop.Deactivate(this);
                }
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return transformRef;
            }
            if (type == typeof(RectTransform))
            {
                return MakeRectTransform();
            }
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type.FullName);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (r != null && GetComponent(r) == null && !r.IsAbstract)
                    {
                        AddComponent(r);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (!asset)
            {
                PlayerLoop.ComponentAdded(c);
            }
            return c;
        }

        internal RectTransform MakeRectTransform()
        {
            RectTransform rt = transformRef as RectTransform;
            if (rt != null)
            {
                return rt;
            }
            Transform old = transformRef;
            rt = new RectTransform();
            rt.go = this;
            rt.CopyFrom(old);
            rt.parentRef = old.parentRef;
            rt.children.AddRange(old.children);
            foreach (Transform ch in rt.children)
            {
                ch.parentRef = rt;
            }
            if (old.parentRef != null)
            {
                int i = old.parentRef.children.IndexOf(old);
                old.parentRef.children[i] = rt;
            }
            old.children.Clear();
            old.parentRef = null;
            old.destroyed = true;
            components[components.IndexOf(old)] = rt;
            transformRef = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !IsNull(c))
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !IsNull(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!IsNull(c) && (c.GetType().Name == type || c.GetType().FullName == type))
                {
                    return c;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !IsNull(c)).Cast<T>().ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => type.IsInstanceOfType(c) && !IsNull(c)).ToArray();
        }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform ch in transformRef.children.ToArray())
            {
                foreach (GameObject g in ch.go.SelfAndDescendants(includeInactive))
                {
                    yield return g;
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject g in SelfAndDescendants(includeInactive))
            {
                T c = g.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            foreach (GameObject g in SelfAndDescendants(includeInactive))
            {
                Component c = g.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren<T>(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                T c = t.go.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        /// <summary>
        /// includeInactive is ignored, and the search it forwards to never skips inactive parents;
        /// Unity skips inactive GameObjects unless includeInactive is true.
        /// </summary>
        public T GetComponentInParent<T>(bool includeInactive)
        {
            return GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                Component c = t.go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// includeInactive is ignored here, so inactive parents are searched as well; Unity skips
        /// them unless it is true.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                list.AddRange(t.go.GetComponents<T>());
            }
            return list.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                any |= Lifecycle.CallMessage(mb, methodName, value);
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// options is ignored and each object is messaged without requiring a receiver, so nothing
        /// is logged when no component handles the message; Unity reports an error under
        /// RequireReceiver.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                t.go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// As in SendMessageUpwards, options is ignored here, so a broadcast that nothing receives
        /// logs no error, unlike Unity under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (GameObject g in SelfAndDescendants(false).ToArray())
            {
                g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                bool rootOnly = name.StartsWith("/");
                foreach (GameObject go in PlayerLoop.SceneObjects())
                {
                    if (go.name != first || !go.activeInHierarchy || (rootOnly && go.transformRef.parentRef != null))
                    {
                        continue;
                    }
                    Transform t = slash < 0 ? go.transformRef : go.transformRef.Find(path.Substring(slash + 1));
                    if (t != null && t.go.activeInHierarchy)
                    {
                        return t.go;
                    }
                }
                return null;
            }
            return PlayerLoop.FindActive(name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.SceneObjects().Where(g => g.activeInHierarchy && g.CompareTag(tag)).ToArray();
        }

        /// <summary>
        /// Only a MeshFilter and MeshRenderer are added in this stub; Unity also adds a collider
        /// matching the shape and assigns the primitive's mesh.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public enum PrimitiveType
    {
        Sphere,
        Capsule,
        Cylinder,
        Cube,
        Plane,
        Quad
    }
}
