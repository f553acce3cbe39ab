using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using Xunit;

// Runs against the web application that test.sh serves on 127.0.0.1:8080 (stubs/WebHost) with the SQL Server replacement.
public class WebTests
{
    const string Site = "http://127.0.0.1:8080/";
    readonly CookieContainer cookies = new CookieContainer();

    static void Sql(string sql) { Scalar(sql); }

    static string Scalar(string sql, string value = null)
    {
        using (var c = new SqlConnection("server=127.0.0.1,1433;user id=sa;password=;Pooling=false"))
        {
            c.Open();
            var command = new SqlCommand(sql, c);
            command.Parameters.AddWithValue("@v", value ?? "");
            return Convert.ToString(command.ExecuteScalar());
        }
    }

    // The request keys as the pages read them: the pages' own hidden literals through the code's decoding call.
    static string Key(string literal) { return Uri.EscapeDataString(TextCodec.FromBase64Unicode(literal)); }

    string Get(string url, string form = null)
    {
        var request = (HttpWebRequest)WebRequest.Create(Site + url);
        request.CookieContainer = cookies;
        request.AllowAutoRedirect = false;
        if (form != null)
        {
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] data = Encoding.UTF8.GetBytes(form);
            using (Stream s = request.GetRequestStream()) s.Write(data, 0, data.Length);
        }
        HttpWebResponse answer;
        try { answer = (HttpWebResponse)request.GetResponse(); }
        catch (WebException e) { answer = (HttpWebResponse)e.Response; }
        using (var response = answer)
        using (var reader = new StreamReader(response.GetResponseStream()))
            return (int)response.StatusCode + " " + response.Headers["Location"] + "\n" + reader.ReadToEnd();
    }

    void SignIn()
    {
        Sql("delete from a_YH where xm='web'; insert into a_YH(xm,mm,comId,userSF) values('web','" + WooUserReg.Common.MD5("pw") + "',1,'admin')");
        Assert.StartsWith("302 /index.aspx", Get("default.aspx", "user=web&password=pw"));
    }

    [Fact]
    public void IndexShowsTheSignedInUserInTrialMode()
    {
        Assert.StartsWith("302 /default.aspx", Get("index.aspx"));
        Assert.Contains("?", Get("default.aspx", "user=web&password=wrong"));
        SignIn();
        string page = Get("index.aspx");
        Assert.Contains("web(admin)", page);
        Assert.Contains("value=\"web\"", page);
    }

    [Fact]
    public void DeptDataListsDepartmentsAsJson()
    {
        Sql("delete from main_JG; insert into main_JG(id,mc,bh,ss,lx) values(1,'HQ','B1',0,'0'); insert into main_JG(id,mc,bh,ss,lx) values(2,'Sales','B2',1,'1'); insert into main_JG(id,mc,bh,ss,lx) values(3,'Shop','C3',1,'1')");
        Assert.Contains("{\"TotalCount\":\"3\",\"DeptList\":[{\"DeptID\":1,", Get("setting/deptdata.aspx?cmd=", "limit=25"));
        string page = Get("setting/deptdata.aspx?cmd=", "sort=DeptNo&dir=DESC&start=1&limit=1");
        Assert.Contains("\"TotalCount\":\"3\"", page);
        Assert.Contains("[{\"DeptID\":2,\"DeptName\":\"Sales\"", page);
    }

    [Fact]
    public void ListPagesOpenInTrialModeUntilThereAreTooManyContracts()
    {
        Sql("delete from ht_ht");
        Assert.StartsWith("200", Get("contract/htlist.aspx"));
        Assert.StartsWith("200", Get("kh/KhList.aspx"));
        Assert.StartsWith("200", Get("jkd/jkd.aspx"));
        Assert.Contains("value=\"3\"", Get("contract/HtDetail.aspx?htdetail_id=3"));
        // Without its optional keys the print page goes on to its queries (which fail on their given strings).
        Assert.DoesNotContain("NullReferenceException", Get("kh/khprint.aspx"));
        for (int i = 0; i < 23; i++) Sql("insert into ht_ht(htmc) values('c" + i + "')");
        Assert.StartsWith("302 /default.aspx", Get("setting/DeptList.aspx"));
        Sql("delete from ht_ht");
    }

    [Fact]
    public void ExitClearsTheSessionAndWritesTheSignOutRecord()
    {
        SignIn();
        Sql("delete from a_XX");
        Assert.StartsWith("302 /\n", Get("exit.aspx"));
        string signIn = Get("");
        Assert.StartsWith("200", signIn);
        Assert.Contains("<form method=\"post\" action=\"default.aspx\">", signIn);
        Assert.Equal("127.0.0.1 exit", Scalar("select IP || ' ' || lb from a_XX where xm='web'"));
        Assert.StartsWith("302 /default.aspx", Get("index.aspx"));
    }

    [Fact]
    public void DepartmentTreeEditAndDeleteFollowTheirRules()
    {
        SignIn();
        Sql("delete from main_JG; delete from a_YH where bm=3; insert into main_JG(id,mc,bh,ss,lx) values(1,'HQ','B1',0,'0'); insert into main_JG(id,mc,bh,ss,lx) values(2,'Sales','B2',1,'0'); insert into main_JG(id,mc,bh,ss,lx) values(3,'Shop','C3',1,'0')");
        Assert.StartsWith("200 \n[{\"id\":\"1\",\"text\":\"HQ\",\"parent\":\"0\",\"children\":[{\"id\":\"2\",", Get("setting/deptdb.aspx?cmd=getdepttree"));
        string id = Key("ZGVwdF9pZA=="), del = "setting/deptdb.aspx?cmd=" + Key("ZGVs") + "&" + id + "=";
        Assert.StartsWith("200", Get("setting/DeptBuild.aspx?" + id + "=2"));
        Assert.EndsWith("\n2", Get("setting/deptdb.aspx?cmd="));
        Assert.Contains("{ dept_name: 'Sales', dept_no: 'B2', dept_parent_id: '1', dept_parent: 'HQ', dept_type: '0'}", Get("setting/deptdb.aspx?cmd=dobind"));
        Get("setting/DeptBuild.aspx?" + id + "=x2");
        Assert.DoesNotContain("dept_name", Get("setting/deptdb.aspx?cmd=dobind"));
        Assert.StartsWith("500", Get(del + "1"));   // has sub-departments
        Sql("insert into a_YH(xm,bm) values('clerk',3)");
        Assert.StartsWith("500", Get(del + "3"));   // has users
        Sql("delete from a_YH where bm=3");
        Get(del + "3");
        Get(del + "x2");
        Assert.Equal("2", Scalar("select count(*) from main_JG"));
    }

    [Fact]
    public void ContractStepChangesOnlyWhileTheContractIsInProgress()
    {
        SignIn();
        Sql("delete from ht_ht; delete from ht_h3; insert into ht_ht(id,htmc,zt) values(1,'c','x'); insert into ht_h3(id,ss,zt) values(5,1,'a')");
        Assert.EndsWith("{success:false}", Get("jkd/jkddeal.aspx?cmd=edit&lx=zt&data=done&id=5"));
        Scalar("update ht_ht set zt=@v", TextCodec.FromBase64Unicode("Z2JMiC1O"));
        Assert.EndsWith("{success:true}", Get("jkd/jkddeal.aspx?cmd=edit&lx=zt&data=done&id=5"));
        Get("jkd/jkddeal.aspx?cmd=edit&lx=sm&data=it's&id=5");
        Assert.Equal("done web it's", Scalar("select zt || ' ' || qrz || ' ' || sm from ht_h3"));
        Sql("delete from ht_ht; delete from ht_h3");
    }

    [Fact]
    public void UploadSavesTheFileAndAnswersItsAddress()
    {
        var request = (HttpWebRequest)WebRequest.Create(Site + "contract/htupload.aspx");
        request.Method = "POST";
        request.ContentType = "multipart/form-data; boundary=b";
        byte[] data = Encoding.UTF8.GetBytes("--b\r\nContent-Disposition: form-data; name=\"file\"; filename=\"a.txt\"\r\n\r\nhello\r\n--b--\r\n");
        using (Stream s = request.GetRequestStream()) s.Write(data, 0, data.Length);
        string answer;
        using (var reader = new StreamReader(request.GetResponse().GetResponseStream())) answer = reader.ReadToEnd();
        string url = answer.Split(new[] { "filepathurl: '" }, StringSplitOptions.None)[1].Split('\'')[0];
        Assert.StartsWith("upload/" + DateTime.Now.ToString("yyyyMMdd"), url);
        Assert.Equal("hello", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../006_Sydarioextjsdocs/src", url)));
        Assert.EndsWith("{success:false}", Get("contract/htupload.aspx"));
    }

    [Fact]
    public void CustomerExcelHoldsTheRowsThatMatchTheSearchKeys()
    {
        SignIn();
        Sql("delete from kh_KH; insert into kh_KH(mc,bh,lb) values('Acme','K1','A'); insert into kh_KH(mc,bh,lb) values('Beta','K2','B')");
        string sheet = Get("kh/khexcel.aspx?" + Key("dGFibGU=") + "=Acme");
        Assert.Contains("<td>Acme</td><td>K1</td>", sheet);
        Assert.DoesNotContain("Beta", sheet);
        sheet = Get("kh/khexcel.aspx?" + Key("dGFibGU=") + "=,B");
        Assert.Contains("<td>Beta</td>", sheet);
        Assert.DoesNotContain("Acme", sheet);
    }
}
