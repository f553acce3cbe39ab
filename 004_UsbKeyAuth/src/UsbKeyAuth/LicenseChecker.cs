/*
 * Signs and checks a license made of a user name, user id, user count and USB id, using RSA PKCS#1
 * signatures over a SHA1Managed digest. Both sides build the same text: each field is hashed
 * through HashPasswordForStoringInConfigFile with a decoded algorithm name, the four hashes are
 * joined, and a hash of that join is appended. Signing reads its private key from an INI file
 * under the web root. Verification uses the key text in RP, so only signatures made with the
 * matching key pass.
 */
using System;
using System.Text;
using System.Web;
using System.Security.Cryptography;
using System.Web.Security;
using System.IO;

namespace UsbKeyAuth
{
    public class LicenseChecker
    {
        /// <summary>
        /// XML key text that VerifyCore loads with FromXmlString; changing it changes which
        /// signatures Verify accepts.
        /// </summary>
        private string RP =  StringHelper.DecodeBase64("PABSAFMAQQBLAGUAeQBWAGEAbAB1AGUAPgA8AE0AbwBkAHUAbAB1AHMAPgB2AC8ANgBOADAAMgBEADkAeQBuAFUAbwB1ADAASwBIAEUAbQA3AFIAMABlAFAAZQBXAE4AbwA0AEoAQgBwADEAZQA1AEMAMgAxAHoAaQBDADQARQBsAHEAYQAyAGoAagAzAFcAdgBIADgAZAB3AGoAbgArAFoAaABuAG0AMgByAEkAVABiAG4AegBJADMAegBYAHkANwBVAEYAegBLADQAUABnADUATQBHADUAKwBUACsARQBFAEgARAA3AHcAZABzAFgAZQA0ACsARAA4ADMAMQB4AGkATgBmAEQAYwBJAFcAMQBwAGUAYgBkAEMAZABiAEgAcQA0ADgAdABuADQAcAA4AEIAMABjAEUAdgBuAFIAZwBMAGIAdgBSAEYAVwBmAC8AegByAEoAUwBiAFUASABEAEsAVABnAEsAawBVAG8ARwBkAE0AbQBzAFMAKwBDADUAcwA9ADwALwBNAG8AZAB1AGwAdQBzAD4APABFAHgAcABvAG4AZQBuAHQAPgBBAFEAQQBCADwALwBFAHgAcABvAG4AZQBuAHQAPgA8AC8AUgBTAEEASwBlAHkAVgBhAGwAdQBlAD4A");
        /// <summary>
        /// Returns "" when the file is missing or the key is absent, which makes SignCore skip
        /// signing. Otherwise the value must be XML key text that includes the private parts.
        /// </summary>
        private string SP() { 
            string path=HttpContext.Current.Server.MapPath(StringHelper.DecodeBase64("LgAvAFMAUAAuAHQAeAB0AA=="));
            if (!(File.Exists(path))) return "";
            IniFile write=new IniFile();
            write.FilePath=path;
            write.ReadInfo(StringHelper.DecodeBase64(""));
            if (write.GetVal(StringHelper.DecodeBase64("UwBQAA==")) != null) return write.GetVal(StringHelper.DecodeBase64("UwBQAA=="));
            return "";
        }
        private string SignCore(string userName, string userId, string userCount, string usbId) {
            try
            {
                // Field order matters: VerifyCore must join the same hashes in the same order, or
                // the digests differ. The last step hashes the joined string and appends that hash
                // as well.
                string enString = FormsAuthentication.HashPasswordForStoringInConfigFile(userName, StringHelper.DecodeBase64("bQBkADUA"));
                enString += FormsAuthentication.HashPasswordForStoringInConfigFile(userId, StringHelper.DecodeBase64("bQBkADUA"));
                enString += FormsAuthentication.HashPasswordForStoringInConfigFile(userCount, StringHelper.DecodeBase64("bQBkADUA"));
                enString += FormsAuthentication.HashPasswordForStoringInConfigFile(usbId, StringHelper.DecodeBase64("bQBkADUA"));
                enString += FormsAuthentication.HashPasswordForStoringInConfigFile(enString, StringHelper.DecodeBase64("bQBkADUA"));
                string SP1 = SP();
                if (SP1 != "")
                {
                    using (RSACryptoServiceProvider rSA = new RSACryptoServiceProvider())
                    {
                        rSA.FromXmlString(SP1);
                        RSAPKCS1SignatureFormatter signatureFormatter = new RSAPKCS1SignatureFormatter(rSA);
                        signatureFormatter.SetHashAlgorithm(StringHelper.DecodeBase64("UwBIAEEAMQA="));
                        // The text is turned into ASCII bytes and hashed with SHA1Managed. The
                        // formatter signs that precomputed digest, and the signature is returned
                        // as Base64.
                        byte[] rgbHash = System.Text.Encoding.ASCII.GetBytes(enString);
                        SHA1Managed sha = new SHA1Managed();
                        byte[] bCreateSignature = sha.ComputeHash(rgbHash);
                        byte[] SignedHash = signatureFormatter.CreateSignature(bCreateSignature);
                        return Convert.ToBase64String(SignedHash);
                    }
                }
                else { return StringHelper.DecodeBase64(""); }
            }
            catch
            {
                // Any failure, such as bad key XML, returns the decoded fallback text instead of
                // throwing.
                return StringHelper.DecodeBase64("");
            }
        }
        private bool VerifyCore(string userName, string userId, string userCount, string usbId, string signature) {
            try
            {
                string deString = FormsAuthentication.HashPasswordForStoringInConfigFile(userName, StringHelper.DecodeBase64("bQBkADUA"));
                deString += FormsAuthentication.HashPasswordForStoringInConfigFile(userId, StringHelper.DecodeBase64("bQBkADUA"));
                deString += FormsAuthentication.HashPasswordForStoringInConfigFile(userCount, StringHelper.DecodeBase64("bQBkADUA"));
                deString += FormsAuthentication.HashPasswordForStoringInConfigFile(usbId, StringHelper.DecodeBase64("bQBkADUA"));
                deString += FormsAuthentication.HashPasswordForStoringInConfigFile(deString, StringHelper.DecodeBase64("bQBkADUA"));
                string VeVal = RP;
                using (RSACryptoServiceProvider rSA = new RSACryptoServiceProvider())
                {
                    rSA.FromXmlString(VeVal);
                    RSAPKCS1SignatureDeformatter erd = new RSAPKCS1SignatureDeformatter(rSA);
                    erd.SetHashAlgorithm(StringHelper.DecodeBase64("UwBIAEEAMQA="));
                    // Malformed Base64 throws FormatException here, and the catch turns it into
                    // false, as it does for bad key text.
                    byte[] SignedHash = Convert.FromBase64String(signature);
                    SHA1Managed sha = new SHA1Managed();
                    // Swapping two fields, for example userId and userCount, changes the joined
                    // text and therefore the digest, so verification fails.
                    byte[] rgbHash = sha.ComputeHash(System.Text.Encoding.ASCII.GetBytes(deString));
                    if (erd.VerifySignature(rgbHash, SignedHash))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        public string Sign(string userName, string userId, string userCount, string usbId)=> SignCore(userName, userId, userCount, usbId);
        public bool Verify(string userName, string userId, string userCount, string usbId, string signature)=> VerifyCore(userName, userId, userCount, usbId, signature);

    }
}
