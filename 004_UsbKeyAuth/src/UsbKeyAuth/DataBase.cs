/*
 * Wraps one OLE DB connection and one shared command for running SQL, filling DataSets and reading
 * a single value. Each method that runs a statement opens the connection and closes it in a
 * finally block. The connection string is a static field that every construction overwrites.
 * Without an INI path it is built from the web application's physical path; with one, ParInit
 * builds it from four INI values. getCheckUserId loads license fields from an INI file and
 * checkUserId() passes them to LicenseChecker.Verify, so checkUserId() must be called after
 * getCheckUserId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Data.SqlClient;

namespace UsbKeyAuth
{
    public class DataBase
    {

        private OleDbCommand Comd;
        private OleDbConnection Conn;
        /// <summary>
        /// Static, so each new instance's string replaces the old one, while connections already
        /// created keep the text they were given.
        /// </summary>
        private static string connStr;
        private OleDbDataAdapter Da;
        private OleDbDataReader Dr;
        private string fName;
        private string pAC;
        private string pDB;
        private string pPW;
        private string pSR;
        private string regStr;

        public string userCnt;
        public string userId;
        public string userCheck;
        public string userUSB;
        public string userNAME;
        public string userUSBPID;
        public string userUSBPIN;
        public string userData;
        /// <summary>
        /// fName stays null here, so CreateInstance builds the path-based string; that reads
        /// HttpContext.Current and needs an active web request.
        /// </summary>
        public DataBase() => CreateInstance();


        /// <summary>
        /// fName must be set before ParInit reads it. ParInit must run before CreateInstance, so
        /// that the non-null fName makes CreateInstance keep the string ParInit wrote.
        /// </summary>
        public DataBase(string IniFilePath)
        {
            this.fName = IniFilePath;
            this.ParInit();
            this.CreateInstance();
        }
        private void CreateInstance()
        {
            string xlspath = StringHelper.DecodeBase64("QQBwAHAAXwBEAGEAdABhAFwARABhAHQAYQBzAG8AdQByAGMAZQAuAGQAbABsADsASgBlAHQAIABPAEwARQBEAEIAOgBkAGEAdABhAGIAYQBzAGUAIABQAGEAcwBzAHcAbwByAGQAPQB3AG8AbwByAGkAYwBoAH4AIQBAACMAJAAlAA==");
            if (this.fName == null) // with an ini file, ParInit has built the connection string
                connStr = StringHelper.DecodeBase64("UAByAG8AdgBpAGQAZQByAD0ATQBpAGMAcgBvAHMAbwBmAHQALgBKAGUAdAAuAE8ATABFAEQAQgAuADQALgAwADsARABhAHQAYQAgAFMAbwB1AHIAYwBlAD0A") + HttpContext.Current.Request.PhysicalApplicationPath + xlspath;
            this.Conn = new OleDbConnection(connStr);
            this.Comd = new OleDbCommand("", this.Conn);
        }

        /// <summary>
        /// The class does not implement IDisposable, so a using block will not call this. Both
        /// calls close the same connection, and closing it a second time does nothing.
        /// </summary>
        public void Dispose()
        {
            this.Comd.Connection.Close();
            this.Conn.Close();
        }


        public long getId()
        {
            return this.getId(StringHelper.DecodeBase64(""));
        }

        /// <summary>
        /// Runs a stored procedure and returns its one BigInt output parameter cast to long. A
        /// DBNull output makes the cast throw InvalidCastException, and the finally block still
        /// resets the command.
        /// </summary>
        public long getId(string spIdGen)
        {
            this.Comd.CommandType = CommandType.StoredProcedure;
            this.Comd.CommandText = StringHelper.DecodeBase64("");
            this.Comd.Parameters.Add(new OleDbParameter(StringHelper.DecodeBase64("QABpAGQA"), OleDbType.BigInt, 0, ParameterDirection.Output, false, 0, 0, StringHelper.DecodeBase64("SQBEAA=="), DataRowVersion.Default, null));
            long num;
            this.Conn.Open();
            try
            {
                this.Comd.ExecuteNonQuery();
                num = (long)this.Comd.Parameters[StringHelper.DecodeBase64("QABpAGQA")].Value;
            }
            finally
            {
                // Without clearing, the next getId would add the same parameter name twice.
                // Without restoring Text mode, ExecuteSQL and the others would send their SQL as a
                // procedure name.
                this.Comd.Parameters.Clear();
                this.Comd.CommandType = CommandType.Text;
                this.Conn.Close();
            }
            return num;
        }

        public void ExecuteSQL(string SQL)
        {
            this.Comd.CommandText = SQL;
            this.Conn.Open();
            try
            {
                this.Comd.ExecuteNonQuery();
            }
            finally
            {
                this.Conn.Close();
            }
        }

        public void FillDataSet(DataSet Ds, string SQL)
        {
            this.Da = new OleDbDataAdapter(SQL, this.Conn);
            this.Da.Fill(Ds, StringHelper.DecodeBase64("VAAxAA=="));
            this.Da.Dispose();
        }

        public void FillDataSet(DataSet Ds, string SQL, string srcTable)
        {
            this.Da = new OleDbDataAdapter(SQL, this.Conn);
            this.Da.Fill(Ds, srcTable);
            this.Da.Dispose();
        }

        /// <summary>
        /// StartRecord is a zero-based row offset and TotalRecord is a row limit, where 0 means no
        /// limit; for example, 20 and 10 load the 21st to 30th rows. Fill opens and closes the
        /// connection itself.
        /// </summary>
        public void FillDataSet(DataSet Ds, string SQL, int StartRecord, int TotalRecord)
        {
            this.Da = new OleDbDataAdapter(SQL, this.Conn);
            this.Da.Fill(Ds, StartRecord, TotalRecord, StringHelper.DecodeBase64("VAAxAA=="));
            this.Da.Dispose();
        }

        public void FillDataSet(DataSet Ds, string SQL, int StartRecord, int TotalRecord, string srcTable)
        {
            this.Da = new OleDbDataAdapter(SQL, this.Conn);
            this.Da.Fill(Ds, StartRecord, TotalRecord, srcTable);
            this.Da.Dispose();
        }


        /// <summary>
        /// Trims the whole file and splits it on CRLF, keeping empty entries, so "a\r\n\r\nb\r\n"
        /// gives "a", "", "b". An empty file gives one empty string, and LF-only breaks do not
        /// split.
        /// </summary>
        public static string[] GetDic(string FileName)
        {
            StreamReader reader = new StreamReader(HttpContext.Current.Server.MapPath(StringHelper.DecodeBase64("") + FileName));
            string str = reader.ReadToEnd();
            reader.Close();
            return str.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// arr is an n-by-2 array: column 0 holds names and column 1 holds values. Names go into
        /// the text unchanged, and only values pass through ReSQLKeyChar.
        /// </summary>
        public void InsertRecord(string[,] arr, string TableName)
        {
            string sTemp = StringHelper.DecodeBase64("SQBuAHMAZQByAHQAIABJAG4AdABvACAA") + TableName + StringHelper.DecodeBase64("KAA=");
            // Names are joined by a decoded separator, and the last one gets a decoded closing
            // fragment. With zero rows neither loop runs and no closing fragment is added. Values
            // below follow the same row order, so value j matches name j.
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

            this.Comd.CommandText = sTemp;
            this.Conn.Open();
            try
            {
                this.Comd.ExecuteNonQuery();
            }
            finally
            {
                this.Conn.Close();
            }
        }

        /// <summary>
        /// Reads one INI section and four keys into pSR, pDB, pAC and pPW. These back the
        /// SqlServer, DbName, AccName and PassWord properties and are interleaved with decoded
        /// fragments into connStr.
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
            connStr = StringHelper.DecodeBase64("") + this.pSR + StringHelper.DecodeBase64("OwBkAGEAdABhAGIAYQBzAGUAPQA=") + this.pDB + StringHelper.DecodeBase64("OwB1AHMAZQByACAAaQBkAD0A") + this.pAC + StringHelper.DecodeBase64("OwBwAGEAcwBzAHcAbwByAGQAPQA=") + this.pPW;
           
        }

        /// <summary>
        /// Replaces each occurrence of one decoded fragment with another. If the result then starts
        /// with an apostrophe, its first and last characters are dropped. A null input throws on
        /// Replace.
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
        /// Returns the first column of the first row as text, or "" when there is no row. A NULL
        /// cell also gives "", since DBNull.ToString returns an empty string.
        /// </summary>
        public string ReturnSQL(string SQL)
        {
            string str = "";
            this.Comd.CommandText = SQL;
            this.Conn.Open();
            try
            {
                this.Dr = this.Comd.ExecuteReader();
                if (this.Dr.Read())
                {
                    str = this.Dr[0].ToString();
                }
            }
            finally
            {
                this.Conn.Close();
            }
            return str;
        }

        /// <summary>
        /// Each name gets a decoded assignment fragment followed by its processed value, and pairs
        /// are joined by the separator with no closing fragment. strWhere is then appended exactly
        /// as given, after another decoded fragment.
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
            this.Comd.CommandText = sTemp + StringHelper.DecodeBase64("IABXAGgAZQByAGUAIAA=") + strWhere;
            this.Conn.Open();
            try
            {
                this.Comd.ExecuteNonQuery();
            }
            finally
            {
                this.Conn.Close();
            }
        }


        public string AccName { get => this.pAC; }

        public string DbName { get => this.pDB; }

        public string PassWord { get => this.pPW; }

        public string SqlServer { get => this.pSR; }


        public bool checkUserId(String check,String usb)
        {
            if (check.Equals(usb)) return true;
            return false;
        }
        /// <summary>
        /// Relies on getCheckUserId having filled the fields, and passes regStr as the USB id.
        /// Verify turns any exception into false.
        /// </summary>
        public bool checkUserId()
        {
            LicenseChecker sx = new LicenseChecker();
            return sx.Verify(userNAME, userId, userCnt, regStr, userCheck);
        }

        /// <summary>
        /// Falls back to a second path under the base directory without checking that it exists.
        /// Overwrites fName without rebuilding the connection already created.
        /// </summary>
        public void getCheckUserId()
        {
            fName = AppDomain.CurrentDomain.BaseDirectory + StringHelper.DecodeBase64("");

            if (!File.Exists(fName))
                fName = AppDomain.CurrentDomain.BaseDirectory + StringHelper.DecodeBase64("");



            IniFile Par = new IniFile();
            Par.FilePath = fName;
            Par.ReadInfo(StringHelper.DecodeBase64("cGVuY5Nevotufw=="));
            userNAME = Par.GetVal(StringHelper.DecodeBase64(""));
            userCnt = Par.GetVal(StringHelper.DecodeBase64("KHU3YnBlz5E="));
            userId = Par.GetVal(StringHelper.DecodeBase64("KHU3YhZ/91M="));
            userCheck = Par.GetVal(StringHelper.DecodeBase64("KHU3YoyawYsBeA=="));
            // After this call, regStr, userData and userUSB hold the same value.
            regStr = Par.GetVal(StringHelper.DecodeBase64("VQBTAEIASQBEAA=="));
            userData = regStr;
            userUSB = regStr;
            userUSBPID = Par.GetVal(StringHelper.DecodeBase64("cABpAGQA"));
            userUSBPIN = Par.GetVal(StringHelper.DecodeBase64(""));
        }

    }

 

}
