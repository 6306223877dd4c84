// Stand-in for the LitJson copy bundled with the SmartFox client (namespace SFSLitJson): a thin
// adapter that hands parsing and reading on to the served LitJson package.
namespace SFSLitJson
{
    public class JsonData
    {
        private readonly LitJson.JsonData data;

        internal JsonData(LitJson.JsonData data) { this.data = data; }

        public JsonData this[string key] { get { return new JsonData(data[key]); } }
        public JsonData this[int index] { get { return new JsonData(data[index]); } }
        public int Count { get { return data.Count; } }

        public static explicit operator int(JsonData d) { return (int)d.data; }
        public static explicit operator long(JsonData d) { return (long)d.data; }
        public static explicit operator double(JsonData d) { return (double)d.data; }
        public static explicit operator bool(JsonData d) { return (bool)d.data; }
        public static explicit operator string(JsonData d) { return (string)d.data; }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json) { return new JsonData(LitJson.JsonMapper.ToObject(json)); }
    }
}
