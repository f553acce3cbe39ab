/*
 * Provides the same SQL helpers as DataBase, but over a SQL Server connection from
 * System.Data.SqlClient. The connection string is kept per instance and always built from an INI
 * file. The constructor runs CreateInstance, which finds the INI file, has ParInit read it, and
 * only then creates the connection and shared command. Every statement method opens that
 * connection and closes it in a finally block, so a connection left open through GetConnection
 * makes the next Open throw.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Data;

namespace UsbKeyAuth
{
    public class DataBaseFactory
    {
        private SqlCommand Comd;
        private SqlConnection Conn;
        private string connStr;
        private SqlDataAdapter Da;
        private SqlDataReader Dr;
        private string fName;
        private string pAC;
        private string pDB;
        private string pPW;
        private string pSR;
        public DataBaseFactory()
        {
            if ((Conn == null) || (Comd == null))
            {
                this.CreateInstance();
            }
            else
            {
                if (Comd.Connection.State == ConnectionState.Open)
                    Comd.Connection.Close();
                if (Conn.State == ConnectionState.Open)
                    Conn.Close();
            }
        }
        private void CreateInstance()
        {
            // First tries a decoded path relative to the current working directory. Only if no
            // file is there is a web-root path mapped instead, which needs a live request.
            this.fName = Directory.GetCurrentDirectory() + StringHelper.DecodeBase64("XAAuAC4AXABpAG4AaQBcAHMAZQB0AHUAcAAuAGMAcwA=");

            if (!File.Exists(this.fName))
                this.fName = HttpContext.Current.Server.MapPath(StringHelper.DecodeBase64(""));

            // ParInit must run before the connection is created, because it is what fills connStr.
            this.ParInit();
            Conn = new SqlConnection(this.connStr);
            Comd = new SqlCommand("", Conn);
        }

        /// <summary>
        /// Closes but does not dispose, and the class is not IDisposable, so callers must call this
        /// themselves.
        /// </summary>
        public void Dispose()
        {
            Comd.Connection.Close();
            Conn.Close();
        }

        public void ExecuteSQL(string SQL)
        {
            Comd.CommandText = SQL;
            Conn.Open();
            try
            {
                Comd.ExecuteNonQuery();
            }
            finally
            {
                Conn.Close();
            }
        }

        /// <summary>
        /// Follows the same rules as DataBase.FillDataSet: the adapter opens and closes the
        /// connection itself, and the overloads without a table name use a decoded name.
        /// </summary>
        public void FillDataSet(DataSet Ds, string SQL)
        {
            this.Da = new SqlDataAdapter(SQL, Conn);
            this.Da.Fill(Ds, StringHelper.DecodeBase64("VAAxAA=="));
            this.Da.Dispose();
        }

        public void FillDataSet(DataSet Ds, string SQL, string srcTable)
        {
            this.Da = new SqlDataAdapter(SQL, Conn);
            this.Da.Fill(Ds, srcTable);
            this.Da.Dispose();
        }

        public void FillDataSet(DataSet Ds, string SQL, int StartRecord, int TotalRecord)
        {
            this.Da = new SqlDataAdapter(SQL, Conn);
            this.Da.Fill(Ds, StartRecord, TotalRecord, StringHelper.DecodeBase64("VAAxAA=="));
            this.Da.Dispose();
        }

        public void FillDataSet(DataSet Ds, string SQL, int StartRecord, int TotalRecord, string srcTable)
        {
            this.Da = new SqlDataAdapter(SQL, Conn);
            this.Da.Fill(Ds, StartRecord, TotalRecord, srcTable);
            this.Da.Dispose();
        }

        /// <summary>
        /// Hands out the shared connection that the other methods open and close. If a caller
        /// leaves it open, their next Conn.Open throws InvalidOperationException.
        /// </summary>
        public SqlConnection GetConnection()
        {
            if (Conn == null)
                this.CreateInstance();

            return Conn;
        }

        /// <summary>
        /// Works like DataBase.GetDic: the path is mapped from the web root under a decoded prefix,
        /// and the trimmed text is split on CRLF with empty entries kept.
        /// </summary>
        public static string[] GetDic(string FileName)
        {
            StreamReader reader = new StreamReader(HttpContext.Current.Server.MapPath(StringHelper.DecodeBase64("") + FileName));
            string str = reader.ReadToEnd();
            reader.Close();
            return str.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// Builds the same insert text as DataBase.InsertRecord: names come from column 0 as given,
        /// values from column 1 through ReSQLKeyChar, and each list is closed after its last item.
        /// </summary>
        public void InsertRecord(string[,] arr, string TableName)
        {
            string sTemp = StringHelper.DecodeBase64("SQBuAHMAZQByAHQAIABJAG4AdABvACAA") + TableName + StringHelper.DecodeBase64("KAA=");
            for (int i = 0; i <= arr.GetUpperBound(0); i++)
            {
                sTemp = sTemp + arr[i, 0];
                if (i != arr.GetUpperBound(0))
                    sTemp += StringHelper.DecodeBase64("LAA=");
                else
                    sTemp = sTemp + StringHelper.DecodeBase64("KQA=");
            }

            sTemp += StringHelper.DecodeBase64("IAB2AGEAbAB1AGUAcwAoAA==");
            for (int j = 0; j <= arr.GetUpperBound(0); j++)
            {
                sTemp = sTemp + this.ReSQLKeyChar(arr[j, 1]);
                if (j != arr.GetUpperBound(0))
                    sTemp += StringHelper.DecodeBase64("LAA=");
                else
                    sTemp = sTemp + StringHelper.DecodeBase64("KQA=");
            }

            Comd.CommandText = sTemp;
            Conn.Open();
            try
            {
                Comd.ExecuteNonQuery();
            }
            finally
            {
                Conn.Close();
            }
        }

        /// <summary>
        /// Reads the same section and keys as DataBase.ParInit, but writes this instance's own
        /// connStr, so instances never overwrite each other's string.
        /// </summary>
        private void ParInit()
        {
            IniFile Par = new IniFile();
            Par.FilePath = this.fName;
            Par.ReadInfo(StringHelper.DecodeBase64("cGVuY5Nevotufw=="));
            this.pSR = Par.GetVal(StringHelper.DecodeBase64("DWehUmhW")); 
            this.pDB = Par.GetVal(StringHelper.DecodeBase64("cGVuY5Ne")); 
            this.pAC = Par.GetVal(StringHelper.DecodeBase64("EF73Uw=="));
            this.pPW = Par.GetVal(StringHelper.DecodeBase64(""));
            this.connStr =  StringHelper.DecodeBase64("cwBlAHIAdgBlAHIAPQA=") + this.pSR +  StringHelper.DecodeBase64("OwBkAGEAdABhAGIAYQBzAGUAPQA=") + this.pDB +  StringHelper.DecodeBase64("OwB1AHMAZQByACAAaQBkAD0A") + this.pAC +  StringHelper.DecodeBase64("OwBwAGEAcwBzAHcAbwByAGQAPQA=") + this.pPW;
        }

        /// <summary>
        /// Matches DataBase.ReSQLKeyChar: one decoded fragment is replaced by another, then a
        /// leading apostrophe and the final character are stripped.
        /// </summary>
        private string ReSQLKeyChar(string str)
        {
            string s = str.Replace(StringHelper.DecodeBase64("JwA="), StringHelper.DecodeBase64("JwAnAA=="));
            if (s.Length > 0 && s[0] == '\'')
            {
                s = s.Remove(0, 1);
                s = s.Substring(0, s.Length - 1);
            }
            return s;
        }

        /// <summary>
        /// Returns the first cell of the first row as text, or "" when there is no row or the cell
        /// is NULL.
        /// </summary>
        public string ReturnSQL(string SQL)
        {
            string str = "";
            Comd.CommandText = SQL;
            Conn.Open();
            try
            {
                this.Dr = Comd.ExecuteReader();
                if (this.Dr.Read())
                {
                    str = this.Dr[0].ToString();
                }
            }
            finally
            {
                Conn.Close();
            }
            return str;
        }

        /// <summary>
        /// Builds the same update text as DataBase.UpdateRecord, with strWhere appended verbatim
        /// after a decoded fragment.
        /// </summary>
        public void UpdateRecord(string[,] arr, string TableName, string strWhere)
        {
            string sTemp = StringHelper.DecodeBase64("VQBwAGQAYQB0AGUAIAA=") + TableName + StringHelper.DecodeBase64("IABTAGUAdAAgAA==");
            for (int i = 0; i <= arr.GetUpperBound(0); i++)
            {
                sTemp = sTemp + arr[i, 0] + StringHelper.DecodeBase64("PQA=") + this.ReSQLKeyChar(arr[i, 1]);
                if (i != arr.GetUpperBound(0))
                    sTemp += StringHelper.DecodeBase64("LAA=");
            }

            Comd.CommandText = sTemp + StringHelper.DecodeBase64("IABXAGgAZQByAGUAIAA=") + strWhere;
            Conn.Open();
            try
            {
                Comd.ExecuteNonQuery();
            }
            finally
            {
                Conn.Close();
            }
        }

        /// <summary>
        /// Because the constructor always runs ParInit, these hold the values read from the INI
        /// file.
        /// </summary>
        public string AccName { get => this.pAC; }

        public string DbName { get => this.pDB; }

        public string PassWord { get => this.pPW; }

        public string SqlServer { get => this.pSR; }
    }
}
