/*
 * Converts an object's saved fields to plain data and back by reflection. SimpleSerialize and
 * LoadFromDictionary walk the same field list from SavedFields, so the keys one writes are the
 * keys the other reads. ToData and FromData recurse into nested ISerializable values and lists,
 * and FromData is steered by each field's declared type. SaveLocal and LoadFromLocal wrap the
 * interface's Save and Load with MiniJSON and PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// Turns an object's fields (public or [SerializeField], not events) into a string-keyed dictionary
/// and back. Nested ISerializable values become dictionaries, lists become lists, enums their
/// numbers and obscured values their plain numbers. The local save is that dictionary as JSON in
/// PlayerPrefs under a key.
/// </summary>
public static class SerializationExtensions
{
    public static Dictionary<string, object> SimpleSerialize(this ISerializable obj)
    {
        var data = new Dictionary<string, object>();
        foreach (var field in SavedFields(obj.GetType()))
        {
            // Fields are listed from the derived class up, so a same-named base-class field
            // overwrites the derived one's entry.
            data[field.Name] = ToData(field.GetValue(obj));
        }
        return data;
    }

    /// <summary>
    /// Keys missing from the data leave their fields as they are; unknown keys are ignored.
    /// </summary>
    public static void LoadFromDictionary(this ISerializable obj, Dictionary<string, object> data)
    {
        if (data == null)
        {
            return;
        }
        foreach (var field in SavedFields(obj.GetType()))
        {
            object value;
            if (data.TryGetValue(field.Name, out value))
            {
                field.SetValue(obj, FromData(value, field.FieldType));
            }
        }
    }

    public static string SaveLocal(this ISaveable obj, string key)
    {
        // The cast needs the object to implement ISerializable as well, or it throws
        // InvalidCastException; the JSON is returned as written.
        var json = Json.Serialize(((ISerializable)obj).Save());
        PlayerPrefs.SetString(key, json);
        return json;
    }

    public static void LoadFromLocal(this ISaveable obj, string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return;
        }
        // Stored text that does not parse to a JSON object becomes null here and loads nothing.
        var data = Json.Deserialize(PlayerPrefs.GetString(key)) as Dictionary<string, object>;
        if (data != null)
        {
            ((ISerializable)obj).Load(data);
        }
    }

    static IEnumerable<FieldInfo> SavedFields(Type type)
    {
        var engine = typeof(MonoBehaviour).Assembly;
        // Climbs the base classes, stopping at object or at the first class from UnityEngine's
        // assembly, so MonoBehaviour's own fields are never saved; DeclaredOnly lists each field
        // once, private base fields included.
        for (var t = type; t != null && t != typeof(object) && t.Assembly != engine; t = t.BaseType)
        {
            foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsNotSerialized || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)
                    || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                {
                    continue;
                }
                if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                {
                    yield return field;
                }
            }
        }
    }

    static object ToData(object value)
    {
        if (value == null || value is string || value is bool)
        {
            return value;
        }
        if (value is ObscuredInt)
        {
            return (int)(ObscuredInt)value;
        }
        if (value is ObscuredFloat)
        {
            return (float)(ObscuredFloat)value;
        }
        if (value is Enum)
        {
            // An enum becomes a long, e.g. a member of value 2 gives 2L, which FromData turns back
            // through Enum.ToObject.
            return Convert.ToInt64(value);
        }
        // Checked before IList, so a type that is both saves as a dictionary.
        var serializable = value as ISerializable;
        if (serializable != null)
        {
            return serializable.Save();
        }
        var list = value as IList;
        if (list != null)
        {
            var items = new List<object>();
            foreach (var item in list)
            {
                items.Add(ToData(item));
            }
            return items;
        }
        return value;
    }

    static object FromData(object value, Type type)
    {
        if (value == null)
        {
            return null;
        }
        if (type == typeof(string))
        {
            return value.ToString();
        }
        if (type == typeof(ObscuredInt))
        {
            // Integers read back from JSON may arrive as long or double; Convert.ToInt32 takes
            // either, rounding a double and throwing OverflowException past the int range.
            return (ObscuredInt)Convert.ToInt32(value);
        }
        if (type == typeof(ObscuredFloat))
        {
            return (ObscuredFloat)Convert.ToSingle(value);
        }
        if (type.IsEnum)
        {
            // Accepts a member name or a number; a number with no named member still becomes that
            // enum value.
            return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, Convert.ToInt64(value));
        }
        if (typeof(ISerializable).IsAssignableFrom(type))
        {
            // The type needs a parameterless constructor, which may be non-public; a value that is
            // not a dictionary reaches Load as null.
            var item = (ISerializable)Activator.CreateInstance(type, true);
            item.Load(value as Dictionary<string, object>);
            return item;
        }
        if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
        {
            var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var items = new List<object>();
            foreach (var item in (IList)value)
            {
                items.Add(FromData(item, elementType));
            }
            var result = type.IsArray ? (IList)Array.CreateInstance(elementType, items.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < items.Count; i++)
            {
                if (type.IsArray) result[i] = items[i];
                else result.Add(items[i]);
            }
            return result;
        }
        // Other types go through Convert.ChangeType with the invariant culture, e.g. a long 3 into
        // an int field gives 3; a value that is not IConvertible and not already of the field's
        // type throws InvalidCastException.
        return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
