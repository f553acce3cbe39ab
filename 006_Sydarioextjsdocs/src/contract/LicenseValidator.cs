using System;
using System.Text;
using System.Security.Cryptography;
using System.Security;
using System.IO;
using System.Management;
using System.ServiceProcess;
using Sydario.extjs.docs.jkd;

namespace Sydario.extjs.docs.contract
{
  public class LicenseValidator
    {
      private static string ComputeHash(string str)
      {
          string pwd = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(str, au.ns("bQBkADUA"));
          return pwd;
      }

      private static void EnsureServiceRunning()
      {
          ServiceController appSerController = new ServiceController("");
          try
          {
              if (appSerController.Status.Equals(ServiceControllerStatus.Stopped) || appSerController.Status.Equals(ServiceControllerStatus.StopPending))
              {
                  appSerController.Start();
                  appSerController.Refresh();
              }
          }
          catch {
          }
      }
      
      private static string GetMachineCode()
      {
          try
          {
              EnsureServiceRunning();
              string rcode = ComputeHash(MachineInfo.Instance().ProcessorId);
              string mcode = ComputeHash(MachineInfo.Instance().DiskModel);
              string hcode = ComputeHash(MachineInfo.Instance().MacAddress);
              string xcode = ComputeHash(rcode + mcode + hcode);

              string code = String.Format(au.ns("ewAwAH0ALQB7ADEAfQAtAHsAMgB9AC0AewAzAH0A"), rcode.Substring(0, 8).Insert(4, au.ns("LQA=")), mcode.Substring(0, 8).Insert(4, au.ns("LQA=")), hcode.Substring(0, 8).Insert(4, au.ns("LQA=")), xcode.Substring(0, 8).Insert(4, au.ns("LQA=")));

              return code;
          }
          catch
          {
              return au.ns("bgBvAG4AZQA=");
          }
      }

      private static bool VerifyLicenseSignature(string s1, string s2, string s3, string s4)
      {
          string s = ComputeHash(ComputeHash(s1) + ComputeHash(s2) + ComputeHash(s3));
          string publicKey = au.ns("PABSAFMAQQBLAGUAeQBWAGEAbAB1AGUAPgA8AE0AbwBkAHUAbAB1AHMAPgB0AEUAcAB3AFoAeABjAHgAWgBwAHkAbwBXAEsAQQBBAEkAWAB5AE0AOABmADEAYgBPAEwATAA=");
          using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
          {
              publicKey += au.ns("QwBPAHUAUQBrAHMAVwBoADIAVQBYAEkAWABRAG8ARABTAE8ANQB3ADAALwB4AFoAQQBHADMAYQBTAFgANwB6AEwAZgA1AGcAbQAzAHIAeAB0AEwAYwBhAFEANQBhAGsAdQByAGgATABzAFMAcwBEAGkAUAA3AHMARgBqAHEAeQBQADUAUABVADMAVQA1ADgAVwA=");
              publicKey += au.ns("WABBADcATwBoAGIANAA3AHYASABRAHgAMwB5AE8ARABOAFoAVgBmAGoAWQB3ADgAOQBBAHIASwBNAHUAQgBCAE4AOQBGADQAUABRAHkAWQBTAE0AawBKADcASABQAHIATgBVAFIAZABDAHgASgBaAGgARQBMAEUASgBnAEgAUwBoAFkAMwBqADEANgBNAD0APAAvAE0AbwBkAHUAbAB1AHMAPgA8AEUAeABwAG8AbgBlAG4AdAA+AEEAUQBBAEIAPAAvAEUAeABwAG8AbgBlAG4AdAA+ADwALwBSAFMAQQBLAGUAeQBWAGEAbAB1AGUAPgA=");
              rsa.FromXmlString(publicKey);
              RSAPKCS1SignatureDeformatter f = new RSAPKCS1SignatureDeformatter(rsa);
              f.SetHashAlgorithm(au.ns("UwBIAEEAMQA="));

              byte[] rgbSignature = Convert.FromBase64String(s4);
              SHA1Managed sha = new SHA1Managed();
              byte[] toSign = sha.ComputeHash(System.Text.Encoding.ASCII.GetBytes(s));
              if (f.VerifySignature(toSign, rgbSignature))
                  return true;
              else
                  return false;
          }
      }

      private static bool ValidateLicense(string[] arr)
      {
          try
          {
              if (arr[0].Length != 39) return false;
              if (arr[1].Length != 39 || arr[1] != GetMachineCode()) return false;

              return VerifyLicenseSignature(arr[0], arr[1], arr[2], arr[4]);         
          }
          catch {
              return false;
          }
      }

      private static bool ReadLicenseFile()
      {
          try
          {
              using (StreamReader sr = new StreamReader(System.Web.HttpContext.Current.Request.PhysicalApplicationPath + "view\\file\\Config.set", System.Text.Encoding.GetEncoding(au.ns("VQBUAEYALQA4AA=="))))
              {
                  string detail = sr.ReadToEnd();

                  DesCrypto des3 = new DesCrypto();
                  detail = des3.Decrypt(detail);

                  string[] s = Core.Split(detail, "");
                  return ValidateLicense(s);
              }
          }
          catch {
              return false;
          }
      }

      public static bool IsValid()
      {           
          return ReadLicenseFile();
      }
    }
}
