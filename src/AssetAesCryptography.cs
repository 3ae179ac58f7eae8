/*
 * Encrypts and decrypts byte arrays with Rijndael in CBC mode with PKCS7 padding. The key and IV
 * are the UTF-8 bytes of the two string constants. Encrypt and Decrypt set up the cipher the same
 * way, so Decrypt reverses Encrypt only while these settings and constants stay unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class AssetAesCryptography
{
  /// <summary>
  /// Each constant is 32 single-byte characters, so UTF-8 turns it into 32 bytes (256 bits), which
  /// matches KeySize and BlockSize; the cipher rejects a key or IV of another length.
  /// </summary>
  const string AesInitVector = "hogehogehogehogehogehogehogehoge";
  const string AesKey = "piyopiyopiyopiyopiyopiyopiyopiyo";

  const int BlockSize = 256;
  const int KeySize = 256;

  public static byte[] Encrypt(byte[] binData)
  {
    RijndaelManaged rijndael = new RijndaelManaged();
    rijndael.Padding = PaddingMode.PKCS7;
    rijndael.Mode = CipherMode.CBC;
    rijndael.KeySize = KeySize;
    rijndael.BlockSize = BlockSize;

    byte[] key = System.Text.Encoding.UTF8.GetBytes (AesKey);
    byte[] iv = System.Text.Encoding.UTF8.GetBytes (AesInitVector);

    ICryptoTransform encryptor = rijndael.CreateEncryptor(key, iv);

    MemoryStream encryptStream = new System.IO.MemoryStream();
    CryptoStream cryptStream = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write);

    cryptStream.Write(binData, 0, binData.Length);

    // Writes the last padded block. PKCS7 always pads, so with a 32-byte block, 10 bytes of input
    // become 32 bytes of output and 32 bytes of input become 64.
    cryptStream.FlushFinalBlock();
    byte[] encryptData = encryptStream.ToArray();

    return encryptData;
  }

  public static byte[] Decrypt(byte[] binData)
  {
    RijndaelManaged rijndael = new RijndaelManaged();
    rijndael.Padding = PaddingMode.PKCS7;
    rijndael.Mode = CipherMode.CBC;
    rijndael.KeySize = KeySize;
    rijndael.BlockSize = BlockSize;

    byte[] key = System.Text.Encoding.UTF8.GetBytes (AesKey);
    byte[] iv = System.Text.Encoding.UTF8.GetBytes (AesInitVector);

    ICryptoTransform decryptor = rijndael.CreateDecryptor(key, iv);

    // The buffer is as long as the ciphertext; it is read until the stream ends and then cut to
    // the plaintext's length.
    byte[] deData = new Byte[binData.Length];

    MemoryStream decryptStream = new MemoryStream(binData);
    CryptoStream cryptStream = new CryptoStream(decryptStream, decryptor, CryptoStreamMode.Read);

    int length = 0;
    int read;
    // Read may return fewer bytes than asked for, so the loop keeps reading until it returns 0;
    // padding is removed, so length ends up smaller than the ciphertext.
    while ((read = cryptStream.Read(deData, length, deData.Length - length)) > 0)
    {
      length += read;
    }
    Array.Resize(ref deData, length);

    return deData;
  }
}
