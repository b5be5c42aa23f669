/*
 * Encrypts strings to Base64 and decrypts them back with one shared, lazily created Rijndael
 * instance. Encrypt and Decrypt both build the key and IV from the caller's key string followed by
 * the device's unique identifier. That text is cut or space-padded to the lengths the algorithm
 * reports. Both are set on the shared instance just before the transform is created, so one key
 * string gives the same key and IV on the same device.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

/// <summary>  
/// 加密/解密算法类  
/// 特性：  
/// 1、支持不同的初始化密码  
/// 2、基于Rijndael算法  
/// </summary>   
public class Crypt
{

    private static SymmetricAlgorithm cryptoService;
    /// <summary>  
    /// Rijindael算法的封装实例  
    /// </summary>  
    private static SymmetricAlgorithm mobjCryptoService
    {
        get
        {
            if (cryptoService == null)
            {
                cryptoService = new RijndaelManaged();
            }
            return cryptoService;
        }

    }
    /// <summary>  
    /// 设置加密初始化密码  
    /// </summary>  
    /// <param name="key">加密初始化密钥</param>  
    public static byte[] GetLegalKey(string key)
    {
        // GenerateKey is called only to read the required key length, 32 bytes at the default
        // 256-bit size; Encrypt or Decrypt later overwrites that generated key. With key "abc",
        // the first 32 characters of "abc" plus the identifier are used.
        string tempKey = key + SystemInfo.deviceUniqueIdentifier;

        //密钥必须是ACSII编码，这样才回避搬迁过程中导致的乱码问题
        mobjCryptoService.GenerateKey();
        byte[] bytTemp = mobjCryptoService.Key;
        int KeyLength = bytTemp.Length;
        if (tempKey.Length > KeyLength) tempKey = tempKey.Substring(0, KeyLength);
        else if (tempKey.Length < KeyLength) tempKey = tempKey.PadRight(KeyLength, ' ');
        // ASCII gives one byte per character, so the byte count equals the padded length;
        // non-ASCII characters become question marks.
        return Encoding.ASCII.GetBytes(tempKey);
    }
    /// <summary>  
    /// 设置加密初始化向量  
    /// </summary>  
    /// <param name="key">加密初始化向量</param>  
    public static byte[] GetLegalIV(string key)
    {
        string tempKey = key + SystemInfo.deviceUniqueIdentifier;
        //密钥必须是ACSII编码，这样才回避搬迁过程中导致的乱码问题
        mobjCryptoService.GenerateIV();
        byte[] bytTemp = mobjCryptoService.IV;
        int IVLength = bytTemp.Length;
        // The IV length is the block size, 16 bytes by default, so a caller key of 16 or more
        // characters yields an IV with no device part.
        if (tempKey.Length > IVLength) tempKey = tempKey.Substring(0, IVLength);
        else if (tempKey.Length < IVLength) tempKey = tempKey.PadRight(IVLength, ' ');
        return Encoding.ASCII.GetBytes(tempKey);
    }
    /// <summary>  
    /// 加密方法  
    /// </summary>  
    /// <param name="Source">待加密的串</param>  
    /// <returns>经过加密的串</returns>  
    public static string Encrypt(string Source, string key = "")
    {
        byte[] bytIn = UTF8Encoding.UTF8.GetBytes(Source);
        MemoryStream ms = new MemoryStream();

        mobjCryptoService.Key = GetLegalKey(key);
        mobjCryptoService.IV = GetLegalIV(key);
        ICryptoTransform ct = mobjCryptoService.CreateEncryptor();
        CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
        cs.Write(bytIn, 0, bytIn.Length);
        // FlushFinalBlock writes the padded last block; without it the output would be too short
        // to decrypt.
        cs.FlushFinalBlock();
        ms.Close();
        byte[] bytOut = ms.ToArray();
        return Convert.ToBase64String(bytOut);
    }
    /// <summary>  
    /// 解密方法  
    /// </summary>  
    /// <param name="Source">待解密的串</param>  
    /// <returns>经过解密的串</returns>  
    public static string Decrypt(string Source, string key = "")
    {
        // Expects Base64 from Encrypt with the same key string on a device with the same
        // identifier; bad Base64 or a mismatched key can make this throw.
        byte[] bytIn = Convert.FromBase64String(Source);
        MemoryStream ms = new MemoryStream(bytIn, 0, bytIn.Length);
        mobjCryptoService.Key = GetLegalKey(key);
        mobjCryptoService.IV = GetLegalIV(key);
        ICryptoTransform ct = mobjCryptoService.CreateDecryptor();
        CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Read);
        StreamReader sr = new StreamReader(cs);
        return sr.ReadToEnd();
    }
}
