using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using ReflectLinq;
using Xunit;

[Table(Name = "items")]
public class Item
{
    [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id;
    [Column(CanBeNull = false)] public string Name;
    [Column] public DateTime? Sold;
}

public class ItemContext : DataContext
{
    public Table<Item> Items;
    public ItemContext(string file) : base(file) { }
}

// What a DataContext hands the provider: the mapping of its tables.
public class ItemServices : IDataServices
{
    public MetaModel Model { get { return new AttributeMappingSource().GetModel(typeof(ItemContext)); } }
}

public class LinqToSqLiteTests
{
    static IProvider Provider(object connection)
    {
        IProvider provider = new LinqToSqLite.SQLiteProvider();
        provider.Initialize(new ItemServices(), connection);
        return provider;
    }

    static string NewFile() { return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()); }

    [Fact]
    public void ProviderCreatesTestsAndDeletesTheDatabaseFromTheMapping()
    {
        string file = NewFile();
        IProvider provider = Provider(file);
        Assert.False(provider.DatabaseExists());
        provider.CreateDatabase();
        Assert.True(provider.DatabaseExists());
        Assert.Throws<InvalidOperationException>(() => provider.CreateDatabase());
        using (var connection = new SQLiteConnection("Data Source=" + file))
        {
            connection.Open();
            Assert.Equal("CREATE TABLE [items] ([Id] INTEGER NOT NULL, [Name] TEXT NOT NULL, [Sold] DATETIME, PRIMARY KEY ([Id]))",
                new SQLiteCommand("select sql from sqlite_master where type='table'", connection).ExecuteScalar());
        }
        provider.DeleteDatabase();
        Assert.False(provider.DatabaseExists());
    }

    [Fact]
    public void ProviderTakesAPathAConnectionStringOrAConnectionAndNothingElse()
    {
        string file = NewFile();
        Assert.Equal(new SQLiteConnectionStringBuilder { DataSource = file }.ConnectionString, ((LinqToSqLite.SQLiteProvider)Provider(file)).Connection.ConnectionString);
        Assert.Equal("Data Source=" + file, ((LinqToSqLite.SQLiteProvider)Provider("Data Source=" + file)).Connection.ConnectionString);
        var own = new SQLiteConnection("Data Source=" + file);
        IProvider provider = Provider(own);
        Assert.Same(own, ((LinqToSqLite.SQLiteProvider)provider).Connection);
        provider.CreateDatabase();
        Assert.True(File.Exists(file));
        provider.DeleteDatabase();
        Assert.Throws<ArgumentException>(() => Provider(5));
        Assert.Throws<ArgumentNullException>(() => ((IProvider)new LinqToSqLite.SQLiteProvider()).Initialize(null, file));
        Assert.Throws<InvalidOperationException>(() => new LinqToSqLite.SQLiteProvider().Connection);
    }

    [Fact]
    public void StringAndDateMembersRunAsSQLiteFunctions()
    {
        string file = NewFile();
        IProvider provider = Provider(file);
        Func<Expression, object> run = query => provider.Execute(query).ReturnValue;
        Expression text = Expression.Constant(" abcdef ");
        Expression day = Expression.Constant(new DateTime(2024, 5, 6, 10, 30, 0));
        Assert.Equal("bc", run(Expression.Call(text, "Substring", null, Expression.Constant(2), Expression.Constant(2))));
        Assert.Equal("def ", run(Expression.Call(text, "Substring", null, Expression.Constant(4))));
        Assert.Equal(8, run(Expression.Property(text, "Length")));
        Assert.Equal(2, run(Expression.Call(text, "IndexOf", null, Expression.Constant("bc"))));
        Assert.Equal(-1, run(Expression.Call(text, "IndexOf", null, Expression.Constant("x"))));
        Assert.Equal("abcdef", run(Expression.Call(text, "Trim", null)));
        Assert.Equal(" axcdef ", run(Expression.Call(text, "Replace", null, Expression.Constant("b"), Expression.Constant("x"))));
        Assert.Equal(2024, run(Expression.Property(day, "Year")));
        Assert.Equal(5, run(Expression.Property(day, "Month")));
        Assert.Equal(new DateTime(2024, 5, 6), run(Expression.Property(day, "Date")));
        // Whole queries over a table are the engine's work, which the ReflectLinq stand-in does not do.
        var items = new Item[0].AsQueryable();
        Assert.Throws<NotSupportedException>(() => run(Expression.Call(typeof(Queryable), "First", new[] { typeof(Item) }, Expression.Constant(items))));
        ((IDisposable)provider).Dispose();
        Assert.Throws<ObjectDisposedException>(() => run(text));
        File.Delete(file);
    }
}
