// Stand-in for UnityEngine.Resources (Unity engine): loads prefabs and assets from Resources/<path>.json under PlayerLoop.ResourcesRoot, with blank placeholders for unset references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return AssetLoader.Match(AssetLoader.LoadAsset(path), systemTypeInstance ?? typeof(Object));
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest req = new ResourceRequest();
            req.asset = Load(path, type);
            // The asset loads at once on the calling thread, and only completion waits for the
            // next frame, while Unity loads in the background.
            PlayerLoop.NextFrame(req.Complete);
            return req;
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> found = new List<Object>();
            foreach (string assetPath in AssetLoader.ListFolder(path))
            {
                Object o = AssetLoader.Match(AssetLoader.LoadAsset(assetPath), systemTypeInstance ?? typeof(Object));
                if (o != null)
                {
                    found.Add(o);
                }
            }
            return found.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Completes at once and frees nothing, so loaded assets stay in the cache, unlike
            // Unity, which unloads assets that nothing references.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        /// <summary>
        /// Empty here, while Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        internal static void ClearCache()
        {
            AssetLoader.cache.Clear();
        }
    }

    // Builds assets from the Resources JSON format.
    internal static class AssetLoader
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> loading = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static readonly object Skip = new object();
        static readonly HashSet<KeyValuePair<object, string>> explicitNulls = new HashSet<KeyValuePair<object, string>>();

        class Context
        {
            internal GameObject root;
            internal string path;
        }

        static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        internal static Object Match(Object asset, Type type)
        {
            if (Object.IsNull(asset))
            {
                return null;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        static string FindFile(string relative)
        {
            string root = PlayerLoop.ResourcesRoot;
            string exact = Path.Combine(root, relative);
            if (File.Exists(exact))
            {
                return exact;
            }
            string dir = root;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir))
                {
                    return null;
                }
                bool last = i == parts.Length - 1;
                string next = (last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir))
                    .FirstOrDefault(p => string.Equals(Path.GetFileName(p), parts[i], StringComparison.OrdinalIgnoreCase));
                if (next == null)
                {
                    return null;
                }
                dir = next;
            }
            return dir;
        }

        internal static IEnumerable<string> ListFolder(string path)
        {
            string key = Normalize(path);
            string root = PlayerLoop.ResourcesRoot;
            List<string> result = new List<string>();
            if (FindFile(key + ".json") != null)
            {
                result.Add(key);
            }
            string dir = Path.Combine(root, key);
            if (Directory.Exists(dir))
            {
                foreach (string f in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
                    result.Add(rel.Substring(0, rel.Length - ".json".Length));
                }
            }
            return result;
        }

        internal static Object LoadAsset(string path)
        {
            string key = Normalize(path);
            Object found;
            if (cache.TryGetValue(key, out found) && !Object.IsNull(found))
            {
                return found;
            }
            string file = FindFile(key + ".json");
            if (file == null || loading.Contains(key))
            {
                return null;
            }
            loading.Add(key);
            try
            {
                JObject j = JObject.Parse(File.ReadAllText(file));
                Object asset = Build(j, Path.GetFileName(key), key);
                if (asset != null)
                {
                    cache[key] = asset;
                }
                return asset;
            }
            catch (Exception e)
            {
                Debug.LogError("Resources.Load(\"" + key + "\") failed: " + e);
                return null;
            }
            finally
            {
                loading.Remove(key);
            }
        }

        static Object Build(JObject j, string defaultName, string path)
        {
            bool isPrefab = j["components"] != null || j["children"] != null || j["type"] == null;
            if (isPrefab)
            {
                return BuildPrefab(j, defaultName, path);
            }
            Type type = ResolveType((string)j["type"]);
            if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Resources: unknown asset type '" + j["type"] + "' in " + path);
                return null;
            }
            Object asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            asset.name = (string)j["name"] ?? defaultName;
            Context ctx = new Context { path = path };
            JObject fields = j["fields"] as JObject;
            if (fields != null)
            {
                SetMembers(asset, fields, ctx);
            }
            Fill(asset, null, 0, 0);
            return asset;
        }

        static GameObject BuildPrefab(JObject j, string defaultName, string path)
        {
            Context ctx = new Context { path = path };
            List<KeyValuePair<object, JObject>> pending = new List<KeyValuePair<object, JObject>>();
            GameObject root = BuildGameObject(j, defaultName, null, ctx, pending);
            ctx.root = root;
            foreach (KeyValuePair<object, JObject> p in pending)
            {
                SetMembers(p.Key, p.Value, ctx);
            }
            List<Component> all = new List<Component>();
            CollectComponents(root, all);
            foreach (Component c in all)
            {
                if (!(c is Transform))
                {
                    Fill(c, c.go, 0, 0);
                }
            }
            return root;
        }

        static void CollectComponents(GameObject go, List<Component> all)
        {
            all.AddRange(go.components);
            foreach (Transform ch in go.transformRef.children)
            {
                CollectComponents(ch.go, all);
            }
        }

        static GameObject BuildGameObject(JObject j, string defaultName, GameObject parent, Context ctx, List<KeyValuePair<object, JObject>> pending)
        {
            JArray comps = j["components"] as JArray ?? new JArray();
            bool rect = comps.OfType<JObject>().Any(c => IsTransformName((string)c["type"], true));
            GameObject go = new GameObject((string)j["name"] ?? defaultName, true, rect);
            if (j["active"] != null && j["active"].Type != JTokenType.Null)
            {
                go.activeSelfFlag = (bool)j["active"];
            }
            if (j["tag"] != null && j["tag"].Type != JTokenType.Null)
            {
                go.tag = (string)j["tag"];
            }
            if (j["layer"] != null && j["layer"].Type != JTokenType.Null)
            {
                go.layer = j["layer"].Type == JTokenType.String ? LayerMask.NameToLayer((string)j["layer"]) : (int)j["layer"];
            }
            if (parent != null)
            {
                go.transformRef.parentRef = parent.transformRef;
                parent.transformRef.children.Add(go.transformRef);
            }
            HashSet<Component> autoAdded = new HashSet<Component>();
            foreach (JObject cj in comps.OfType<JObject>())
            {
                string typeName = (string)cj["type"];
                Component c;
                if (IsTransformName(typeName, false) || IsTransformName(typeName, true))
                {
                    c = go.transformRef;
                }
                else
                {
                    Type t = ResolveType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogError("Resources: unknown component type '" + typeName + "' in " + ctx.path);
                        continue;
                    }
                    c = autoAdded.FirstOrDefault(a => a.GetType() == t);
                    if (c != null)
                    {
                        autoAdded.Remove(c);
                    }
                    else
                    {
                        List<Component> before = go.components.ToList();
                        c = go.AddComponent(t);
                        foreach (Component extra in go.components.Except(before))
                        {
                            if (extra != c)
                            {
                                autoAdded.Add(extra);
                            }
                        }
                    }
                    if (c == null)
                    {
                        continue;
                    }
                }
                Behaviour b = c as Behaviour;
                if (b != null && cj["enabled"] != null && cj["enabled"].Type != JTokenType.Null)
                {
                    b.m_Enabled = (bool)cj["enabled"];
                }
                JObject fields = cj["fields"] as JObject;
                if (fields != null)
                {
                    pending.Add(new KeyValuePair<object, JObject>(c, fields));
                }
            }
            JArray children = j["children"] as JArray;
            if (children != null)
            {
                int i = 0;
                foreach (JObject ch in children.OfType<JObject>())
                {
                    BuildGameObject(ch, "GameObject" + (i++ == 0 ? "" : " (" + (i - 1) + ")"), go, ctx, pending);
                }
            }
            return go;
        }

        static bool IsTransformName(string name, bool rect)
        {
            return rect ? (name == "RectTransform" || name == "UnityEngine.RectTransform") : (name == "Transform" || name == "UnityEngine.Transform");
        }

        internal static Type ResolveType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Type found;
            if (typeCache.TryGetValue(name, out found))
            {
                return found;
            }
            try
            {
                Assembly.Load("Game");
            }
            catch (Exception)
            {
            }
            List<Type> candidates = new List<Type>();
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type exact = asm.GetType(name);
                if (exact != null)
                {
                    typeCache[name] = exact;
                    return exact;
                }
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Game" ? 0 : a.GetName().Name == "Stubs" ? 1 : 2))
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in types)
                {
                    if (t.Name == name || (t.FullName != null && (t.FullName.EndsWith("." + name) || t.FullName.EndsWith("+" + name))))
                    {
                        candidates.Add(t);
                    }
                }
            }
            found = candidates.FirstOrDefault(t => typeof(Object).IsAssignableFrom(t)) ?? candidates.FirstOrDefault();
            typeCache[name] = found;
            return found;
        }

        // ---- members ----

        static void SetMembers(object target, JObject fields, Context ctx)
        {
            foreach (JProperty p in fields.Properties())
            {
                Type memberType;
                Action<object> setter = FindSetter(target, p.Name, out memberType);
                if (setter == null)
                {
                    Debug.LogWarning("Resources: " + target.GetType().Name + " has no member '" + p.Name + "' (" + ctx.path + ")");
                    continue;
                }
                // "~" keeps an object reference null, as an unset field in Unity, with no placeholder.
                if (p.Value.Type == JTokenType.String && (string)p.Value == "~" && typeof(Object).IsAssignableFrom(memberType))
                {
                    explicitNulls.Add(new KeyValuePair<object, string>(target, p.Name));
                    continue;
                }
                object value;
                try
                {
                    value = Convert(p.Value, memberType, ctx);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Resources: bad value for " + target.GetType().Name + "." + p.Name + " (" + ctx.path + "): " + e.Message);
                    continue;
                }
                if (value != Skip)
                {
                    setter(value);
                }
            }
        }

        static Action<object> FindSetter(object target, string name, out Type memberType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            string[] names = { name, "m_" + name, "m_" + char.ToUpperInvariant(name[0]) + name.Substring(1) };
            foreach (string n in names)
            {
                for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
                {
                    PropertyInfo pi = n == name ? t.GetProperty(n, flags) : null;
                    if (pi != null && pi.CanWrite && pi.GetIndexParameters().Length == 0)
                    {
                        memberType = pi.PropertyType;
                        return v => pi.SetValue(target, v);
                    }
                    FieldInfo fi = t.GetField(n, flags);
                    if (fi != null && !fi.IsInitOnly)
                    {
                        memberType = fi.FieldType;
                        return v => fi.SetValue(target, v);
                    }
                }
            }
            memberType = null;
            return null;
        }

        static float F(JToken o, string key, float def)
        {
            JToken v = o[key];
            return v == null || v.Type == JTokenType.Null ? def : (float)v;
        }

        static object Convert(JToken tok, Type type, Context ctx)
        {
            if (tok == null || tok.Type == JTokenType.Null)
            {
                return Skip;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return ConvertObjectRef(tok, type, ctx);
            }
            if (typeof(UnityEventBase).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return ConvertEvent(tok, type, ctx);
            }
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
            {
                type = nullable;
            }
            if (type.IsEnum)
            {
                if (tok.Type == JTokenType.String)
                {
                    return Enum.Parse(type, (string)tok, true);
                }
                return Enum.ToObject(type, (long)tok);
            }
            if (type == typeof(Vector2))
            {
                if (tok is JArray)
                {
                    return new Vector2((float)tok[0], (float)tok[1]);
                }
                return new Vector2(F(tok, "x", 0), F(tok, "y", 0));
            }
            if (type == typeof(Vector3))
            {
                if (tok is JArray)
                {
                    return new Vector3((float)tok[0], (float)tok[1], tok.Count() > 2 ? (float)tok[2] : 0f);
                }
                return new Vector3(F(tok, "x", 0), F(tok, "y", 0), F(tok, "z", 0));
            }
            if (type == typeof(Vector4))
            {
                if (tok is JArray)
                {
                    return new Vector4((float)tok[0], (float)tok[1], (float)tok[2], (float)tok[3]);
                }
                return new Vector4(F(tok, "x", 0), F(tok, "y", 0), F(tok, "z", 0), F(tok, "w", 0));
            }
            if (type == typeof(Quaternion))
            {
                if (tok["w"] == null)
                {
                    return Quaternion.Euler(F(tok, "x", 0), F(tok, "y", 0), F(tok, "z", 0));
                }
                return new Quaternion(F(tok, "x", 0), F(tok, "y", 0), F(tok, "z", 0), F(tok, "w", 1));
            }
            if (type == typeof(Color) || type == typeof(Color32))
            {
                Color c;
                if (tok.Type == JTokenType.String)
                {
                    ColorUtility.TryParseHtmlString((string)tok, out c);
                }
                else if (type == typeof(Color32))
                {
                    return new Color32((byte)F(tok, "r", 0), (byte)F(tok, "g", 0), (byte)F(tok, "b", 0), (byte)F(tok, "a", 255));
                }
                else
                {
                    c = new Color(F(tok, "r", 0), F(tok, "g", 0), F(tok, "b", 0), F(tok, "a", 1));
                }
                return type == typeof(Color32) ? (object)(Color32)c : c;
            }
            if (type == typeof(Rect))
            {
                return new Rect(F(tok, "x", 0), F(tok, "y", 0), F(tok, "width", 0), F(tok, "height", 0));
            }
            if (type == typeof(LayerMask))
            {
                return (LayerMask)(int)tok;
            }
            if (type.IsArray && tok is JArray)
            {
                Type et = type.GetElementType();
                JArray a = (JArray)tok;
                Array arr = Array.CreateInstance(et, a.Count);
                for (int i = 0; i < a.Count; i++)
                {
                    object v = Convert(a[i], et, ctx);
                    arr.SetValue(v == Skip ? (et.IsValueType ? Activator.CreateInstance(et) : null) : v, i);
                }
                return arr;
            }
            if (SerializedMembers.IsList(type) && tok is JArray)
            {
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JToken e in (JArray)tok)
                {
                    object v = Convert(e, et, ctx);
                    list.Add(v == Skip ? (et.IsValueType ? Activator.CreateInstance(et) : null) : v);
                }
                return list;
            }
            if (tok is JObject && !type.IsPrimitive && type != typeof(string) && SerializedMembers.IsSerializableType(type))
            {
                object inst = SerializedMembers.NewInstance(type);
                SetMembers(inst, (JObject)tok, ctx);
                return inst;
            }
            return tok.ToObject(type);
        }

        static object ConvertObjectRef(JToken tok, Type type, Context ctx)
        {
            if (tok.Type == JTokenType.String)
            {
                string s = (string)tok;
                Object found = null;
                if (s.StartsWith("#"))
                {
                    if (ctx.root == null)
                    {
                        Debug.LogWarning("Resources: '" + s + "' used outside a prefab (" + ctx.path + ")");
                        return Skip;
                    }
                    string sub = s.Substring(1).Trim('/');
                    Transform t = sub.Length == 0 ? ctx.root.transformRef : ctx.root.transformRef.Find(sub);
                    found = t == null ? null : t.go;
                }
                else if (s.StartsWith("@"))
                {
                    found = LoadAsset(s.Substring(1));
                }
                else
                {
                    Debug.LogWarning("Resources: reference '" + s + "' must start with # or @ (" + ctx.path + ")");
                    return Skip;
                }
                Object matched = Match(found, type);
                if (matched == null)
                {
                    Debug.LogWarning("Resources: '" + s + "' has no " + type.Name + " (" + ctx.path + ")");
                    return Skip;
                }
                return matched;
            }
            JObject inline = tok as JObject;
            if (inline != null && inline["type"] != null && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                Object asset = Build(inline, (string)inline["name"] ?? type.Name, ctx.path);
                return Match(asset, type) ?? Skip;
            }
            return Skip;
        }

        // UnityEvent: an array of {"target": "#path" or "@asset", "type": "Component", "method": "Name", "arg": value}.
        static object ConvertEvent(JToken tok, Type type, Context ctx)
        {
            JArray calls = tok as JArray ?? (tok["calls"] as JArray);
            UnityEventBase ev = (UnityEventBase)SerializedMembers.NewInstance(type);
            if (calls == null)
            {
                return ev;
            }
            foreach (JObject cj in calls.OfType<JObject>())
            {
                string method = (string)cj["method"];
                Type compType = cj["type"] != null ? ResolveType((string)cj["type"]) : null;
                object targetObj = ConvertObjectRef(cj["target"] ?? "#", typeof(Object), ctx);
                Object target = targetObj == Skip ? null : (Object)targetObj;
                GameObject tgo = target as GameObject;
                if (tgo != null && compType != null)
                {
                    target = compType == typeof(GameObject) ? tgo : tgo.GetComponent(compType);
                }
                else if (tgo != null)
                {
                    int argc = cj["arg"] != null ? 1 : -1;
                    bool onGo = Lifecycle.FindMethod(typeof(GameObject), method, argc < 0 ? 0 : 1) != null;
                    if (!onGo)
                    {
                        target = tgo.components.FirstOrDefault(c => Lifecycle.FindMethod(c.GetType(), method, argc < 0 ? 0 : 1) != null
                            || (argc < 0 && Lifecycle.FindMethod(c.GetType(), method, 1) != null));
                    }
                }
                if (target == null)
                {
                    Debug.LogWarning("Resources: event call target for '" + method + "' not found (" + ctx.path + ")");
                    continue;
                }
                PersistentCall pc = new PersistentCall { m_Target = target, m_MethodName = method };
                JToken arg = cj["arg"];
                if (arg == null)
                {
                    pc.m_Mode = Lifecycle.FindMethod(target.GetType(), method, 0) != null ? PersistentListenerMode.Void : PersistentListenerMode.EventDefined;
                }
                else if (arg.Type == JTokenType.Boolean)
                {
                    pc.m_Mode = PersistentListenerMode.Bool;
                    pc.m_BoolArgument = (bool)arg;
                }
                else if (arg.Type == JTokenType.Integer)
                {
                    MethodInfo m = Lifecycle.FindMethod(target.GetType(), method, 1);
                    bool isFloat = m != null && m.GetParameters()[0].ParameterType == typeof(float);
                    pc.m_Mode = isFloat ? PersistentListenerMode.Float : PersistentListenerMode.Int;
                    pc.m_IntArgument = (int)arg;
                    pc.m_FloatArgument = (float)arg;
                }
                else if (arg.Type == JTokenType.Float)
                {
                    pc.m_Mode = PersistentListenerMode.Float;
                    pc.m_FloatArgument = (float)arg;
                }
                else if (arg.Type == JTokenType.String && (((string)arg).StartsWith("#") || ((string)arg).StartsWith("@")))
                {
                    pc.m_Mode = PersistentListenerMode.Object;
                    object o = ConvertObjectRef(arg, typeof(Object), ctx);
                    pc.m_ObjectArgument = o == Skip ? null : (Object)o;
                }
                else
                {
                    pc.m_Mode = PersistentListenerMode.String;
                    pc.m_StringArgument = (string)arg;
                }
                ev.m_PersistentCalls.Add(pc);
            }
            return ev;
        }

        // ---- deserialisation defaults and placeholders ----

        // level 0: the asset's own objects; placeholders made for them are level 1, and theirs level 2 (no further placeholders).
        static void Fill(object target, GameObject owner, int level, int depth)
        {
            if (depth > 6)
            {
                return;
            }
            foreach (FieldInfo f in SerializedMembers.SerializedFields(target.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(target);
                if (ft == typeof(string))
                {
                    if (v == null)
                    {
                        f.SetValue(target, "");
                    }
                }
                else if (ft.IsArray)
                {
                    if (v == null)
                    {
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                }
                else if (SerializedMembers.IsList(ft))
                {
                    if (v == null)
                    {
                        f.SetValue(target, Activator.CreateInstance(ft));
                    }
                }
                else if (SerializedMembers.IsPlainClass(ft))
                {
                    if (v == null)
                    {
                        v = SerializedMembers.NewInstance(ft);
                        f.SetValue(target, v);
                    }
                    Fill(v, owner, level, depth + 1);
                }
                else if (typeof(Object).IsAssignableFrom(ft) && ReferenceEquals(v, null) && level < 2
                         && !explicitNulls.Contains(new KeyValuePair<object, string>(target, f.Name)))
                {
                    // An unset object reference gets a placeholder here, unlike Unity, which
                    // leaves it null. For GameObject and component fields the placeholder is a new
                    // child object; for other fields it is a new asset. A field given "~" in the
                    // JSON stays null.
                    Object ph = MakePlaceholder(ft, f.Name, owner, level + 1);
                    if (ph != null)
                    {
                        f.SetValue(target, ph);
                    }
                }
            }
        }

        static Type Concrete(Type t)
        {
            if (!t.IsAbstract)
            {
                return t;
            }
            List<Type> subs = new List<Type>();
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(x => x != null).ToArray();
                }
                subs.AddRange(types.Where(x => !x.IsAbstract && !x.IsGenericTypeDefinition && t.IsAssignableFrom(x)));
            }
            return subs.OrderBy(x => x.Namespace == t.Namespace ? 0 : 1).ThenBy(x => x.FullName, StringComparer.Ordinal).FirstOrDefault();
        }

        static Object MakePlaceholder(Type ft, string fieldName, GameObject owner, int level)
        {
            if (ft == typeof(Object) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))
            {
                return null;
            }
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                bool rect = ft == typeof(RectTransform) || (owner != null && owner.transformRef is RectTransform);
                GameObject child = new GameObject(fieldName, true, rect);
                if (owner != null)
                {
                    child.transformRef.parentRef = owner.transformRef;
                    owner.transformRef.children.Add(child.transformRef);
                }
                if (ft == typeof(GameObject))
                {
                    return child;
                }
                if (ft == typeof(Transform) || ft == typeof(RectTransform) || ft == typeof(Component))
                {
                    return child.transformRef;
                }
                Type ct = Concrete(ft);
                if (ct == null)
                {
                    return null;
                }
                Component c = child.AddComponent(ct);
                foreach (Component added in child.components.ToArray())
                {
                    if (!(added is Transform))
                    {
                        Fill(added, child, level, 0);
                    }
                }
                return c;
            }
            Type ot = Concrete(ft);
            if (ot == null)
            {
                return null;
            }
            Object o = typeof(ScriptableObject).IsAssignableFrom(ot) ? ScriptableObject.CreateInstance(ot) : (Object)Activator.CreateInstance(ot, true);
            o.name = fieldName;
            Fill(o, null, level, 0);
            return o;
        }
    }
}
