// Stand-in for SimpleJSON (a small JSON reader): parses with System.Text.Json and reads nodes by key or index.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses a JSON text; an array at the top or anywhere inside comes back as a JSONArray. Invalid JSON throws JsonException.</summary>
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON ?? string.Empty))
                return JSONNode.Wrap(doc.RootElement.Clone());
        }
    }

    public class JSONNode
    {
        internal readonly bool present;
        internal readonly JsonElement element;

        internal JSONNode() { }
        internal JSONNode(JsonElement element) { this.element = element; present = true; }

        internal static JSONNode Wrap(JsonElement e)
        {
            return e.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e);
        }

        bool Is(JsonValueKind kind) { return present && element.ValueKind == kind; }

        /// <summary>An object's member; a missing key or a non-object gives an empty node.</summary>
        public JSONNode this[string key]
        {
            get
            {
                if (key != null && Is(JsonValueKind.Object) && element.TryGetProperty(key, out JsonElement value))
                    return Wrap(value);
                return new JSONNode();
            }
        }

        /// <summary>An array's element; out of range or a non-array gives an empty node.</summary>
        public JSONNode this[int index]
        {
            get
            {
                if (Is(JsonValueKind.Array) && index >= 0 && index < element.GetArrayLength())
                    return Wrap(element[index]);
                return new JSONNode();
            }
        }

        /// <summary>A number (fractions cut toward zero), or a string holding an int; else 0.</summary>
        public int AsInt
        {
            get
            {
                if (Is(JsonValueKind.Number))
                {
                    if (element.TryGetInt32(out int i)) return i;
                    double d = element.GetDouble();
                    return d >= int.MinValue && d <= int.MaxValue ? (int)d : 0;
                }
                if (Is(JsonValueKind.String)
                    && int.TryParse(element.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsed))
                    return parsed;
                return 0;
            }
        }

        /// <summary>A string's value; null for an empty or null node; other kinds give their raw JSON text.</summary>
        public static implicit operator string(JSONNode d)
        {
            if ((object)d == null || !d.present || d.element.ValueKind == JsonValueKind.Null) return null;
            if (d.element.ValueKind == JsonValueKind.String) return d.element.GetString();
            return d.element.GetRawText();
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element) { }

        public int Count { get { return element.GetArrayLength(); } }
    }
}
