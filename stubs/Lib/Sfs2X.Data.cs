// Stand-in for the SmartFox client's data classes (Sfs2X.Entities.Data): SFSObject and SFSArray,
// keyed values that travel to and from the stand-in server as plain JSON.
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
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutBool(string key, bool val);
        string GetUtfString(string key);
        int GetInt(string key);
        long GetLong(string key);
        bool GetBool(string key);
        ISFSArray GetSFSArray(string key);
        string ToJson();
    }

    public interface ISFSArray
    {
        int Size();
        string GetUtfString(int index);
        int GetInt(int index);
        ISFSObject GetSFSObject(int index);
    }

    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance() { return new SFSObject(); }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public void PutUtfString(string key, string val) { data[key] = val; }
        public void PutInt(string key, int val) { data[key] = val; }
        public void PutLong(string key, long val) { data[key] = val; }
        public void PutBool(string key, bool val) { data[key] = val; }

        public string GetUtfString(string key) { return data.TryGetValue(key, out object v) ? (string)v : null; }
        public int GetInt(string key) { return data.TryGetValue(key, out object v) ? Convert.ToInt32(v) : 0; }
        public long GetLong(string key) { return data.TryGetValue(key, out object v) ? Convert.ToInt64(v) : 0; }
        public bool GetBool(string key) { return data.TryGetValue(key, out object v) && (bool)v; }
        public ISFSArray GetSFSArray(string key) { return data.TryGetValue(key, out object v) ? (ISFSArray)v : null; }

        public string ToJson()
        {
            StringBuilder sb = new StringBuilder();
            Write(new JsonWriter(sb), this);
            return sb.ToString();
        }

        public static SFSObject NewFromJsonData(string json) { return (SFSObject)FromJson(JsonMapper.ToObject(json)); }

        internal static object FromJson(JsonData j)
        {
            if (j == null) return null;
            if (j.IsObject)
            {
                SFSObject o = new SFSObject();
                foreach (string k in j.Keys) o.data[k] = FromJson(j[k]);
                return o;
            }
            if (j.IsArray)
            {
                SFSArray a = new SFSArray();
                for (int i = 0; i < j.Count; i++) a.items.Add(FromJson(j[i]));
                return a;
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
                case SFSArray a:
                    w.WriteArrayStart();
                    foreach (object item in a.items) Write(w, item);
                    w.WriteArrayEnd();
                    break;
            }
        }
    }

    public class SFSArray : ISFSArray
    {
        internal readonly List<object> items = new List<object>();

        public int Size() { return items.Count; }
        public string GetUtfString(int index) { return (string)items[index]; }
        public int GetInt(int index) { return Convert.ToInt32(items[index]); }
        public ISFSObject GetSFSObject(int index) { return (ISFSObject)items[index]; }
    }
}
