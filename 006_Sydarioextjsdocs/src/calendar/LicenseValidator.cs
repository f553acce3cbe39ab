using System;
using System.Text;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Security.Cryptography;
using System.ServiceProcess;

namespace Sydario.extjs.docs.calendar
{
    public class LicenseValidator
    {

        public LicenseValidator()
        {

        }

        /// <summary>
        /// 加密字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string HashMd5(string str)
        {
            string newstr = FormsAuthentication.HashPasswordForStoringInConfigFile(str, au.ns("bQBkADUA"));
            return newstr;
        }

        /// <summary>
        /// 判断客户端数据安全控件是否启动，没有则启动
        /// </summary>
        private static void EnsureSecurityServiceRunning()
        {
            ServiceController kssvc = new ServiceController(au.ns(""));

            try
            {
                if (kssvc.Status.Equals(ServiceControllerStatus.Stopped) || kssvc.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    kssvc.Start();
                    kssvc.Refresh();
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// 获取机器编码
        /// </summary>
        /// <returns></returns>
        private static string GetMachineCode()
        {
            try
            {
                //启动安全组件
                EnsureSecurityServiceRunning();

                string s1 = HashMd5(ClientMachineInfo.Instance().CpuId);
                string s2 = HashMd5(ClientMachineInfo.Instance().DiskId);
                string s3 = HashMd5(ClientMachineInfo.Instance().MacAddress);
                string s = HashMd5(s1 + s2 + s3);
                string id = string.Format(au.ns("ewAwAH0ALQB7ADEAfQAtAHsAMgB9AC0AewAzAH0A"), s1.Substring(0, 8).Insert(4, au.ns("LQA=")),
                     s2.Substring(0, 8).Insert(4, au.ns("LQA=")), s3.Substring(0, 8).Insert(4, au.ns("LQA=")),
                    s.Substring(0, 8).Insert(4, au.ns("LQA=")));

                return id;

            }
            catch
            {
                return au.ns("bgBvAG4AZQA=");
            }
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <param name="s3"></param>
        /// <param name="s4"></param>
        /// <returns></returns>
        private static bool VerifySignature(string s1, string s2, string s3, string s4)
        {

            string sourceString = HashMd5(HashMd5(s1) + HashMd5(s2) + HashMd5(s3)); //需要加密的密文串
            //下面这行公钥很重要，是唯一对应前面私钥的。格式<RSAKeyValue><Modulus>…</Modulus><Exponent>…</Exponent></RSAKeyValue>
            string publicKey = au.ns("PABSAFMAQQBLAGUAeQBWAGEAbAB1AGUAPgA8AE0AbwBkAHUAbAB1AHMAPgB0AEUAcAB3AFoAeABjAHgAWgBwAHkAbwBXAEsAQQBBAEkAWAB5AE0AOABmADEAYgBPAEwATAA=");
            using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
            {
                //下面这行公钥很重要，是唯一对应前面私钥的。格式<RSAKeyValue><Modulus>…</Modulus><Exponent>…</Exponent></RSAKeyValue>
                publicKey += au.ns("QwBPAHUAUQBrAHMAVwBoADIAVQBYAEkAWABRAG8ARABTAE8ANQB3ADAALwB4AFoAQQBHADMAYQBTAFgANwB6AEwAZgA1AGcAbQAzAHIAeAB0AEwAYwBhAFEANQBhAGsAdQByAGgATABzAFMAcwBEAGkAUAA3AHMARgBqAHEAeQBQADUAUABVADMAVQA1ADgAVwA=");
                publicKey += au.ns("WABBADcATwBoAGIANAA3AHYASABRAHgAMwB5AE8ARABOAFoAVgBmAGoAWQB3ADgAOQBBAHIASwBNAHUAQgBCAE4AOQBGADQAUABRAHkAWQBTAE0AawBKADcASABQAHIATgBVAFIAZABDAHgASgBaAGgARQBMAEUASgBnAEgAUwBoAFkAMwBqADEANgBNAD0APAAvAE0AbwBkAHUAbAB1AHMAPgA8AEUAeABwAG8AbgBlAG4AdAA+AEEAUQBBAEIAPAAvAEUAeABwAG8AbgBlAG4AdAA+ADwALwBSAFMAQQBLAGUAeQBWAGEAbAB1AGUAPgA=");
                //导入公钥
                rsaProvider.FromXmlString(publicKey);
                RSAPKCS1SignatureDeformatter r = new RSAPKCS1SignatureDeformatter(rsaProvider);
                r.SetHashAlgorithm(au.ns("UwBIAEEAMQA="));
                //base64解码
                byte[] rgbSignature = Convert.FromBase64String(s4);
                //进行哈希摘要
                SHA1Managed hash = new SHA1Managed();


                byte[] hashBytes = hash.ComputeHash(System.Text.Encoding.ASCII.GetBytes(sourceString));
                //验证签名和哈希摘要
                if (r.VerifySignature(hashBytes, rgbSignature))
                {
                    return true;
                }

                return false;

            }
        }

        /// <summary>
        /// 验证用户许可证，当用户信息合法时，返回true,否则返回false
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        private static bool ValidateLicense(string[] arr)
        {
            try
            {
                if (arr[0].Length != 39)
                {
                    return false;
                }
                if (arr[1].Length != 39 || arr[1] != GetMachineCode())
                {
                    return false;
                }
                return VerifySignature(arr[0], arr[1], arr[2], arr[4]);

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 验证客户端软件序列号
        /// </summary>
        /// <returns></returns>
        private static bool CheckLicenseFile()
        {
            try
            {
                string strregdata;
                using (StreamReader sr = new StreamReader(HttpContext.Current.Request.PhysicalApplicationPath + au.ns(""), Encoding.GetEncoding(au.ns("VQBUAEYALQA4AA=="))))
                {
                    strregdata = sr.ReadToEnd();
                }

                DesCipher de = new DesCipher();
                strregdata = de.Decrypt(strregdata);
                string[] tmparr = Core.Split(strregdata, au.ns(""));
                return ValidateLicense(tmparr);

            }
            catch
            {

                return false;
            }


        }

        /// <summary>
        /// 标记用户使用许可证标志
        /// </summary>
        /// <returns></returns>
        public static bool IsLicensed()
        {
            return CheckLicenseFile();
        }
    }

}
