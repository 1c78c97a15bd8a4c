// Stand-ins for the rest of UnityEngine the scripts touch: JsonUtility (fields of [Serializable] classes,
// as Unity maps them), the Android bridge classes (off a device there is no activity: every lookup answers
// null, so the code takes its own not-on-device branches) and UnityEngine.AI's NavMeshAgent (walks straight
// to its destination at its speed; there is no navigation mesh).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            using var doc = JsonDocument.Parse(json);
            return Read(doc.RootElement, type);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
            => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null));

        static void Fill(JsonElement e, object target)
        {
            foreach (var f in Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(target, Read(v, f.FieldType));
        }

        static object Read(JsonElement e, Type t)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt32());
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().ToArray() : new JsonElement[0];
                var a = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Read(items[i], t.GetElementType()), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                if (e.ValueKind == JsonValueKind.Array) foreach (var item in e.EnumerateArray()) l.Add(Read(item, t.GetGenericArguments()[0]));
                return l;
            }
            if (e.ValueKind != JsonValueKind.Object) return t.IsValueType ? Activator.CreateInstance(t) : null;
            object o = Activator.CreateInstance(t, true);
            Fill(e, o);
            return o;
        }

        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }
        static void Write(StringBuilder sb, object v)
        {
            switch (v)
            {
                // A null value is written as null here; Unity's JsonUtility writes no nulls and
                // gives an empty string for a null string field.
                case null: sb.Append("null"); return;
                case string s: sb.Append(JsonSerializer.Serialize(s)); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case Enum en: sb.Append(Convert.ToInt32(en)); return;
                case IFormattable f when v.GetType().IsPrimitive: sb.Append(f.ToString(null, CultureInfo.InvariantCulture)); return;
                case IList l:
                    sb.Append('[');
                    for (int i = 0; i < l.Count; i++) { if (i > 0) sb.Append(','); Write(sb, l[i]); }
                    sb.Append(']');
                    return;
            }
            sb.Append('{');
            bool first = true;
            foreach (var f in Fields(v.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append('"').Append(f.Name).Append("\":");
                Write(sb, f.GetValue(v));
            }
            sb.Append('}');
        }
    }

    public class AndroidJavaObject
    {
        /// <summary>
        /// The constructor, every Call and every field read do nothing here and yield the type's
        /// default, which is null for reference types; Unity forwards them to Java through JNI.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public T Get<T>(string fieldName) => default;
        public T GetStatic<T>(string fieldName) => default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Components the engine ticks each frame after Update (stand-ins that move on their own).</summary>
    internal interface ITicking { void Tick(float dt); }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour, ITicking
    {
        public float speed = 3.5f, angularSpeed = 120f;
        public bool isStopped, updatePosition = true;
        Vector3? target;
        public Vector3 destination { get => target ?? transform.position; set => target = value; }

        void ITicking.Tick(float dt)
        {
            if (!isActiveAndEnabled || isStopped || !target.HasValue || !updatePosition) return;
            Vector3 p = transform.position, to = target.Value;
            to.y = p.y;
            Vector3 next = Vector3.MoveTowards(p, to, speed * dt);
            // The agent faces its heading at once and angularSpeed is never read; Unity turns the
            // agent at that rate.
            if ((to - p).sqrMagnitude > 1E-6f) transform.rotation = Quaternion.LookRotation(to - p);
            transform.position = next;
        }
    }
}
