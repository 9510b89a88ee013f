// Replacement of the Unity Socket.IO asset's JSONObject, not the asset: a JSON value on System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SocketIO
{
    public class JSONObject
    {
        public enum Type { OBJECT }

        // Arabic and other non-ASCII text stays as it is, not \u-escaped.
        static readonly JsonSerializerOptions text = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        internal readonly JsonNode node;

        public JSONObject(Type t) => node = new JsonObject();

        internal JSONObject(JsonNode node) => this.node = node;

        public void AddField(string name, string val) => node[name] = val;

        public void AddField(string name, int val) => node[name] = val;

        // null where the field is missing.
        public JSONObject GetField(string name) => node is JsonObject o && o.TryGetPropertyValue(name, out var value) ? new JSONObject(value) : null;

        // The value's JSON text: strings in quotes.
        public override string ToString() => node?.ToJsonString(text) ?? "null";
    }
}
