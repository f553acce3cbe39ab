using System;
using System.Collections;
using System.Configuration;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml;

namespace Sydario.extjs.docs
{
    /// <summary>Licence flags and small helpers that the pages share.</summary>
    public static class Core
    {
        /// <summary>The licence file checked by calendar/LicenseValidator.</summary>
        public static bool IsLicensed { get { return calendar.LicenseValidator.IsLicensed(); } }
        /// <summary>The licence file checked by contract/LicenseValidator.</summary>
        public static bool ___ { get { return contract.LicenseValidator.IsValid(); } }
        /// <summary>Set by index.aspx when the licence service lists this installation.</summary>
        public static bool IsBlack;
        /// <summary>Separator of the search keys.</summary>
        public static char sep = ',';

        public static bool IsInt(string value)
        {
            int number;
            return int.TryParse(value, out number);
        }

        public static string[] Split(string value, string separator)
        {
            return value.Split(new[] { separator }, StringSplitOptions.None);
        }
    }

    public static class O0DO0
    {
        public static bool ___() { return Core.___; }
    }

    public static class JSONHelper
    {
        public static string ToJSON(object value)
        {
            return new JavaScriptSerializer().Serialize(value);
        }
    }

    /// <summary>Builds Where predicates from pieces joined with Or and And.</summary>
    public static class PredicateBuilder
    {
        public static Expression<Func<T, bool>> True<T>() { return x => true; }
        public static Expression<Func<T, bool>> False<T>() { return x => false; }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return Expression.Lambda<Func<T, bool>>(Expression.OrElse(left.Body, Expression.Invoke(right, left.Parameters)), left.Parameters);
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, Expression.Invoke(right, left.Parameters)), left.Parameters);
        }
    }

    /// <summary>The LINQ to SQL context of the application's database (appSettings "db").</summary>
    public class SydarioAccess : DataContext
    {
        public SydarioAccess() : base(ConfigurationManager.AppSettings["db"]) { }
        public Table<Main_JG> Main_JG { get { return GetTable<Main_JG>(); } }
        public Table<Kh_KH> Kh_KH { get { return GetTable<Kh_KH>(); } }
    }

    [Table(Name = "main_JG")]
    public class Main_JG
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string Mc { get; set; }
        [Column] public string Bh { get; set; }
        [Column] public string Lx { get; set; }
    }

    [Table(Name = "kh_KH")]
    public class Kh_KH
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string Mc { get; set; }
        [Column] public string Bh { get; set; }
        [Column] public string Lb { get; set; }
        [Column] public string Gyszt { get; set; }
        [Column] public string Dz { get; set; }
        [Column] public string Yb { get; set; }
        [Column] public string Dq { get; set; }
        [Column] public string Dh { get; set; }
        [Column] public string Wz { get; set; }
        [Column] public string Fr { get; set; }
        [Column] public decimal? Zczj { get; set; }
        [Column] public string Khyh { get; set; }
        [Column] public string Zh { get; set; }
        [Column] public string Lxr { get; set; }
        [Column] public string Yddh { get; set; }
        [Column] public string Lxrdh { get; set; }
        [Column] public string Cz { get; set; }
        [Column] public string Lxrbm { get; set; }
        [Column] public string Lxremail { get; set; }
        [Column] public DateTime? Jlsj { get; set; }
        [Column] public string Jlz { get; set; }
    }
}

namespace Sydario.extjs.docs.App_Code
{
    public static class WebSvcCaller
    {
        /// <summary>Calls a SOAP web service method with the given parameters and returns its answer.</summary>
        public static XmlDocument QuerySoapWebService(string url, string methodName, Hashtable pars)
        {
            var body = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" + methodName + " xmlns=\"http://tempuri.org/\">");
            foreach (DictionaryEntry p in pars)
                body.Append("<" + p.Key + ">" + System.Security.SecurityElement.Escape(Convert.ToString(p.Value)) + "</" + p.Key + ">");
            body.Append("</" + methodName + "></soap:Body></soap:Envelope>");
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", "\"http://tempuri.org/" + methodName + "\"");
            byte[] data = Encoding.UTF8.GetBytes(body.ToString());
            using (Stream s = request.GetRequestStream()) s.Write(data, 0, data.Length);
            var doc = new XmlDocument();
            using (WebResponse response = request.GetResponse())
            using (Stream s = response.GetResponseStream()) doc.Load(s);
            return doc;
        }
    }
}

namespace sydario4.common
{
    /// <summary>The registration object that index.aspx creates.</summary>
    public class Register { }
}

namespace pelvetor
{
    /// <summary>The pages' name for 004's SQL Server data access.</summary>
    public class DataBase : UsbKeyAuth.DataBaseFactory { }
}
