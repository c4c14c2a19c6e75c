/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, turning UTF-8 text into
 * Base64 ciphertext and back. Decrypt only restores text that Encrypt produced with the same key
 * and iv strings.
 */
using UnityEngine;
using System.Text;
using System;
using System.Security.Cryptography;
using System.Security;
class AES{

	public static string kv = "KV_PLACEHOLDER16";
	
	public static string key = "KEY_PLACEHOLDER1";
 
    /// <summary>
    /// The UTF-8 bytes of key and iv are used directly, so key must encode to 16, 24 or 32 bytes
    /// and iv to 16 bytes, or setting Key or IV throws. For example, 5 bytes of text pad to one
    /// 16-byte block and come out as 24 Base64 characters.
    /// </summary>
    public static string Encrypt(string toEncrypt, string key, string iv)
    {
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
        byte[] ivArray = UTF8Encoding.UTF8.GetBytes(iv);
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.IV = ivArray;
        rDel.Mode = CipherMode.CBC;
        rDel.Padding = PaddingMode.PKCS7;
        
        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
     }
 
     public static string Decrypt(string toDecrypt, string key, string iv)
     {
     	
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
        byte[] ivArray = UTF8Encoding.UTF8.GetBytes(iv);
        // Input that is not valid Base64 fails here, before any decryption is attempted.
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
         
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.IV = ivArray;
        rDel.Mode = CipherMode.CBC;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
       
     }
}
