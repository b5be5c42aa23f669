/*
 * Wraps DES with a key and IV kept as strings and turned into bytes with Encoding.Default on every
 * call. Encrypt and Decrypt work on strings and carry the ciphertext as Base64; on any error they
 * log and return an empty string. The file methods read the whole input first and then write the
 * result, letting exceptions reach the caller. Key must be set before use, and both Key and IV
 * must encode to the 8 bytes DES expects, or building the transform throws.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;

namespace VelteLix {

	/// <summary>
	///加密算法
	/// </summary>
	public sealed class  GameDES
	{
	    /// <summary>
	    /// Default IV. A value set through the IV property applies to every later call on this
	    /// instance.
	    /// </summary>
	    private string iv = "1234asdf";
	    private string key = string.Empty;
	    public GameDES()
	    {
	    }
	    
	    public string IV
	    {
	        get { return iv; }
	        set { iv = value;}
	    }
	    
	    public string Key
	    {
	        get { return key; }
	        set { key = value; }
	    }
	    
	    /// <summary>
	    /// 加密字符串
	    /// </summary>
	    /// <param name="sourceString"></param>
	    /// <returns></returns>
	    public string Encrypt(string sourceString)
	    {
	        try
	        {
	            byte[] btKey = System.Text.Encoding.Default.GetBytes(key);
	            byte[] btIV = System.Text.Encoding.Default.GetBytes(iv);
	            // A new provider is made per call, so calls share no cipher state beyond the key
	            // and IV strings.
	            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
	            using (MemoryStream ms = new MemoryStream())
	            {
	                byte[] inData = System.Text.Encoding.Default.GetBytes(sourceString);
	                try
	                {
	                    using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(btKey, btIV), CryptoStreamMode.Write))
	                    {
	                        cs.Write(inData, 0, inData.Length);
	                        // FlushFinalBlock writes the padded last block into ms before it is
	                        // read. Without it the output would lack its final block.
	                        cs.FlushFinalBlock();
	                    }
	                    // The ciphertext is returned as Base64, the form Decrypt expects.
	                    return Convert.ToBase64String(ms.ToArray());
	                }
	                catch 
	                { 
	                    throw; 
	                }
	            }
	        }
	        catch (Exception ex)
	        {
	            // Any failure, including a bad key or IV length, ends here. Callers see only an
	            // empty string and a log line.
	            Debug.Log("Encode Message Error:" + ex.Message);
	        }
	        
	        return string.Empty;
	    }
	    
	    /// <summary>
	    /// 解密字符串
	    /// </summary>
	    /// <param name="encryptedString"></param>
	    /// <returns></returns>
	    public string Decrypt(string encryptedString)
	    {
	        try
	        {
	            byte[] btKey = System.Text.Encoding.Default.GetBytes(key);
	            byte[] btIV = System.Text.Encoding.Default.GetBytes(iv);
	            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
	            using (MemoryStream ms = new MemoryStream())
	            {
	                // The input must be valid Base64, or FromBase64String throws and the method
	                // logs the input and returns string.Empty.
	                byte[] inData = Convert.FromBase64String(encryptedString);
	                try
	                {
	                    using (CryptoStream cs = new CryptoStream(ms, DES.CreateDecryptor(btKey, btIV), CryptoStreamMode.Write))
	                    {
	                        cs.Write(inData, 0, inData.Length);
	                        cs.FlushFinalBlock();
	                    }
	                    // The plaintext bytes are decoded with Encoding.Default, the same encoding
	                    // Encrypt used to turn the source string into bytes.
	                    return System.Text.Encoding.Default.GetString(ms.ToArray());
	                }
	                catch 
	                { 
	                    throw; 
	                }
	            }
	        }
	        catch (Exception ex)
	        {
	            Debug.Log("Decode Message:" + encryptedString + " Error:" + ex.Message);
	        }
	        
	        return string.Empty;
	    }
	    
	    /// <summary>
	    /// 加密文件
	    /// </summary>
	    /// <param name="sourceFile"></param>
	    /// <param name="destFile"></param>
	    public void EncryptFile(string sourceFile, string destFile)
	    {
	        // A missing source throws FileNotFoundException here, before the destination is
	        // created or truncated.
	        if (!File.Exists(sourceFile))
	        {
	            throw new FileNotFoundException("指定的文件路径不存在！", sourceFile);
	        }
	        
	        byte[] btKey = System.Text.Encoding.Default.GetBytes(key);
	        byte[] btIV = System.Text.Encoding.Default.GetBytes(iv);
	        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
	        // The whole file is read into memory before the destination is opened with
	        // FileMode.Create. This lets the one-argument overload work in place, because
	        // truncation happens only after the data is held.
	        byte[] inData = File.ReadAllBytes(sourceFile);
	        using (FileStream fout = new FileStream(destFile, FileMode.Create, FileAccess.Write))
	        {
	
	            try
	            {
	                // A wrong key or IV length throws while the encryptor is built. The exception
	                // passes up after finally closes fout, when the destination has already been
	                // created or truncated.
	                using (CryptoStream cs = new CryptoStream(fout, des.CreateEncryptor(btKey, btIV), CryptoStreamMode.Write))
	                {
	
	                    cs.Write(inData, 0, inData.Length);
	                    cs.FlushFinalBlock();
	
	                }
	            }
	            catch
	            {
	                throw;
	
	            }
	            finally
	            {
	
	                fout.Close();
	
	            }
	        }
	    }
	
	    /// <summary>
	    /// 加密文件
	    /// </summary>
	    /// <param name="sourceFile"></param>
	    public void EncryptFile(string sourceFile)
	    {
	
	        // Overwrites sourceFile with its own ciphertext, relying on the read-before-truncate
	        // order above.
	        this.EncryptFile(sourceFile, sourceFile);
	
	    }
	    
	
	    /// <summary>
	    /// 解密文件
	    /// </summary>
	    /// <param name="sourceFile"></param>
	    /// <param name="destFile"></param>
	    public void DecryptFile(string sourceFile, string destFile)
	    {
	        if (!File.Exists(sourceFile))
	        {
	            throw new FileNotFoundException("指定的文件路径不存在！", sourceFile);
	        }
	        
	        byte[] btKey = System.Text.Encoding.Default.GetBytes(key);
	        byte[] btIV = System.Text.Encoding.Default.GetBytes(iv);
	        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
	        byte[] inData = File.ReadAllBytes(sourceFile);
	        using (FileStream fout = new FileStream(destFile, FileMode.Create, FileAccess.Write))
	        {
	            try
	            {
	                // Data not encrypted with the same key and IV usually fails the padding check
	                // at FlushFinalBlock, and that exception reaches the caller.
	                using (CryptoStream cs = new CryptoStream(fout, des.CreateDecryptor(btKey, btIV), CryptoStreamMode.Write))
	                {
	
	                    cs.Write(inData, 0, inData.Length);
	                    cs.FlushFinalBlock();
	
	                }
	            }
	            catch
	            {
	                throw;
	
	            }
	            finally
	            {
	                fout.Close();
	            }
	
	        }
	    }
	
	    /// <summary>
	    /// 解密文件
	    /// </summary>
	    /// <param name="sourceFile"></param>
	    public void DecryptFile(string sourceFile)
	    {
	        // Replaces the file with its plaintext in place, in the same way as the one-argument
	        // EncryptFile.
	        this.DecryptFile(sourceFile, sourceFile);
	    }
	}

}
