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

    static void Sql(string sql)
    {
        using (var c = new SqlConnection("server=127.0.0.1,1433;user id=sa;password=;Pooling=false"))
        {
            c.Open();
            new SqlCommand(sql, c).ExecuteNonQuery();
        }
    }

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
        using (var response = (HttpWebResponse)request.GetResponse())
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
        for (int i = 0; i < 23; i++) Sql("insert into ht_ht(htmc) values('c" + i + "')");
        Assert.StartsWith("302 /default.aspx", Get("setting/DeptList.aspx"));
        Sql("delete from ht_ht");
    }
}
