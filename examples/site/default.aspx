<%@ Page Language="C#" %>
<%-- Example of the libraries, one block each: 005 IniFile, 001 database and 004 DataBaseFactory (on the SQL Server
     replacement, settings in web.config and ../ini/setup.cs; a word list from dic/lb.txt), 002 common (lists bound
     from dic/, styles from setup/, custom fields from dic/), 004 LicenseChecker (signs with the private key file
     SP.txt that the caller puts in this folder), 004 UsbKey (the key reader tool bin/test2.exe) and 007 WooUserReg. --%>
<script runat="server">
void Page_Load(object sender, EventArgs e)
{
    Response.ContentType = "text/plain";
    string path = System.IO.Path.GetTempFileName();
    System.IO.File.WriteAllText(path, "[db]\r\nserver=127.0.0.1 // this machine\r\nport=1433\r\n");
    var ini = new pelvetor.IniFile(path);
    ini.WriteInfo("db");
    ini.SetVal("port", "1434");
    ini.ReadInfo("db");
    Response.Write("ini: server " + ini.GetVal("server") + ", keys " + string.Join(",", ini.GetArr()) + "\n");
    System.IO.File.Delete(path);

    var db = new pelvetor.fenmetec.database();
    db.ExecuteSQL("delete from ht_lb");
    string sql = db.InsertRecord("ht_lb", new string[,] { { "id", "5" }, { "lb", "'sale'" } });
    db.UpdateRecord("ht_lb", "id=5", new string[,] { { "lb", "'rent'" } });
    var ds = new System.Data.DataSet();
    db.FillDataSet(ds, "select id,lb from ht_lb");
    Response.Write("database: " + sql + ", rows " + ds.Tables[0].Rows.Count + ", lb " + db.GetFirstField("select lb from ht_lb") + "\n");
    var factory = new UsbKeyAuth.DataBaseFactory();
    factory.UpdateRecord(new string[,] { { "lb", "'lease'" } }, "ht_lb", "id=5");
    Response.Write("factory: server " + factory.SqlServer + ", lb " + factory.ReturnSQL("select lb from ht_lb") + "\n");
    factory.ExecuteSQL("delete from ht_lb");
    Response.Write("factory list from dic/lb.txt: " + string.Join(",", UsbKeyAuth.DataBaseFactory.GetDic("dic/lb.txt")) + "\n");

    var common = new pelvetor.fenmetec.common();
    var list = new DropDownList();
    common.BindFile(list, "khzdy.cs");
    var items = new System.Collections.Generic.List<string>();
    foreach (ListItem item in list.Items) items.Add(item.Text);
    Response.Write("list from dic/khzdy.cs: " + string.Join(",", items) + "\n");
    Response.Write("form styles: " + string.Join(",", common.GetStyles(0)) + "\n");
    Response.Write("table styles: " + string.Join(",", common.GetStyles(1)) + "\n");
    for (int i = 0; i < 3; i++) Response.Write("custom fields " + i + ": " + string.Join(",", common.GetZDY(i)) + "\n");
    Response.Write("input: " + pelvetor.fenmetec.common.InputEncode(" <b>1</b> ") + ", sql: " + pelvetor.fenmetec.common.SqlEncode("it's") + ", pages: " + pelvetor.fenmetec.common.GetTotalPage(21, 10) + "\n");

    var checker = new UsbKeyAuth.LicenseChecker();
    string signature = checker.Sign("user", "1", "5", "usb");
    Response.Write("signature: " + signature + "\n");
    Response.Write("verified by the embedded key: " + checker.Verify("user", "1", "5", "usb", signature) + "\n");
    Response.Write("usb key: " + new UsbKeyAuth.UsbKey().HelloWorld("7", "1234") + "\n");
    Response.Write("md5: " + WooUserReg.Common.MD5("123") + ", user id: " + WooUserReg.Common.GetUserID() + "\n");
}
</script>
