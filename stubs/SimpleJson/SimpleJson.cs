// Stand-in for SimpleJson (namespace SimpleJson): DeserializeObject parses JSON text (through
// System.Text.Json) into JsonObject (a string-keyed dictionary), JsonArray (a list), string, long or
// double, bool and null; text that is not JSON throws. JsonObject and JsonArray print as JSON again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() => SimpleJson.SerializeObject(this);
    }

    public class JsonArray : List<object>
    {
        public override string ToString() => SimpleJson.SerializeObject(this);
    }

    public static class SimpleJson
    {
        public static object DeserializeObject(string json)
        {
            try
            {
                using (var doc = JsonDocument.Parse(json ?? ""))
                    return Convert(doc.RootElement);
            }
            catch (JsonException ex) { throw new SerializationException("Invalid JSON string", ex); }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JsonObject();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = Convert(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JsonArray();
                    foreach (var v in e.EnumerateArray()) a.Add(Convert(v));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        internal static string SerializeObject(object value)
        {
            var sb = new StringBuilder();
            Write(sb, value);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            switch (value)
            {
                case null: sb.Append("null"); break;
                case string s: sb.Append(JsonSerializer.Serialize(s)); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case IDictionary<string, object> d:
                    sb.Append('{');
                    bool first = true;
                    foreach (var p in d)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        sb.Append(JsonSerializer.Serialize(p.Key)).Append(':');
                        Write(sb, p.Value);
                    }
                    sb.Append('}');
                    break;
                case System.Collections.IEnumerable list:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (var item in list) { if (!firstItem) sb.Append(','); firstItem = false; Write(sb, item); }
                    sb.Append(']');
                    break;
                case IFormattable f: sb.Append(f.ToString(null, CultureInfo.InvariantCulture)); break;
                default: sb.Append(JsonSerializer.Serialize(value.ToString())); break;
            }
        }
    }
}
