// Stand-in for the asset-bundle manager (namespace AssetBundles) that AssetBundleLoader calls.
// Plain format: under the base URL + platform name + "/" lies a manifest text file named after the
// platform, one bundle name a line; each bundle is a zip file whose entries are its assets.
// Downloads go through WWW, so file:// and http:// both work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;

namespace AssetBundles
{
    public class Utility
    {
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android: return "Android";
                case RuntimePlatform.IPhonePlayer: return "iOS";
                case RuntimePlatform.WebGLPlayer: return "WebGL";
                case RuntimePlatform.WindowsPlayer: return "Windows";
                case RuntimePlatform.OSXPlayer: return "OSX";
                default: return null;
            }
        }
    }

    /// <summary>Stepped by its caller: MoveNext is true until the operation is done.</summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        public bool MoveNext() { return !IsDone(); }
        public void Reset() { }
        public abstract bool IsDone();
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        readonly WWW _www;

        public AssetBundleLoadManifestOperation(WWW www) { _www = www; }

        public override bool IsDone()
        {
            if (!_www.isDone) return false;
            if (_www.error == null && AssetBundleManager.Manifest == null)
            {
                AssetBundleManager.Manifest = _www.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
            }
            return AssetBundleManager.Manifest != null;
        }
    }

    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        readonly string _bundleName;
        readonly string _assetName;
        readonly Type _type;

        public AssetBundleLoadAssetOperation(string bundleName, string assetName, Type type)
        {
            _bundleName = bundleName;
            _assetName = assetName;
            _type = type;
        }

        public override bool IsDone() { return AssetBundleManager.IsDownloaded(_bundleName); }

        /// <summary>The asset of that name in the bundle, or null when the bundle lacks it.</summary>
        public T GetAsset<T>() where T : UnityEngine.Object
        {
            byte[] bundle = AssetBundleManager.GetBundle(_bundleName);
            if (bundle == null) return null;
            using (ZipArchive zip = new ZipArchive(new MemoryStream(bundle), ZipArchiveMode.Read))
            {
                ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => string.Equals(Path.GetFileNameWithoutExtension(e.Name), _assetName, StringComparison.OrdinalIgnoreCase));
                if (entry == null) return null;
                MemoryStream data = new MemoryStream();
                using (Stream s = entry.Open()) s.CopyTo(data);
                return EngineLoop.MakeAsset(_assetName, Path.GetExtension(entry.Name), data.ToArray(), _type) as T;
            }
        }
    }

    public static class AssetBundleManager
    {
        static readonly Dictionary<string, WWW> _downloading = new Dictionary<string, WWW>();
        static readonly Dictionary<string, byte[]> _loaded = new Dictionary<string, byte[]>();
        static readonly Dictionary<string, string> _errors = new Dictionary<string, string>();

        public static string BaseDownloadingURL { get; set; }
        internal static string[] Manifest { get; set; }

        /// <summary>An empty URL means the bundles under StreamingAssets; a new source starts clean.</summary>
        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            if (string.IsNullOrEmpty(absolutePath)) absolutePath = new Uri(Application.streamingAssetsPath).AbsoluteUri;
            if (!absolutePath.EndsWith("/")) absolutePath += "/";
            BaseDownloadingURL = absolutePath + Utility.GetPlatformName() + "/";
            Manifest = null;
            _loaded.Clear();
            _errors.Clear();
            _downloading.Clear();
        }

        public static void SetDevelopmentAssetBundleServer()
        {
            SetSourceAssetBundleURL(string.Empty);
        }

        public static void ClearDownloadingErrors() { _errors.Clear(); }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            return new AssetBundleLoadManifestOperation(new WWW(BaseDownloadingURL + Utility.GetPlatformName()));
        }

        /// <summary>Null when the manifest does not list the bundle.</summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            if (Manifest == null || !Manifest.Contains(assetBundleName))
            {
                Debug.LogError("There is no asset bundle named " + assetBundleName);
                return null;
            }
            if (!_loaded.ContainsKey(assetBundleName) && !_downloading.ContainsKey(assetBundleName))
            {
                _downloading[assetBundleName] = new WWW(BaseDownloadingURL + assetBundleName);
            }
            return new AssetBundleLoadAssetOperation(assetBundleName, assetName, type);
        }

        internal static bool IsDownloaded(string name)
        {
            WWW www;
            if (_loaded.ContainsKey(name) || _errors.ContainsKey(name)) return true;
            if (!_downloading.TryGetValue(name, out www) || !www.isDone) return false;
            _downloading.Remove(name);
            if (www.error != null) _errors[name] = www.error;
            else _loaded[name] = www.bytes;
            www.Dispose();
            return true;
        }

        internal static byte[] GetBundle(string name)
        {
            byte[] bundle;
            return _loaded.TryGetValue(name, out bundle) ? bundle : null;
        }

        public static void UnloadAssetBundle(string assetBundleName) { _loaded.Remove(assetBundleName); }

        public static void CleanDownloadingData(string assetBundleName)
        {
            WWW www;
            if (_downloading.TryGetValue(assetBundleName, out www)) www.Dispose();
            _downloading.Remove(assetBundleName);
            _errors.Remove(assetBundleName);
        }
    }
}
