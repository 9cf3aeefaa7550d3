// Stand-in for the engine's serializer (UnityEngine): which fields it keeps (public or
// [SerializeField], not [NonSerialized]), how Instantiate copies them (references inside the copy
// point into the copy), and how an asset's JSON description fills them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Decides which fields the serializer keeps, copies them for Instantiate and fills them from
    /// an asset's JSON. Kept fields are those of the type and its bases down to the engine's own
    /// classes that are public or marked SerializeField, and are not non-serialized, readonly or
    /// delegates; the list is cached per type. CopyValue maps engine objects through the given map,
    /// so references inside a copy point into the copy, copies arrays, List&lt;&gt; and
    /// [Serializable] classes member by member, and passes other values on unchanged. Read turns
    /// JSON into a field's type and hands engine objects to the reference callback.
    /// </summary>
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (cache.TryGetValue(type, out fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                }
            }
            return cache[type] = list.ToArray();
        }

        internal static FieldInfo Field(Type type, string name)
        {
            return Fields(type).FirstOrDefault(f => f.Name == name);
        }

        static bool IsPlainData(Type t)
        {
            return t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t);
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            var obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var type = value.GetType();
            if (type.IsArray)
            {
                var src = (Array)value;
                var arr = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), map), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (IsPlainData(type))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        // Filling from an asset's JSON description.

        internal static void Fill(object target, JsonElement fields, Func<JsonElement, Type, object> reference)
        {
            foreach (var p in fields.EnumerateObject())
            {
                var f = Field(target.GetType(), p.Name);
                if (f == null) throw new FormatException(target.GetType().Name + " has no serialized field '" + p.Name + "'");
                f.SetValue(target, Read(p.Value, f.FieldType, reference));
            }
        }

        internal static object Read(JsonElement e, Type type, Func<JsonElement, Type, object> reference)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(type)) return reference(e, type);
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type == typeof(int)) return e.GetInt32();
            if (type == typeof(long)) return e.GetInt64();
            if (type == typeof(float)) return e.GetSingle();
            if (type == typeof(double)) return e.GetDouble();
            if (type.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt32());
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
            {
                var n = e.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            }
            if (type.IsArray)
            {
                var items = e.EnumerateArray().ToList();
                var arr = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(Read(items[i], type.GetElementType(), reference), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in e.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0], reference));
                return list;
            }
            // A type with an implicit conversion from a number (the obscured types).
            var implicitFrom = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type
                                     && (m.GetParameters()[0].ParameterType == typeof(int) || m.GetParameters()[0].ParameterType == typeof(float)));
            if (implicitFrom != null && e.ValueKind == JsonValueKind.Number)
                return implicitFrom.Invoke(null, new[] { Read(e, implicitFrom.GetParameters()[0].ParameterType, reference) });
            var data = Activator.CreateInstance(type, true);
            Fill(data, e, reference);
            return data;
        }
    }
}
