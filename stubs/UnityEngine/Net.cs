// Stand-in for the Unity engine's WWW, WWWForm, JsonUtility and AndroidJavaObject.
// WWW does real HTTP (and file://) through WebRequest in the background, so the http_proxy
// setting reaches it; JsonUtility hands on to Newtonsoft.Json with Unity's field rules;
// AndroidJavaObject calls the static method of the same name on a C# class of the Java class's
// full name (the plug-in stand-ins in stubs/, loaded from Plugins.dll when no caller has yet).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class WWWForm
    {
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public class WWW : IDisposable
    {
        WebRequest _request;
        volatile bool _done;

        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; }
        public bool isDone { get { return _done; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            responseHeaders = new Dictionary<string, string>();
            bytes = new byte[0];
            new Thread(() => Run(postData, headers ?? new Dictionary<string, string>())) { IsBackground = true }.Start();
        }

        void Run(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                _request = WebRequest.Create(url);
                HttpWebRequest http = _request as HttpWebRequest;
                if (http != null)
                {
                    foreach (var h in headers)
                    {
                        if (h.Key == "User-Agent") http.UserAgent = h.Value;
                        else if (h.Key == "Content-Type") http.ContentType = h.Value;
                        else http.Headers[h.Key] = h.Value;
                    }
                    if (postData != null)
                    {
                        http.Method = "POST";
                        if (http.ContentType == null) http.ContentType = "application/x-www-form-urlencoded";
                        using (Stream s = http.GetRequestStream()) s.Write(postData, 0, postData.Length);
                    }
                }
                using (WebResponse response = _request.GetResponse()) Read(response);
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null)
                {
                    Read(response);
                    error = (int)response.StatusCode + " " + response.StatusDescription;
                    response.Close();
                }
                else
                {
                    error = e.Message;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            _done = true;
        }

        // Headers keyed in upper case as the Android player gives them, with STATUS the status line.
        void Read(WebResponse response)
        {
            var headers = new Dictionary<string, string>();
            HttpWebResponse http = response as HttpWebResponse;
            if (http != null)
            {
                headers["STATUS"] = "HTTP/" + http.ProtocolVersion + " " + (int)http.StatusCode + " " + http.StatusDescription;
                foreach (string key in http.Headers.AllKeys) headers[key.ToUpperInvariant()] = http.Headers[key];
            }
            using (Stream s = response.GetResponseStream())
            using (MemoryStream m = new MemoryStream())
            {
                s.CopyTo(m);
                bytes = m.ToArray();
            }
            responseHeaders = headers;
        }

        public void Dispose()
        {
            WebRequest request = _request;
            if (!_done && request != null) request.Abort();
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings _settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        /// <summary>
        /// Fills public and [SerializeField] fields from the first JSON value; the text ends at a
        /// NUL, as in Unity.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            int nul = json.IndexOf('\0');
            if (nul >= 0) json = json.Substring(0, nul);
            try
            {
                return JsonSerializer.Create(_settings).Deserialize<T>(new JsonTextReader(new StringReader(json)));
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    // Fields of nested class types are filled whether or not those types carry
                    // [Serializable], unlike Unity, which leaves such fields unset.
                    members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }

    public class AndroidJavaObject
    {
        readonly Type _type;

        public AndroidJavaObject(string className, params object[] args)
        {
            // The constructor arguments are ignored here, while Unity passes them to the Java
            // constructor. A class that is not found throws a plain Exception here rather than
            // Unity's AndroidJavaException.
            _type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
                ?? Type.GetType(className + ", Plugins");
            if (_type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            MethodInfo m = _type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public, null, args.Select(a => a.GetType()).ToArray(), null);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return (T)m.Invoke(null, args);
        }
    }
}
