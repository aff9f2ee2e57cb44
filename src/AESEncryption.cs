/*
 * Encrypts strings to Base64 text and decrypts them back with AES, using a key and IV derived from
 * the two strings given to the constructor. Both methods hash those strings with the shared MD5
 * instance on every call, so each AES object gets a 16-byte key and a 16-byte IV. The same pair of
 * strings must be used on both sides for decryption to succeed.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// AES加密解密的工具
/// </summary>
public class AESEncryption
{
    private string AESKey;
    private string AESIV;
    private MD5CryptoServiceProvider MD5;
    
    /// <summary>
    /// 建構式
    /// </summary>
    /// <param name="Key">自訂密鑰</param>
    /// <param name="IV">自訂向量</param>
    public AESEncryption(string Key, string IV)
    {
        AESKey = Key;
        AESIV = IV;
        MD5 = new MD5CryptoServiceProvider();
    }

    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="PlainData">明文</param>
    /// <returns>變成密文</returns>
    public string AESEncrypt(string PlainData)
    {
        string CipherData = null;

        // AES加密
        using (RijndaelManaged Crypto = new RijndaelManaged())
        {
            // MD5 always yields 16 bytes, which RijndaelManaged accepts as a 128-bit key; the same
            // 16 bytes fit its default 128-bit block as the IV.
            Crypto.Key = MD5.ComputeHash(Encoding.UTF8.GetBytes(AESKey));
            Crypto.IV = MD5.ComputeHash(Encoding.UTF8.GetBytes(AESIV));

            var Encryptor = Crypto.CreateEncryptor(Crypto.Key, Crypto.IV);
            using (MemoryStream EnData = new MemoryStream())
            {
                using (CryptoStream CryptoStream = new CryptoStream(EnData, Encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter EnCrypt = new StreamWriter(CryptoStream))
                    {
                        EnCrypt.Write(PlainData);
                    }
                    // This is read only after the writer is disposed, because closing it closes
                    // the CryptoStream, which writes the final padded block; an empty input still
                    // gives one 16-byte block, or 24 Base64 characters.
                    CipherData = Convert.ToBase64String(EnData.ToArray());
                }
            }
        }

        return CipherData;
    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="CipherData">密文</param>
    /// <returns>變回明文</returns>
    public string AESDecrypt(string CipherData)
    {
        string PlainData = null;

        // AES解密
        using (RijndaelManaged Crypto = new RijndaelManaged())
        {
            Crypto.Key = MD5.ComputeHash(Encoding.UTF8.GetBytes(AESKey));
            Crypto.IV = MD5.ComputeHash(Encoding.UTF8.GetBytes(AESIV));

            var Decryptor = Crypto.CreateDecryptor(Crypto.Key, Crypto.IV);
            // Input that is not valid Base64 throws here, before any decryption starts.
            using (MemoryStream DeData = new MemoryStream(Convert.FromBase64String(CipherData)))
            {
                using (CryptoStream CryptoStream = new CryptoStream(DeData, Decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader DeCrypt = new StreamReader(CryptoStream))
                    {
                        PlainData = DeCrypt.ReadToEnd();
                    }
                }
            }
        }
        
        return PlainData;
    }
}
