// SimpleJSON replacement on System.Text.Json: what src/Assets calls.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => new(JsonDocument.Parse(text).RootElement);
    }

    public class JSONNode(JsonElement element)
    {
        internal JsonElement element = element;

        /// <summary>
        /// JsonElement.GetProperty throws KeyNotFoundException for a missing key, where SimpleJSON
        /// returns a placeholder node.
        /// </summary>
        public JSONNode this[string key] => new(element.GetProperty(key));
        public JSONNode this[int index] => new(element[index]);
        public JSONArray AsArray => new(element);

        public static implicit operator string(JSONNode node) => node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
        public static explicit operator int(JSONNode node) => node.element.GetInt32();
    }

    public class JSONArray(JsonElement element) : JSONNode(element)
    {
        public int Count => this.element.GetArrayLength();
    }
}
