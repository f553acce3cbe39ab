using System.IO;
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
}
