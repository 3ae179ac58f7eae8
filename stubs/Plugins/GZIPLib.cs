// Stand-in for the Android gzip plug-in (Java class com.jaltavo.gziplib.GZIPLib) that GZIPutil
// reaches through AndroidJavaObject: the same static methods, doing the real work in C#.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace com.jaltavo.gziplib
{
    public class GZIPLib
    {
        /// <summary>Unpacks gzip data to UTF-8 text.</summary>
        public static string decompress(byte[] data)
        {
            using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>Packs data to gzip and gives it as Base64 text.</summary>
        public static string compress(byte[] data)
        {
            MemoryStream packed = new MemoryStream();
            using (GZipStream gzip = new GZipStream(packed, CompressionMode.Compress))
            {
                gzip.Write(data, 0, data.Length);
            }
            return Convert.ToBase64String(packed.ToArray());
        }
    }
}
