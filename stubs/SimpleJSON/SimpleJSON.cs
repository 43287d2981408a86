// SimpleJSON: a small working replacement for the JSON library the scripts use (own code, not the
// library's): parse, index by key and position, Value, AsInt/AsDouble/AsBool, Keys, Childs, Count, build and
// serialize.
// A missing key gives a node that compares equal to null and reads as "" / 0 / false.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace SimpleJSON {

    public enum JSONNodeType { Array, Object, String, Number, NullValue, Boolean, None }

    public abstract class JSONNode {
        public abstract JSONNodeType Tag { get; }

        public virtual JSONNode this[int index] { get { return null; } set { } }
        /// <summary>
        /// On a string, number, bool or null node a key gives a null-like node here, whose Value is
        /// "" and whose assignments go nowhere; SimpleJSON gives null itself, so reading .Value
        /// through it throws there.
        /// </summary>
        public virtual JSONNode this[string key] { get { return new JSONLazyCreator(this, key); } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        public virtual IEnumerable<string> Keys { get { yield break; } }

        public virtual void Add(string key, JSONNode item) { }
        public virtual void Add(JSONNode item) { Add("", item); }

        public virtual int AsInt {
            get { double d = AsDouble; return (int)d; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual double AsDouble {
            get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0.0; }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }
        public virtual bool AsBool {
            get {
                if (bool.TryParse(Value, out bool b)) return b;
                // Differs from SimpleJSON, which is true for any non-empty text that is not a
                // bool: here "0" and "abc" give false, and only text that parses to a non-zero
                // number, such as "1" or "2.5", gives true.
                return !string.IsNullOrEmpty(Value) && AsDouble != 0.0;
            }
            set { Value = value ? "true" : "false"; }
        }

        public override string ToString() { StringBuilder sb = new StringBuilder(); Write(sb); return sb.ToString(); }

        internal abstract void Write(StringBuilder sb);

        internal static void WriteString(StringBuilder sb, string s) { sb.Append(JsonSerializer.Serialize(s)); }

        public static implicit operator JSONNode(string s) { return s == null ? (JSONNode)JSONNull.Instance : new JSONString(s); }
        public static implicit operator string(JSONNode d) { return ReferenceEquals(d, null) ? null : d.Value; }
        public static implicit operator JSONNode(int n) { return new JSONNumber(n); }
        public static implicit operator JSONNode(long n) { return new JSONNumber(n); }
        public static implicit operator JSONNode(double n) { return new JSONNumber(n); }
        public static implicit operator JSONNode(float n) { return new JSONNumber(n); }
        public static implicit operator JSONNode(bool b) { return new JSONBool(b); }

        public static bool operator ==(JSONNode a, object b) {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = ReferenceEquals(a, null) || a is JSONNull || a is JSONLazyCreator;
            bool bNull = b == null || b is JSONNull || b is JSONLazyCreator;
            if (aNull && bNull) return true;
            return !aNull && a.Equals(b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static JSONNode Parse(string json) {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true })) return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    JSONObject o = new JSONObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o.Add(p.Name, From(p.Value));
                    return o;
                case JsonValueKind.Array:
                    JSONArray a = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray()) a.Add(From(item));
                    return a;
                case JsonValueKind.String: return new JSONString(e.GetString());
                case JsonValueKind.Number: return new JSONNumber(e.GetRawText());
                case JsonValueKind.True: return new JSONBool(true);
                case JsonValueKind.False: return new JSONBool(false);
                default: return JSONNull.Instance;
            }
        }
    }

    public static class JSON {
        public static JSONNode Parse(string json) { return JSONNode.Parse(json); }
    }

    public class JSONObject : JSONNode {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
        public override int Count { get { return items.Count; } }
        /// <summary>
        /// Childs and Keys are copies, so the object can be changed while they are walked;
        /// SimpleJSON yields straight from its dictionary, where such a change throws.
        /// </summary>
        public override IEnumerable<JSONNode> Childs { get { return items.Select(i => i.Value).ToList(); } }
        public override IEnumerable<string> Keys { get { return items.Select(i => i.Key).ToList(); } }

        public override JSONNode this[string key] {
            get {
                int i = items.FindIndex(p => p.Key == key);
                return i >= 0 ? items[i].Value : new JSONLazyCreator(this, key);
            }
            set { Add(key, value); }
        }

        public override JSONNode this[int index] {
            get { return index >= 0 && index < items.Count ? items[index].Value : null; }
            set { if (index >= 0 && index < items.Count) items[index] = new KeyValuePair<string, JSONNode>(items[index].Key, value); }
        }

        public override void Add(string key, JSONNode item) {
            item = item ?? JSONNull.Instance;
            int i = key == null ? -1 : items.FindIndex(p => p.Key == key);
            if (i >= 0) items[i] = new KeyValuePair<string, JSONNode>(key, item);
            else items.Add(new KeyValuePair<string, JSONNode>(key ?? Guid.NewGuid().ToString(), item));
        }

        internal override void Write(StringBuilder sb) {
            sb.Append('{');
            for (int i = 0; i < items.Count; i++) {
                if (i > 0) sb.Append(',');
                WriteString(sb, items[i].Key);
                sb.Append(':');
                items[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override int Count { get { return items.Count; } }
        public override IEnumerable<JSONNode> Childs { get { return items.ToList(); } }

        public override JSONNode this[int index] {
            get { return index >= 0 && index < items.Count ? items[index] : new JSONLazyCreator(this, null); }
            set { if (index >= 0 && index < items.Count) items[index] = value; else items.Add(value); }
        }

        public override JSONNode this[string key] { get { return new JSONLazyCreator(this, key); } set { Add(value); } }

        public override void Add(string key, JSONNode item) { items.Add(item ?? JSONNull.Instance); }

        internal override void Write(StringBuilder sb) {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++) {
                if (i > 0) sb.Append(',');
                items[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONString : JSONNode {
        string data;
        public JSONString(string data) { this.data = data; }
        public override JSONNodeType Tag { get { return JSONNodeType.String; } }
        public override string Value { get { return data; } set { data = value; } }
        internal override void Write(StringBuilder sb) { WriteString(sb, data); }
    }

    public class JSONNumber : JSONNode {
        /// <summary>
        /// Kept as text, so Value returns the digits exactly as parsed, keeping a 19-digit id
        /// intact; SimpleJSON holds a double, which rounds such numbers. Text that is not a number
        /// is written out as 0.
        /// </summary>
        string text;
        internal JSONNumber(string raw) { text = raw; }
        public JSONNumber(double value) { text = value.ToString("R", CultureInfo.InvariantCulture); }
        public JSONNumber(long value) { text = value.ToString(CultureInfo.InvariantCulture); }
        public override JSONNodeType Tag { get { return JSONNodeType.Number; } }
        public override string Value { get { return text; } set { text = value; } }
        internal override void Write(StringBuilder sb) {
            sb.Append(double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? text : "0");
        }
    }

    public class JSONBool : JSONNode {
        bool data;
        public JSONBool(bool data) { this.data = data; }
        public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }
        public override string Value { get { return data ? "true" : "false"; } set { bool.TryParse(value, out data); } }
        public override bool AsBool { get { return data; } set { data = value; } }
        internal override void Write(StringBuilder sb) { sb.Append(Value); }
    }

    public class JSONNull : JSONNode {
        public static readonly JSONNull Instance = new JSONNull();
        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
        internal override void Write(StringBuilder sb) { sb.Append("null"); }
    }

    /// <summary>What a missing key gives: null-like when read; assigning a value through it adds the key to the parent.</summary>
    internal class JSONLazyCreator : JSONNode {
        readonly JSONNode parent;
        readonly string key;
        JSONNode made;

        public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }

        public override JSONNodeType Tag { get { return JSONNodeType.None; } }

        T Make<T>(T node) where T : JSONNode {
            made = node;
            if (parent is JSONLazyCreator lazy) lazy.MakeObject().Add(key, node);
            else if (parent is JSONArray) parent.Add(node);
            else parent.Add(key, node);
            return node;
        }

        JSONNode MakeObject() { return made ?? Make(new JSONObject()); }

        public override JSONNode this[string k] {
            get { return made != null ? made[k] : new JSONLazyCreator(this, k); }
            set { MakeObject()[k] = value; }
        }

        public override JSONNode this[int index] {
            get { return made != null ? made[index] : new JSONLazyCreator(this, null); }
            set { (made ?? Make(new JSONArray())).Add(value); }
        }

        public override void Add(string k, JSONNode item) { MakeObject().Add(k, item); }

        public override string Value { get { return made != null ? made.Value : ""; } set { Make(new JSONString(value)); } }

        internal override void Write(StringBuilder sb) { if (made != null) made.Write(sb); else sb.Append("null"); }
    }
}
