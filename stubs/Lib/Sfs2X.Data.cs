// Stand-in for the SmartFox client's data classes (Sfs2X.Entities.Data): SFSObject, ISFSObject and
// ISFSArray; keyed values that travel to and from the stand-in server as plain JSON.
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        void PutUtfString(string key, string val);
        void PutLong(string key, long val);
        string GetUtfString(string key);
        int GetInt(string key);
        long GetLong(string key);
        bool GetBool(string key);
        string ToJson();
    }

    /// <summary>
    /// It has no members here, unlike the SmartFox ISFSArray, which has a size and typed get and
    /// add methods.
    /// </summary>
    public interface ISFSArray
    {
    }

    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public void PutUtfString(string key, string val) { data[key] = val; }
        public void PutLong(string key, long val) { data[key] = val; }

        public string GetUtfString(string key) { return data.TryGetValue(key, out object v) ? (string)v : null; }
        public int GetInt(string key) { return data.TryGetValue(key, out object v) ? Convert.ToInt32(v) : 0; }
        public long GetLong(string key) { return data.TryGetValue(key, out object v) ? Convert.ToInt64(v) : 0; }
        public bool GetBool(string key) { return data.TryGetValue(key, out object v) && (bool)v; }

        public string ToJson()
        {
            StringBuilder sb = new StringBuilder();
            Write(new JsonWriter(sb), this);
            return sb.ToString();
        }

        internal static object FromJson(JsonData j)
        {
            if (j == null) return null;
            if (j.IsObject)
            {
                SFSObject o = new SFSObject();
                foreach (string k in j.Keys) o.data[k] = FromJson(j[k]);
                return o;
            }
            if (j.IsString) return (string)j;
            if (j.IsBoolean) return (bool)j;
            if (j.IsInt) return (int)j;
            if (j.IsLong) return (long)j;
            return (double)j;
        }

        internal static void Write(JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.Write(null); break;
                case string s: w.Write(s); break;
                case bool b: w.Write(b); break;
                case int i: w.Write(i); break;
                case long l: w.Write(l); break;
                case double d: w.Write(d); break;
                case SFSObject o:
                    w.WriteObjectStart();
                    foreach (KeyValuePair<string, object> kv in o.data) { w.WritePropertyName(kv.Key); Write(w, kv.Value); }
                    w.WriteObjectEnd();
                    break;
            }
        }
    }
}
