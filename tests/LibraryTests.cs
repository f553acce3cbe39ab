using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Security;
using Xunit;

// The example site and DataTests share the table ht_lb.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LibraryTests
{
    [Fact]
    public void IniFileReadsASectionAndWritesAKey()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "[a]\r\nk=1\r\n// note\r\n[b]\r\nk=2 // two\r\nm=3\r\nu=x?u=1\r\n");
        var ini = new pelvetor.IniFile(path);
        ini.ReadInfo("b");
        Assert.Equal("2", ini.GetVal("k"));
        Assert.Equal("x?u=1", ini.GetVal("u"));
        Assert.Equal(new[] { "k=2", "m=3", "u=x?u=1" }, ini.GetArr());
        ini.WriteInfo("a");
        ini.SetVal("k", "9");
        ini.SetVal("n", "4"); // a key that the node lacks is added to it, also to the last node
        ini.WriteInfo("b");
        ini.SetVal("k", "8");
        ini.SetVal("p", "5");
        ini.ReadInfo("a");
        Assert.Equal("9", ini.GetVal("k"));
        Assert.Equal("4", ini.GetVal("n"));
        ini.ReadInfo("b");
        Assert.Equal(new[] { "k=8", "m=3", "u=x?u=1", "p=5" }, ini.GetArr());
        Assert.Contains("// note", File.ReadAllText(path));
        Assert.Contains("// two", File.ReadAllText(path));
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
        Assert.Equal("ab", pelvetor.fenmetec.common.QueryEncode("a%20b"));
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
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/UsbKeyTool/bin/Debug/net48/UsbKeyTool.exe"), tool, true);
        Assert.Equal("pid=7 pin=1234\n" + tool, new UsbKeyAuth.UsbKey().HelloWorld("7", "1234"));
        Assert.Equal("no pin" + tool, new UsbKeyAuth.UsbKey().HelloWorld("7", ""));
        // A tool's error output is read alongside its output, so a long one does not stall it.
        var run = System.Threading.Tasks.Task.Run(() => new UsbKeyAuth.UsbKey().StartProcess("sh", "", "-c \"yes e | head -c 100000 >&2; echo out\""));
        Assert.True(run.Wait(20000));
        Assert.Equal("out\ne", run.Result);
    }

    [Fact]
    public void ExampleSiteRunsEachLibraryAndSignsWithTheCallersKey()
    {
        // The README's example (examples/), served from a copy as its users serve it, on the SQL Server replacement.
        // Sign reads the private key from SP.txt there (section "[]", key SP); none ships, so one is made here.
        string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../");
        string copy = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), site = copy + "/site";
        foreach (string file in Directory.GetFiles(root + "examples", "*.*", SearchOption.AllDirectories))
        {
            string to = copy + file.Substring((root + "examples").Length);
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to, true);
        }
        Directory.CreateDirectory(site + "/bin");
        foreach (string dll in new[] { "pelvetor.fenmetec.database.dll", "pelvetor.fenmetec.common.dll", "UsbKeyAuth.dll", "pelvetor.dll", "WooUserReg.dll" })
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), site + "/bin/" + dll, true);
        File.Copy(root + "006_Sydarioextjsdocs/src/bin/WebHost.exe", site + "/bin/WebHost.exe", true);
        File.Copy(root + "stubs/UsbKeyTool/bin/Debug/net48/UsbKeyTool.exe", site + "/bin/test2.exe", true);
        var rsa = new RSACryptoServiceProvider(1024);
        while (rsa.ToXmlString(true).Contains("//")) rsa = new RSACryptoServiceProvider(1024); // the ini reader cuts "//" comments
        File.WriteAllText(site + "/SP.txt", "[]\r\nSP=" + rsa.ToXmlString(true) + "\r\n");
        Assert.Equal("", new UsbKeyAuth.LicenseChecker().Sign("user", "1", "5", "usb")); // outside a site: no key
        var host = Process.Start(new ProcessStartInfo("mono", "bin/WebHost.exe 8081") { WorkingDirectory = site, UseShellExecute = false });
        string page = null;
        try
        {
            for (int i = 0; page == null && i < 40; i++)
            {
                try { page = new WebClient().DownloadString("http://127.0.0.1:8081/default.aspx"); }
                catch (WebException) { Thread.Sleep(500); }
            }
        }
        finally { host.Kill(); }
        Assert.Contains("ini: server 127.0.0.1, keys server=127.0.0.1,port=1434\n", page);
        Assert.Contains("database: Insert Into [ht_lb](id,lb) Values(5,'sale'), rows 1, lb rent\n", page);
        Assert.Contains("factory: server 127.0.0.1,1433, lb lease\n", page);
        Assert.Contains("factory list from dic/lb.txt: rent,sale,lease\n", page);
        Assert.Contains("usb key: pid=7 pin=1234\n", page);
        Assert.Contains("md5: 202CB962AC59075B964B07152D234B70, user id: ", page);
        Assert.Contains("list from dic/khzdy.cs: khzdy1,khzdy2,khzdy3,khzdy4,khzdy5\n", page);
        Assert.Contains("form styles: formstyle1,formstyle2,formstyle3,formstyle4,formstyle5,formstyle6\n", page);
        Assert.Contains("table styles: tablestyle1,", page);
        Assert.Contains("custom fields 1: lxrzdy1,lxrzdy2,lxrzdy3,lxrzdy4,lxrzdy5\n", page);
        Assert.Contains("custom fields 2: jhzdy1,", page);
        Assert.Contains("input: &lt;b&gt;1&lt;/b&gt;, sql: 'it''s', pages: 3\n", page);
        string signature = Regex.Match(page, "signature: (.*)\n").Groups[1].Value;
        string hashes = "";
        foreach (string field in new[] { "user", "1", "5", "usb" }) hashes += FormsAuthentication.HashPasswordForStoringInConfigFile(field, "md5");
        hashes += FormsAuthentication.HashPasswordForStoringInConfigFile(hashes, "md5");
        Assert.True(rsa.VerifyData(Encoding.ASCII.GetBytes(hashes), "SHA1", Convert.FromBase64String(signature)));
        // Verify holds the product's own public key: a signature from any other key is refused, as is a broken one.
        Assert.Contains("verified by the embedded key: False\n", page);
        Assert.False(new UsbKeyAuth.LicenseChecker().Verify("user", "1", "5", "usb", "x"));
    }

    [Fact]
    public void CheckUserIdComparesTheKeyWithTheLicence()
    {
        var db = (UsbKeyAuth.DataBase)FormatterServices.GetUninitializedObject(typeof(UsbKeyAuth.DataBase));
        Assert.True(db.checkUserId("usb", "usb"));
        Assert.False(db.checkUserId("usb", "other"));
    }
}
