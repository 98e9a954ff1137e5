/*
 * Encrypts a string with DES into Base64 text and decrypts it back, using one password for both
 * the key and the IV. Both methods turn the password into UTF-8 bytes and fit them to the DES
 * sizes with ResizeBytesArray. The data then goes through a CryptoStream, and DecryptString turns
 * any exception into an empty string.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace FMClient
{
    public partial class comCrypt
    {
        public comCrypt()
        { 
        }
/// <summary>
        /// 将字符串加密并转换为Base64
        /// </summary>
        /// <param name="str">要加密的字符串</param>
        /// <param name="key">加密的密码,不超过8字符</param>
        /// <returns>加密后转换为Base64类型的字符串</returns>
        public string EncryptString(string str, string key)
        {
            Byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(str);//加入数据到Byte类型变量
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();//声明对称加密,密钥和向量均由密码生成
            Byte[] byteKey = System.Text.Encoding.UTF8.GetBytes(key);
            // DES keys are 8 bytes, so a password of "abc" gives 3 bytes plus five zero bytes, and
            // a longer one is cut to its first 8 UTF-8 bytes.
            des.Key = ResizeBytesArray(byteKey, des.Key.Length);
            // The IV comes from the same bytes, so the same text and password always give the same
            // Base64 output.
            des.IV = ResizeBytesArray(byteKey, des.IV.Length);
            MemoryStream ms = new MemoryStream();//声明内存映象
            ICryptoTransform encrypt = des.CreateEncryptor();//加密类
            CryptoStream cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write);//用变量连接加密类映像和内存映像
            cs.Write(inputBytes, 0, inputBytes.Length);//启动加密过程
            // FlushFinalBlock writes the last padded block into ms, so ms.ToArray must come after
            // it.
            cs.FlushFinalBlock();
            Byte[] outputBytes = ms.ToArray();//返回加密后的Byte数组
            cs.Close();//关闭加密类
            ms.Close();//关闭内存映像
            return Convert.ToBase64String(outputBytes); ;//将加密后的Byte类型变量转为字符串
        }
        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="str">要解密的字符串</param>
        /// <param name="key">解密密码,不超过8字符</param>
        /// <returns>返回解密后的字符串, 空字符串 : 密钥不正确或要解密的原始字符串不为Base64类型</returns>
        public string DecryptString(string str, string key)
        {
            string decStr;
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                Byte[] byteKey = System.Text.Encoding.UTF8.GetBytes(key);
                des.Key = ResizeBytesArray(byteKey, des.Key.Length);
                des.IV = ResizeBytesArray(byteKey, des.IV.Length);
                Byte[] inputBytes = Convert.FromBase64String(str);
                MemoryStream ms = new MemoryStream(inputBytes);
                ICryptoTransform decrypt = des.CreateDecryptor();
                CryptoStream cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Read);
                StreamReader sr = new StreamReader(cs, System.Text.Encoding.UTF8);
                decStr = sr.ReadToEnd();//返回解密后的字符串
                sr.Close();
                cs.Close();
                ms.Close();
            }
            catch 
            {
                // Bad Base64, a wrong key that breaks the padding, or any other exception lands
                // here, giving the same result as decrypting an encrypted empty string.
                decStr = "";
            }
            return decStr;
        }
        /// <summary>
        /// 将密码的Byte数组截取或以0补足为DES所需的长度
        /// </summary>
        private Byte[] ResizeBytesArray(Byte[] bytes, int newSize)
        {
            // Array.Resize copies into a new array and zero-fills the rest, so the caller's
            // byteKey keeps its length and can be resized again for the IV.
            Array.Resize(ref bytes, newSize);
            return bytes;
        }

    }
}
