// Stand-in for Unity's serialization and Object.Instantiate (Unity engine): which fields are serialized, and cloning a hierarchy with its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Unity's rule: public non-static non-readonly fields without [NonSerialized], or [SerializeField] fields,
    // of a type Unity can serialize.
    internal static class SerializedMembers
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> typeCache = new Dictionary<Type, bool>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] found;
            if (fieldCache.TryGetValue(type, out found))
            {
                return found;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Auto-property backing fields are always skipped here, so a property marked
                    // [field: SerializeField] is not copied by this stub, whereas Unity serializes
                    // such backing fields.
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name.StartsWith("<"))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    if (!IsSerializableType(f.FieldType))
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            found = list.ToArray();
            fieldCache[type] = found;
            return found;
        }

        internal static bool IsSerializableType(Type t)
        {
            bool ok;
            if (typeCache.TryGetValue(t, out ok))
            {
                return ok;
            }
            typeCache[t] = false;
            ok = Compute(t);
            typeCache[t] = ok;
            return ok;
        }

        static bool Compute(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                return t.GetArrayRank() == 1 && !e.IsArray && !IsList(e) && IsSerializableType(e);
            }
            if (IsList(t))
            {
                Type e = t.GetGenericArguments()[0];
                return !e.IsArray && !IsList(e) && IsSerializableType(e);
            }
            if (t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            string ns = t.Namespace ?? "";
            if (ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Newtonsoft"))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static bool IsPlainClass(Type t)
        {
            return t.IsClass && !t.IsArray && !IsList(t) && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && IsSerializableType(t);
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType)
            {
                return Activator.CreateInstance(t);
            }
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                return ctor.Invoke(null);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject;
            if (src == null && original is Component)
            {
                src = ((Component)original).gameObject;
            }
            if (src == null)
            {
                return ClonePlain(original);
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
            }
            root.name = src.name + "(Clone)";

            Vector3 srcWorldPos = src.transformRef.position;
            Quaternion srcWorldRot = src.transformRef.rotation;
            Vector3 srcWorldScale = src.transformRef.lossyScale;
            Transform rt = root.transformRef;
            if (!Object.IsNull(parent))
            {
                rt.parentRef = parent;
                parent.children.Add(rt);
            }
            if (pos.HasValue)
            {
                rt.position = pos.Value;
                rt.rotation = rot ?? Quaternion.identity;
            }
            else if (rt.parentRef != null && worldStays)
            {
                rt.position = srcWorldPos;
                rt.rotation = srcWorldRot;
                Vector3 ps = rt.parentRef.lossyScale;
                rt.localScale = new Vector3(ps.x == 0 ? 0 : srcWorldScale.x / ps.x, ps.y == 0 ? 0 : srcWorldScale.y / ps.y, ps.z == 0 ? 0 : srcWorldScale.z / ps.z);
            }

            bool intoAsset = rt.parentRef != null && rt.parentRef.go.asset;
            if (!intoAsset)
            {
                foreach (GameObject g in AllOf(root))
                {
                    g.asset = false;
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
                    {
                        mb.registered = true;
                        PlayerLoop.behaviours.Add(mb);
                    }
                }
                if (rt.parentRef == null)
                {
                    PlayerLoop.AddRoot(root);
                }
                if (root.IsLive)
                {
                    PlayerLoop.Activate(root);
                }
            }
            return map[original];
        }

        static IEnumerable<GameObject> AllOf(GameObject g)
        {
            yield return g;
            foreach (Transform ch in g.transformRef.children.ToArray())
            {
                foreach (GameObject d in AllOf(ch.go))
                {
                    yield return d;
                }
            }
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, true, src.transformRef is RectTransform);
            go.activeSelfFlag = src.activeSelfFlag;
            go.tag = src.tag;
            go.layer = src.layer;
            go.transformRef.CopyFrom(src.transformRef);
            map[src] = go;
            map[src.transformRef] = go.transformRef;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform ch in src.transformRef.children)
            {
                if (ch.go.destroyed)
                {
                    continue;
                }
                GameObject cg = CloneTree(ch.go, map, pairs);
                cg.transformRef.parentRef = go.transformRef;
                go.transformRef.children.Add(cg.transformRef);
            }
            return go;
        }

        static Object ClonePlain(Object original)
        {
            if (original is Material)
            {
                Material m = new Material((Material)original);
                m.name = original.name + "(Clone)";
                return m;
            }
            MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            Object copy = (Object)mc.Invoke(original, null);
            copy.instanceId = Object.NewInstanceId();
            copy.destroyed = false;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedMembers.SerializedFields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null plain-class field stays null in the clone, unlike Unity, whose serializer
            // fills a null field of a serializable class type with a new default instance, so
            // after Unity's Instantiate such a field is not null.
            if (v == null)
            {
                return null;
            }
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            // The copy is built from the value's runtime type, so a subclass instance keeps its
            // subclass and extra fields; Unity's default serialization works from the field's
            // declared type and drops the subclass part, leaving a base-class instance in the
            // clone.
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal)
            {
                return v;
            }
            if (depth > 10)
            {
                return null;
            }
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (SerializedMembers.IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    copy.Add(CopyValue(e, map, depth + 1));
                }
                return copy;
            }
            if (!SerializedMembers.IsSerializableType(t))
            {
                return v;
            }
            object inst = t.IsValueType ? v : SerializedMembers.NewInstance(t);
            foreach (FieldInfo f in SerializedMembers.SerializedFields(t))
            {
                f.SetValue(inst, CopyValue(f.GetValue(v), map, depth + 1));
            }
            return inst;
        }
    }
}
