// Stand-in for SimpleJSON (JSON, JSONNode, JSONClass, JSONArray), parsing with System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        public static JSONNode Parse(string aJSON)
        {
            using var doc = JsonDocument.Parse(aJSON, Options);
            return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (var p in e.EnumerateObject()) obj.Items[p.Name] = From(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (var item in e.EnumerateArray()) array.Items.Add(From(item));
                    return array;
                case JsonValueKind.String: return new JSONData(e.GetString(), true);
                case JsonValueKind.Null: return JSONNode.Missing;
                default: return new JSONData(e.GetRawText(), false);
            }
        }
    }

    /// <summary>A node; a missing key or index gives the shared Missing node, which == null, has Value "" and reads as 0/false.</summary>
    public class JSONNode : IEnumerable
    {
        internal static readonly JSONNode Missing = new JSONNode();

        /// <summary>
        /// These indexers only read: SimpleJSON's indexers can also be assigned, and a missing key
        /// there yields a lazy node that adds itself to its parent once it is given a value.
        /// </summary>
        public virtual JSONNode this[string aKey] => Missing;
        public virtual JSONNode this[int aIndex] => Missing;
        public virtual string Value => "";
        public virtual int Count => 0;

        public int AsInt => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : (int)AsFloat;
        public float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        public bool AsBool => bool.TryParse(Value, out var b) ? b : AsFloat != 0;
        public JSONArray AsArray => this as JSONArray;
        public JSONClass AsObject => this as JSONClass;

        public virtual IEnumerator GetEnumerator() { yield break; }

        public static implicit operator string(JSONNode d) => d == null ? null : d.Value;

        public static bool operator ==(JSONNode a, object b)
        {
            if (b is null) return a is null || ReferenceEquals(a, Missing);
            if (a is null) return ReferenceEquals(b, Missing);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => this == obj;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => "null";
    }

    public class JSONData : JSONNode
    {
        readonly string _value;
        readonly bool _quoted;
        public JSONData(string value, bool quoted = true) { _value = value; _quoted = quoted; }
        public override string Value => _value;
        public override string ToString() => _quoted ? JsonSerializer.Serialize(_value) : _value;
    }

    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> Items = new List<JSONNode>();
        public override JSONNode this[int aIndex] => aIndex >= 0 && aIndex < Items.Count ? Items[aIndex] : Missing;
        public override int Count => Items.Count;
        public override IEnumerator GetEnumerator() => Items.GetEnumerator();
        public override string ToString() => "[" + string.Join(",", Items) + "]";
    }

    public class JSONClass : JSONNode
    {
        internal readonly Dictionary<string, JSONNode> Items = new Dictionary<string, JSONNode>();
        public override JSONNode this[string aKey] => Items.TryGetValue(aKey, out var n) ? n : Missing;
        public override int Count => Items.Count;
        public IEnumerable<string> Keys => Items.Keys;
        public override IEnumerator GetEnumerator() => Items.Values.GetEnumerator();
        public override string ToString() => "{" + string.Join(",", Items.Select(p => JsonSerializer.Serialize(p.Key) + ":" + p.Value.ToString())) + "}";
    }
}
