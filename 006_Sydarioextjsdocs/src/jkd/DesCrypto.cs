using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Web;

namespace Sydario.extjs.docs.jkd
{
    public sealed class DesCrypto
    {
        /// <summary>
        /// 向量前缀
        /// </summary>
        private string _ivSeed = au.ns("VwBPAE8AUgBJAEMASABBAE8A");
        /// <summary>
        /// 密钥前缀
        /// </summary>
        private string _keySeed = au.ns("VwBPAE8A");

        /// <summary> 
        /// 加密
        /// </summary> 
        public string Encrypt(string sourceString)
        {
            byte[] btKey = Encoding.Default.GetBytes(_keySeed + au.ns("UgBJAEMASAAwAA=="));
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] inData = Encoding.Default.GetBytes(sourceString);
                byte[] btIV = Encoding.Default.GetBytes(_ivSeed + au.ns("LQBEAEUAUwBLAEUAWQBfAEkAVgA="));
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(btKey, btIV), CryptoStreamMode.Write))
                {
                    cs.Write(inData, 0, inData.Length);
                    cs.FlushFinalBlock();
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 解密
        /// </summary>
        public string Decrypt(string encryptedString)
        {
            byte[] btIV = Encoding.Default.GetBytes(_ivSeed + au.ns("LQBEAEUAUwBLAEUAWQBfAEkAVgA="));
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] btKey = Encoding.Default.GetBytes(_keySeed + au.ns("UgBJAEMASAAwAA=="));
                byte[] inData = Convert.FromBase64String(encryptedString);
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(btKey, btIV), CryptoStreamMode.Write))
                {
                    cs.Write(inData, 0, inData.Length);
                    cs.FlushFinalBlock();
                }
                return Encoding.Default.GetString(ms.ToArray());
            }
        }
    }
}
