using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Sydario.extjs.docs.calendar
{
    public sealed class DesCipher
    {
        private string _ivPrefix = au.ns("VwBPAE8AUgBJAEMASABBAE8A");
        private string _keyPrefix = au.ns("VwBPAE8A");

        public DesCipher()
        {

        }

        /// <summary>
        /// 加密内容
        /// </summary>
        /// <param name="sourceString"></param>
        /// <returns></returns>
        public string Encrypt(string sourceString)
        {
            byte[] btKey = Encoding.Default.GetBytes(_keyPrefix + au.ns("UgBJAEMASAAwAA=="));
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] inData = Encoding.Default.GetBytes(sourceString);
                byte[] btIV = Encoding.Default.GetBytes(_ivPrefix + au.ns("LQBEAEUAUwBLAEUAWQBfAEkAVgA="));

                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(btKey, btIV), CryptoStreamMode.Write))
                {
                    cs.Write(inData, 0, inData.Length);
                    cs.FlushFinalBlock();
                }

                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 对内容解密
        /// </summary>
        /// <param name="encryptedString"></param>
        /// <returns></returns>
        public string Decrypt(string encryptedString)
        {
            byte[] btIV = Encoding.Default.GetBytes(_ivPrefix + au.ns("LQBEAEUAUwBLAEUAWQBfAEkAVgA="));
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] inData = Encoding.Default.GetBytes(_keyPrefix + au.ns("UgBJAEMASAAwAA=="));
                byte[] encryptedData = Convert.FromBase64String(encryptedString);
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(inData, btIV), CryptoStreamMode.Write))
                {
                    cs.Write(encryptedData, 0, encryptedData.Length);
                    cs.FlushFinalBlock();
                }

                return Encoding.Default.GetString(ms.ToArray());
            }
        }

    }
}
