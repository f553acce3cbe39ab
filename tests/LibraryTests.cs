using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void IniFileReadsASectionAndWritesAKey()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "[a]\r\nk=1\r\n// note\r\n[b]\r\nk=2 // two\r\nm=3\r\n");
        var ini = new pelvetor.IniFile(path);
        ini.ReadInfo("b");
        Assert.Equal("2", ini.GetVal("k"));
        Assert.Equal(new[] { "k=2", "m=3" }, ini.GetArr());
        ini.WriteInfo("a");
        ini.SetVal("k", "9");
        ini.ReadInfo("a");
        Assert.Equal("9", ini.GetVal("k"));
        ini.ReadInfo("b");
        Assert.Equal("3", ini.GetVal("m"));
        File.Delete(path);
    }

    [Fact]
    public void UserIdIsFourGroupsOfHashedMachineParts()
    {
        Assert.Equal("202CB962AC59075B964B07152D234B70", WooUserReg.Common.MD5("123"));
        string id = WooUserReg.Common.GetUserID();
        Assert.Matches("^([0-9A-F]{4}-){7}[0-9A-F]{4}$", id);
        Assert.Equal(id, WooUserReg.Common.GetUserID());
    }

    [Fact]
    public void CommonEncodesChecksAndPages()
    {
        Assert.Equal("'O''Brien'", pelvetor.fenmetec.common.SqlEncode("O'Brien"));
        Assert.Equal("ab", pelvetor.fenmetec.common.QueryEncode("a;' b|"));
        Assert.Equal("a<br>\nb", pelvetor.fenmetec.common.LongTextEncode("a\r\nb"));
        Assert.True(pelvetor.fenmetec.common.CharsCheck("abc"));
        Assert.False(pelvetor.fenmetec.common.CharsCheck("abc1"));
        Assert.True(pelvetor.fenmetec.common.CharsCheck2("abc1"));
        Assert.False(pelvetor.fenmetec.common.CharsCheck2("a_1"));
        Assert.Equal(3, pelvetor.fenmetec.common.GetTotalPage(21, 10));
        Assert.Equal(2, pelvetor.fenmetec.common.GetTotalPage(20, 10));
        Assert.Equal(3, pelvetor.fenmetec.common.GetNowPage("9", 3));
        Assert.Equal(1, pelvetor.fenmetec.common.GetNowPage("x", 3));
    }

    [Fact]
    public void UsbKeyRunsTheReaderToolFromItsFolder()
    {
        // stubs/UsbKeyTool stands in for the tool, copied under the name HelloWorld starts.
        string tool = (Path.GetDirectoryName(typeof(UsbKeyAuth.UsbKey).Assembly.CodeBase) + StringHelper.DecodeBase64("XAB0AGUAcwB0ADIALgBlAHgAZQA=")).Substring(5);
        File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/UsbKeyTool/bin/Debug/net48/UsbKeyTool.exe"), tool, true);
        Assert.Equal("pid=7 pin=1234\n" + tool, new UsbKeyAuth.UsbKey().HelloWorld("7", "1234"));
        Assert.Equal("no pin" + tool, new UsbKeyAuth.UsbKey().HelloWorld("7", ""));
    }

    [Fact]
    public void LicenseCheckerSignsWithTheCallersKeyAndVerifiesOnlyItsOwn()
    {
        // Sign reads the private key from SP.txt in the site's folder (section "[]", key SP); none ships, so one is made here.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        var rsa = new RSACryptoServiceProvider(1024);
        while (rsa.ToXmlString(true).Contains("//")) rsa = new RSACryptoServiceProvider(1024); // the ini reader cuts "//" comments
        File.WriteAllText(Path.Combine(dir, "SP.txt"), "[]\r\nSP=" + rsa.ToXmlString(true) + "\r\n");
        var checker = new UsbKeyAuth.LicenseChecker();
        Assert.Equal("", checker.Sign("user", "1", "5", "usb")); // no site, no key
        Directory.CreateDirectory(Path.Combine(dir, "bin"));
        foreach (string dll in new[] { "Tests.dll", "UsbKeyAuth.dll", "pelvetor.dll" })
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(dir, "bin", dll));
        string signature = ((SiteSigner)ApplicationHost.CreateApplicationHost(typeof(SiteSigner), "/", dir)).Sign("user", "1", "5", "usb");
        string hashes = "";
        foreach (string field in new[] { "user", "1", "5", "usb" }) hashes += FormsAuthentication.HashPasswordForStoringInConfigFile(field, "md5");
        hashes += FormsAuthentication.HashPasswordForStoringInConfigFile(hashes, "md5");
        Assert.True(rsa.VerifyData(Encoding.ASCII.GetBytes(hashes), "SHA1", System.Convert.FromBase64String(signature)));
        // Verify holds the product's own public key: a signature from any other key is refused, as is a broken one.
        Assert.False(checker.Verify("user", "1", "5", "usb", signature));
        Assert.False(checker.Verify("user", "1", "5", "usb", "x"));
        var db = (UsbKeyAuth.DataBase)FormatterServices.GetUninitializedObject(typeof(UsbKeyAuth.DataBase));
        Assert.True(db.checkUserId("usb", "usb"));
        Assert.False(db.checkUserId("usb", "other"));
    }
}

// Signs inside an ASP.NET site, where LicenseChecker finds its key file.
public class SiteSigner : System.MarshalByRefObject
{
    public string Sign(string userName, string userId, string userCount, string usbId)
    {
        HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default.aspx", "", new StringWriter()));
        return new UsbKeyAuth.LicenseChecker().Sign(userName, userId, userCount, usbId);
    }
}
