/*
 * Compresses and decompresses data with gzip in two ways. Compress and Decompress return strings
 * from static calls made through one Java object, which is created on first use and shared.
 * CompressBinary and DecompressBinary do the work in managed code with SharpZipLib streams over
 * in-memory buffers.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;

public class GZIPutil {
    private static AndroidJavaObject _gzipPlugin;
    private static string _packageName = "com.jaltavo.gziplib.GZIPLib";

    /// <summary>
    /// Builds the Java object on first access only, so Compress and Decompress use the same
    /// instance from then on.
    /// </summary>
    private static AndroidJavaObject GZIPplugin {
        get {
            if( null == _gzipPlugin ) {
                _gzipPlugin = new AndroidJavaObject( _packageName );
            }
            return _gzipPlugin;
        }
    }

    public static string Compress( byte[] data ) {
        return GZIPplugin.CallStatic<string>( "compress", data );
    }

    public static string Decompress( byte[] data ) {
        string decompressData = GZIPplugin.CallStatic<string>( "decompress", data );
        // Writes the whole decompressed text to the log on every call.
        Debug.Log( "decompressData : " + decompressData );

        return decompressData;
    }

    /// <summary>
    /// Gzip圧縮
    /// </summary>
    public static byte[] CompressBinary( byte[] data ) {
        if( data == null ) {
            return null;
        }

        MemoryStream msi = new MemoryStream();
        var stream = new GZipOutputStream( msi );
        stream.Write( data, 0, data.Length );
        // The gzip stream must be closed before ToArray, because closing is what writes the final
        // gzip data. ToArray still works on a MemoryStream after it has been closed.
        stream.Close();
        msi.Close();

        byte[] buf = msi.ToArray();

        return buf;
    }

    /// <summary>
    /// Gzip解凍
    /// </summary>
    public static byte[] DecompressBinary( byte[] data ) {
        if( data == null ) {
            return null;
        }

        MemoryStream msi = new MemoryStream( data, 0, data.Length );
        var stream = new GZipInputStream( msi );

        MemoryStream mso = new MemoryStream();

        while( true ) {
            var buf = new byte[256];
            var read = stream.Read( buf, 0, 256 );
            if( read > 0 ) {
                mso.Write( buf, 0, read );
            }

            // Reading stops at the first read that returns fewer than 256 bytes. For example, 600
            // bytes of output arrive as 256, 256 and 88, and the loop ends after the third read.
            if( read < 256 ) {
                break;
            }
        }

        stream.Close();
        msi.Close();
        mso.Close();

        return mso.ToArray();
    }
}
