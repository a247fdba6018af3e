// Stand-in for the engine (UnityEngine): the engine's serialization rules, used by Instantiate (field copy
// with references into the cloned hierarchy remapped) and by scene loading (blank serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class FieldCopier
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The stand-in's own types (in this assembly) keep their state in plain private fields: all but [NonSerialized] ones are copied.
        internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // A field the engine serializes: public or [SerializeField], not static/const/readonly/[NonSerialized].
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if ((engine && !f.IsDefined(typeof(NonSerializedAttribute), false)) || IsSerialized(f)) yield return f;
                }
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                if (f.DeclaringType == typeof(Transform) || f.DeclaringType == typeof(RectTransform)) continue;
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                object v = f.GetValue(src);
                object nv;
                if (TryCopyValue(v, f.FieldType, map, 0, out nv)) f.SetValue(dst, nv);
            }
        }

        static bool IsPlainSerializableClass(Type t)
        {
            if (t.IsValueType || t.IsAbstract || t.IsInterface || t == typeof(string)) return false;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // Copies one value the way the engine's serializer would; false = leave the target's own value.
        static bool TryCopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return !declared.IsValueType;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return true;
            if (v is Object o)
            {
                Object m;
                if (map != null && map.TryGetValue(o, out m)) result = m;
                return true;
            }
            if (v is Delegate) { result = null; return false; }
            if (depth > 8) return false;
            if (t.IsValueType)
            {
                if (t.Assembly == typeof(object).Assembly || IsEngineType(t)) return true;
                object box = v;
                foreach (FieldInfo f in Fields(t))
                {
                    object nv;
                    if (TryCopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out nv)) f.SetValue(box, nv);
                }
                result = box;
                return true;
            }
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) { result = a.Clone(); return true; }
                Type et = t.GetElementType();
                Array na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object nv;
                    if (TryCopyValue(a.GetValue(i), et, map, depth + 1, out nv)) na.SetValue(nv, i);
                }
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    if (e is Delegate) continue;
                    object nv;
                    if (TryCopyValue(e, et, map, depth + 1, out nv)) nl.Add(nv);
                    else nl.Add(e);
                }
                result = nl;
                return true;
            }
            if (IsPlainSerializableClass(t))
            {
                object n = NewInstance(t);
                if (n == null) return false;
                foreach (FieldInfo f in Fields(t))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object nv;
                    if (TryCopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out nv)) f.SetValue(n, nv);
                }
                result = n;
                return true;
            }
            return false;
        }

        static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (Exception) { return null; }
        }

        // ---------------- scene load: fill what a scene file would have filled ----------------
        // Still-null serialized fields of the game's components: a GameObject or Component type gets a
        // blank child object (with that component; an abstract type gets its nearest concrete subclass), a ScriptableObject a blank instance, an array or
        // list an empty one, a string "", a [Serializable] class a new instance with its own fields filled.
        internal static void FillNullFields(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (IsEngineType(f.DeclaringType) && IsEngineNamespace(f.DeclaringType)) continue;
                if (c.m_destroyed || c.m_gameObject == null) return;
                object v = f.GetValue(c);
                if (v != null)
                {
                    // A [Serializable] struct of the game's holds serialized fields of its own.
                    if (f.FieldType.IsValueType && !IsEngineType(f.FieldType) && f.FieldType.IsDefined(typeof(SerializableAttribute), false))
                    {
                        FillNested(c, v, 1);
                        f.SetValue(c, v);
                    }
                    continue;
                }
                v = BlankValue(c, f, 0);
                if (v != null) f.SetValue(c, v);
            }
        }

        // The engine's own components come wired by the engine; add-on components are filled as the game's.
        static bool IsEngineNamespace(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        static object BlankValue(Component owner, FieldInfo f, int nesting)
        {
            Type t = f.FieldType;
            if (t == typeof(string)) return "";
            if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t == typeof(GameObject))
            {
                GameObject go = new GameObject(f.Name);
                go.transform.SetParent(owner.transform, false);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.ContainsGenericParameters) return null;
                // A part's reference to one of the game's scripts that holds it (on its object or
                // above) points at that holder, as the scene wires a part to its view; any other
                // reference gets its own blank object.
                if (!IsEngineType(f.FieldType))
                    for (Transform up = owner.transform; up != null; up = up.parent)
                        foreach (Component holder in up.gameObject.m_components)
                            if (holder != owner && t.IsAssignableFrom(holder.GetType())) return holder;
                t = Engine.ConcreteComponentType(t);
                if (t == null) return null;
                GameObject go = new GameObject(f.Name);
                go.transform.SetParent(owner.transform, false);
                if (t == typeof(Transform)) return go.transform;
                return go.AddComponent(t);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
                return t.IsAbstract ? null : ScriptableObject.CreateInstance(t);
            if (IsPlainSerializableClass(t))
            {
                // A [Serializable] class's own fields are serialized too: they get blanks of their own.
                object n = NewInstance(t);
                if (n != null) FillNested(owner, n, nesting + 1);
                return n;
            }
            return null;
        }

        // Fills the null serialized fields of a [Serializable] class or (boxed) struct held by owner.
        static void FillNested(Component owner, object holder, int nesting)
        {
            if (nesting > 2) return;
            foreach (FieldInfo nf in Fields(holder.GetType()))
                if (nf.GetValue(holder) == null)
                {
                    object nv = BlankValue(owner, nf, nesting);
                    if (nv != null) nf.SetValue(holder, nv);
                }
        }
    }
}
