// Stand-in for Mono.Android's Org.Json (org.json): JSON objects and arrays over System.Text.Json, with org.json's
// rules (parse errors and missing names throw JSONException; values read as strings are converted).
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Org.Json
{
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message) { }
    }

    public class JSONObject : Java.Lang.Object
    {
        readonly JsonObject obj;
        public JSONObject() { obj = new JsonObject(); }
        internal JSONObject(JsonObject o) { obj = o; }
        public JSONObject(string json) { obj = Parse(json) as JsonObject ?? throw new JSONException("Value " + json + " cannot be converted to JSONObject"); }
        internal static JsonNode Parse(string json)
        {
            try { return JsonNode.Parse(json); } catch (JsonException e) { throw new JSONException(e.Message); }
        }
        public int Length() => obj.Count;
        public bool Has(string name) => obj.ContainsKey(name);
        /// <summary>Names of the members, or null when there are none (as org.json does).</summary>
        public JSONArray Names() => obj.Count == 0 ? null : new JSONArray(new JsonArray(obj.Select(p => (JsonNode)JsonValue.Create(p.Key)).ToArray()));
        JsonNode Get(string name) => obj.TryGetPropertyValue(name, out var v) ? v : throw new JSONException("No value for " + name);
        public string GetString(string name) => JSONArray.AsString(Get(name));
        public int GetInt(string name) => (int)GetDouble(name);
        public long GetLong(string name) => (long)GetDouble(name);
        /// <summary>
        /// Reads go through TryGetValue&lt;double&gt;, which fails for a value stored by Put(int)
        /// or Put(long), and for one stored by JSONArray.Put(int). Reading such a value back
        /// therefore throws JSONException here, unlike org.json, which returns the number. Parsed
        /// numbers also pass through double, so GetLong loses digits beyond 2^53, where org.json
        /// keeps a long exact.
        /// </summary>
        public double GetDouble(string name) => JSONArray.AsDouble(Get(name), name);
        public bool GetBoolean(string name) => Get(name) is JsonValue v && (v.TryGetValue(out bool b) ? b : v.TryGetValue(out string s) && bool.TryParse(s, out b) ? b : throw new JSONException(name + " is not a boolean")) ;
        public JSONObject GetJSONObject(string name) => Get(name) is JsonObject o ? new JSONObject(o) : throw new JSONException(name + " is not a JSONObject");
        public JSONObject Put(string name, string value) { obj[name] = value; return this; }
        public JSONObject Put(string name, int value) { obj[name] = value; return this; }
        public JSONObject Put(string name, long value) { obj[name] = value; return this; }
        public JSONObject Put(string name, double value) { obj[name] = value; return this; }
        public JSONObject Put(string name, bool value) { obj[name] = value; return this; }
        /// <summary>
        /// Stores a copy, so later changes to value do not show in this object, unlike org.json,
        /// which keeps the object itself. A null value throws NullReferenceException here, where
        /// org.json removes the name.
        /// </summary>
        public JSONObject Put(string name, JSONObject value) { obj[name] = JsonNode.Parse(value.ToString()); return this; }
        public JSONObject Put(string name, JSONArray value) { obj[name] = JsonNode.Parse(value.ToString()); return this; }
        public override string ToString() => obj.ToJsonString();
    }

    public class JSONArray : Java.Lang.Object
    {
        readonly JsonArray arr;
        public JSONArray() { arr = new JsonArray(); }
        internal JSONArray(JsonArray a) { arr = a; }
        public JSONArray(string json) { arr = JSONObject.Parse(json) as JsonArray ?? throw new JSONException("Value " + json + " cannot be converted to JSONArray"); }
        public int Length() => arr.Count;
        JsonNode Get(int i) => i >= 0 && i < arr.Count ? arr[i] : throw new JSONException("Index " + i + " out of range [0.." + arr.Count + ")");
        public string GetString(int index) => AsString(Get(index));
        public int GetInt(int index) => (int)AsDouble(Get(index), index.ToString());
        public double GetDouble(int index) => AsDouble(Get(index), index.ToString());
        public JSONObject GetJSONObject(int index) => Get(index) is JsonObject o ? new JSONObject(o) : throw new JSONException("Value at " + index + " is not a JSONObject");
        public JSONArray Put(string value) { arr.Add(value); return this; }
        public JSONArray Put(int value) { arr.Add(value); return this; }
        public JSONArray Put(JSONObject value) { arr.Add(JsonNode.Parse(value.ToString())); return this; }
        public override string ToString() => arr.ToJsonString();

        internal static string AsString(JsonNode v) => v == null ? "null" : v is JsonValue jv && jv.TryGetValue(out string s) ? s : v.ToJsonString();
        internal static double AsDouble(JsonNode v, string name)
        {
            if (v is JsonValue jv)
            {
                if (jv.TryGetValue(out double d)) return d;
                if (jv.TryGetValue(out string s) && double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) return d;
            }
            throw new JSONException("Value at " + name + " is not a number");
        }
    }
}
