/*
 * Encrypts and decrypts strings with AES in CBC mode under fixed key and IV constants, and
 * exchanges the ciphertext as Base64. Encode pads the UTF-8 text to a 16-byte multiple itself, and
 * the cipher then adds its own PKCS7 padding on top. Decode lets the cipher strip its padding,
 * then removes the hand-made one, returning the whole text when that trailing run does not check
 * out. Both methods are static and share only the constants.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class ConnectCode
{
    private const string AesIV = "----------------";
	private const string AES_KEY = "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA";

    private const bool PKCS5 = true;

    /// <summary>
    /// Used only for the manual padding in Encode; the cipher's block size is set separately to 128
    /// bits, the same 16 bytes.
    /// </summary>
    private const int CRYPT_AES_BLOCK_SIZE = 16;

    public static string Encode(string text)
    {
        // AES 暗号化
        //https://msdn.microsoft.com/ja-jp/library/system.security.cryptography.rijndaelmanaged.aspx
        // 暗号文対象文字列をbyte配列に取得
        int strLength = System.Text.Encoding.UTF8.GetBytes(text).Length;

        // 足りない桁数を求める
        // Always 1 to 16, so a length that is an exact multiple of 16 still gets a full block of
        // padding. For example, 5 bytes gives 16 - 5 = 11, so eleven chars of value 11 are
        // appended. 32 bytes gives 16.
        int amari = CRYPT_AES_BLOCK_SIZE - (strLength % CRYPT_AES_BLOCK_SIZE);

        // 桁数調整
        for (int i = 0; i < amari; i++)
        {
            // Each appended char is below 17, which UTF-8 writes as one byte, so the padded byte
            // count is strLength + amari, e.g. 5 + 11 = 16.
            text = text + (char)amari;
        }

        // These settings must match Decode's exactly, or decryption throws or yields garbage.
        System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
        rijndael.BlockSize = 128;
        rijndael.KeySize = 128;
        // Input is already a multiple of 16 here, so PKCS7 adds one more full block, e.g. 16 bytes
        // in gives 32 bytes of ciphertext.
        rijndael.Padding = PaddingMode.PKCS7;
        rijndael.Mode = CipherMode.CBC;
        rijndael.Key = System.Text.Encoding.UTF8.GetBytes(AES_KEY);
        rijndael.IV = System.Text.Encoding.UTF8.GetBytes(AesIV);

        System.Security.Cryptography.ICryptoTransform encryptor = rijndael.CreateEncryptor();

        System.IO.MemoryStream mStream = new System.IO.MemoryStream();
        System.Security.Cryptography.CryptoStream cStream = new System.Security.Cryptography.CryptoStream(mStream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write);

        byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(text);

        cStream.Write(toEncryptArray, 0, toEncryptArray.Length);
        // Writes the final padded block into mStream; without it, ToArray would miss the last
        // block.
        cStream.FlushFinalBlock();

        byte[] enStr = mStream.ToArray();

        // バイナリをBASE64FORMATに変換
        return System.Convert.ToBase64String(enStr);
    }


    /// <summary>
    /// 復号
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string Decode(string text)
    {
        System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
        rijndael.BlockSize = 128;
        rijndael.KeySize = 128;
        rijndael.Padding = PaddingMode.PKCS7;
        rijndael.Mode = CipherMode.CBC;
        rijndael.Key = System.Text.Encoding.UTF8.GetBytes(AES_KEY);
        rijndael.IV = System.Text.Encoding.UTF8.GetBytes(AesIV);

        System.Security.Cryptography.ICryptoTransform decryptor = rijndael.CreateDecryptor();

        // BASE64をバイナリに変換
        byte[] enStr = System.Convert.FromBase64String(text);

        // Buffer is as long as the ciphertext, then cut to the plaintext the stream returns.
        byte[] strDec = new byte[enStr.Length];

        System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(enStr);
        var csDecrypt = new System.Security.Cryptography.CryptoStream(msDecrypt, decryptor, System.Security.Cryptography.CryptoStreamMode.Read);

        // Reads until the stream ends, so the last byte is the manual padding's value.
        int length = 0;
        int read;
        while ((read = csDecrypt.Read(strDec, length, strDec.Length - length)) > 0)
        {
            length += read;
        }
        // strDec now holds the plaintext with PKCS7 already removed but the manual padding still
        // on.
        Array.Resize(ref strDec, length);

        // 最後の一文字を取得して、
        int orgDigit = strDec[strDec.Length - 1];

        // ブロック桁数より大きければ、解読に失敗したと認識
        if (orgDigit > strDec.Length)
        {
            // For example, a last byte of 20 in a 16-byte result returns all 16 bytes decoded
            // unchanged.
            return System.Text.Encoding.UTF8.GetString(strDec);
        }

        // 0x00で埋めてある文字列の判別（CRYPT_AES_PADDING専用）
        int count = 0;
        // Counts trailing bytes equal to orgDigit, stopping at the first mismatch; for 5 bytes of
        // text padded with 11, the last 11 bytes all read 11, so count reaches 11.
        for (int i = 0; i < orgDigit; i++)
        {
            if (orgDigit == strDec[strDec.Length - (i + 1)])
            {
                count++;
            }
            else
            {
                break;
            }
        }

        // Text whose last byte looks like a pad length, but without the full run behind it, is
        // returned whole.
        if (orgDigit != count)
        {
            return System.Text.Encoding.UTF8.GetString(strDec);
        }

        // NULLモードなら、桁数分の文字を削除
        for (int i = 0; i < orgDigit; i++)
        {
            strDec[strDec.Length - (i + 1)] = 0;
        }

        // Only the bytes before the padding are decoded, so the zeroing above never shows in the
        // result.
        return System.Text.Encoding.UTF8.GetString(strDec, 0, strDec.Length - orgDigit);
    }
}
