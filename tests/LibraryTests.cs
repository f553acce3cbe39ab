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
}
