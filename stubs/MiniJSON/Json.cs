// Stand-in for MiniJSON (Facebook.MiniJSON.Json), handing on to
// System.Text.Json: objects become Dictionary<string, object>, arrays List<object>, whole numbers
// long, other numbers double; anything else is written as its string.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Null when the text is not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray()) list.Add(Read(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream)) Write(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Unlike MiniJSON, which writes an enum as its name in a string and any IEnumerable that
        /// is not a list as its ToString text, this writes an enum as its number and every
        /// IEnumerable as an array.
        /// </summary>
        static void Write(Utf8JsonWriter w, object value)
        {
            if (value == null) w.WriteNullValue();
            else if (value is string) w.WriteStringValue((string)value);
            else if (value is bool) w.WriteBooleanValue((bool)value);
            else if (value is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (value is IEnumerable)
            {
                w.WriteStartArray();
                foreach (var item in (IEnumerable)value) Write(w, item);
                w.WriteEndArray();
            }
            else if (value is float || value is double || value is decimal)
                w.WriteRawValue(System.Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong)
                w.WriteNumberValue(System.Convert.ToInt64(value));
            else if (value is System.Enum) w.WriteNumberValue(System.Convert.ToInt64(value));
            else w.WriteStringValue(value.ToString());
        }
    }
}
