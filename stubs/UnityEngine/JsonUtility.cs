// Stand-in for the engine (UnityEngine): JsonUtility over System.Text.Json, with the engine's field rules
// (public and [SerializeField] fields; enums as numbers; object references as instance ids).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // A top-level array or List comes out here as a JSON array through ToNode's array
            // branch, whereas Unity's ToJson does not serialize a bare array or list and returns
            // "{}".
            JsonNode n = ToNode(obj, obj.GetType(), 0);
            return n == null ? "{}" : n.ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object o = Activator.CreateInstance(type, true);
            using (JsonDocument doc = JsonDocument.Parse(json))
                o = Fill(o, doc.RootElement, 0);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            if (objectToOverwrite.GetType().IsValueType) throw new ArgumentException("Cannot overwrite a value type.");
            using (JsonDocument doc = JsonDocument.Parse(json))
                Fill(objectToOverwrite, doc.RootElement, 0);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            List<Type> chain = new List<Type>();
            for (Type x = t; x != null && x != typeof(object) && x != typeof(Object) && x != typeof(ValueType); x = x.BaseType) chain.Insert(0, x);
            foreach (Type x in chain)
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (FieldCopier.IsSerialized(f) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static JsonNode ToNode(object v, Type declared, int depth)
        {
            if (depth > 10) return null;
            if (v == null)
            {
                if (declared == typeof(string)) return JsonValue.Create("");
                if (declared.IsArray || IsList(declared)) return new JsonArray();
                if (typeof(Object).IsAssignableFrom(declared)) return new JsonObject { ["instanceID"] = 0 };
                if (declared.IsClass && declared.IsDefined(typeof(SerializableAttribute), false) && declared.Assembly != typeof(object).Assembly)
                    return ToNode(Activator.CreateInstance(declared, true), declared, depth);
                return null;
            }
            Type t = v.GetType();
            if (v is string s) return JsonValue.Create(s);
            if (v is bool b) return JsonValue.Create(b);
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
            if (v is float f) return JsonValue.Create(f);
            if (v is double d) return JsonValue.Create(d);
            if (t.IsPrimitive) return v is char c ? JsonValue.Create((int)c) : JsonValue.Create(Convert.ToDecimal(v));
            if (v is Object uo) return new JsonObject { ["instanceID"] = uo.GetInstanceID() };
            if (t.IsArray || IsList(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                JsonArray a = new JsonArray();
                foreach (object e in (IList)v) a.Add(ToNode(e, et, depth + 1));
                return a;
            }
            if (depth > 0 && !t.IsDefined(typeof(SerializableAttribute), false) && !t.IsValueType) return null;
            JsonObject o = new JsonObject();
            foreach (FieldInfo fi in Fields(t))
            {
                JsonNode n = ToNode(fi.GetValue(v), fi.FieldType, depth + 1);
                if (n != null) o[fi.Name] = n;
            }
            return o;
        }

        static object Fill(object target, JsonElement e, int depth)
        {
            if (e.ValueKind != JsonValueKind.Object || depth > 10) return target;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                JsonElement fe;
                if (!e.TryGetProperty(f.Name, out fe)) continue;
                object current = f.GetValue(target);
                object v;
                if (Read(fe, f.FieldType, current, depth + 1, out v)) f.SetValue(target, v);
            }
            return target;
        }

        static bool Read(JsonElement e, Type t, object current, int depth, out object result)
        {
            result = null;
            try
            {
                if (t == typeof(string)) { result = e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.ToString(); return true; }
                if (t == typeof(bool)) { result = e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0); return true; }
                if (t.IsEnum)
                {
                    if (e.ValueKind == JsonValueKind.String) { result = Enum.Parse(t, e.GetString()); return true; }
                    result = Enum.ToObject(t, e.GetInt64());
                    return true;
                }
                if (t.IsPrimitive)
                {
                    if (e.ValueKind != JsonValueKind.Number) return false;
                    if (t == typeof(float)) result = (float)e.GetDouble();
                    else if (t == typeof(double)) result = e.GetDouble();
                    else if (t == typeof(char)) result = (char)e.GetInt32();
                    else result = Convert.ChangeType(e.GetDecimal(), t);
                    return true;
                }
                if (typeof(Object).IsAssignableFrom(t)) return false;
                if (t.IsArray || IsList(t))
                {
                    if (e.ValueKind != JsonValueKind.Array) return false;
                    Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    IList l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                    foreach (JsonElement x in e.EnumerateArray())
                    {
                        object xv;
                        l.Add(Read(x, et, null, depth + 1, out xv) ? xv : (et.IsValueType ? Activator.CreateInstance(et) : null));
                    }
                    if (t.IsArray) { Array arr = Array.CreateInstance(et, l.Count); l.CopyTo(arr, 0); result = arr; }
                    else result = l;
                    return true;
                }
                if (e.ValueKind != JsonValueKind.Object) return false;
                object o = current ?? Activator.CreateInstance(t, true);
                result = Fill(o, e, depth);
                return true;
            }
            catch (Exception) { return false; }
        }
    }
}
