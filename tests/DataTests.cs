using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Xunit;

// Runs against the SQL Server replacement (stubs/TdsServer) that test.sh starts on 127.0.0.1:1433.
public class DataTests
{
    public DataTests()
    {
        // DataBaseFactory reads ..\ini\setup.cs from the current folder, as under xsp4.
        Directory.SetCurrentDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../006_Sydarioextjsdocs/src"));
    }

    [Fact]
    public void DatabaseInsertsUpdatesReadsAndDeletes()
    {
        var db = new pelvetor.fenmetec.database();
        db.ExecuteSQL("delete from b_QX");
        db.InsertRecord("b_QX", new string[,] { { "ym", "'202612'" }, { "ID", "'7'" } });
        db.UpdateRecord("b_QX", "ID='7'", new string[,] { { "ym", "'202701'" } });
        Assert.Equal("202701", db.GetFirstField("select ym from b_QX where ID='7'"));
        var ds = new DataSet();
        db.FillDataSet(ds, "select * from b_QX", 0, 10);
        Assert.Single(ds.Tables["Table"].Rows);
        db.DeleteQXTable("202701", "7");
        Assert.Equal("", db.GetFirstField("select ym from b_QX"));
        db.WriteXTXX("O'Brien", "hello");
        Assert.Equal("O'Brien", db.GetFirstField("select xm from a_XX where nr='hello'"));
    }

    [Fact]
    public void WrongStatementIsASqlExceptionWithTheSqliteText()
    {
        var db = new pelvetor.fenmetec.database();
        var e = Assert.Throws<SqlException>(() => db.ExecuteSQL("selec 1"));
        Assert.Contains("syntax error", e.Message);
        // A failed statement closes the connection, so the next ones on the same object run.
        Assert.Throws<SqlException>(() => db.GetFirstField("selec 1"));
        Assert.Throws<SqlException>(() => db.InsertRecord("b_QX", new string[,] { { "nosuch", "1" } }));
        Assert.Equal("", db.GetFirstField("select ym from b_QX where ID='none'"));
    }

    [Fact]
    public void DataBaseFactoryUsesTheIniSettings()
    {
        var db = new UsbKeyAuth.DataBaseFactory();
        Assert.Equal("127.0.0.1,1433", db.SqlServer);
        Assert.NotSame(db.GetConnection(), new UsbKeyAuth.DataBaseFactory().GetConnection());
        // The server refuses an empty value; the connection is closed again for the next statement.
        Assert.Throws<SqlException>(() => db.InsertRecord(new string[,] { { "id", "" } }, "ht_lb"));
        db.ExecuteSQL("delete from ht_lb");
        db.InsertRecord(new string[,] { { "id", "'5'" }, { "lb", "'it''s'" } }, "ht_lb");
        db.UpdateRecord(new string[,] { { "lb", "'sale'" } }, "ht_lb", "id=5");
        Assert.Equal("sale", db.ReturnSQL("select lb from ht_lb where id=5"));
        var ds = new DataSet();
        db.FillDataSet(ds, "select * from ht_lb");
        Assert.Equal(5, ds.Tables["T1"].Rows[0]["id"]);
        db.ExecuteSQL("delete from ht_lb where id=5");
        Assert.Equal("", db.ReturnSQL("select lb from ht_lb"));
    }
}
