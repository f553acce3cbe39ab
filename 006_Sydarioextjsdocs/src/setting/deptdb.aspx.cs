using System;
using System.Data.SqlClient;
using System.Data;
using pelvetor;
using System.Collections.Generic;

namespace Sydario.extjs.docs.setting
{
    public class deptdeal : System.Web.UI.Page
    {
        #region treenode
        public class treenode
        {
            public string id;
            public string text;
            public string parent;
            public List<treenode> children = new List<treenode>();
            public bool findparent;
            public bool leaf;
        }
        #endregion

        private SydarioAccess ctx = new SydarioAccess();

        protected void Page_Load(object sender, EventArgs e)
        {
            string cmd = Request[StringCodec.Decode("YwBtAGQA")];
            if (cmd != null)
            {
                if (cmd == StringCodec.Decode("")) GetID();
                else if (cmd == StringCodec.Decode("ZwBlAHQAZABlAHAAdAB0AHIAZQBlAA==")) GetDeptTree();
                else if (cmd == StringCodec.Decode("YQBkAGQA")) AddDept();
                else if (cmd == StringCodec.Decode("ZABvAGIAaQBuAGQA")) DoBind(0);
                else if (cmd == StringCodec.Decode("ZABvAGIAaQBuAGQAdgBpAGUAdwA=")) DoBind(1);
                else if (cmd == StringCodec.Decode("ZGVs")) DelDept();
            }
            
        }

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static bool IsNumber(string value)
        {
            long number;
            return long.TryParse(value, out number);
        }

        protected void GetID()
        {
            Response.Write(DeptBuild.DeptID);
            Response.Flush();
        }

        #region DeptTree
        /// <summary>
        /// DeptTree 
        /// </summary>
        public void GetDeptTree()
        {
            DataBase db = new DataBase();
            DataSet ds = new DataSet();
            string str;
            int i = 0;   //depts parent
            int j = 0;   //all depts
            int count = System.Convert.ToInt32(db.ReturnSQL(StringCodec.Decode("cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKAAqACkAIABmAHIAbwBtACAAbQBhAGkAbgBfAEoARwA=")));
            treenode[] tn = new treenode[(count + 1) * (count + 1)];
            do
            {
                str = StringCodec.Decode("cwBlAGwAZQBjAHQAIABpAGQALAAgAG0AYwAsACAAcwBzACAAZgByAG8AbQAgAG0AYQBpAG4AXwBqAGcAIAB3AGgAZQByAGUAIABzAHMAPQA=") + i.ToString();  //select id, mc, ss from main_jg where ss=
                if (!string.IsNullOrEmpty(db.ReturnSQL(str)))
                {
                    db.FillDataSet(ds, str);
                    for (int k = 0; k < ds.Tables[0].Rows.Count; k++)
                    {
                        j += (k + 1);   //depts num
                        tn[j] = new treenode();
                        tn[j].id = ds.Tables[0].Rows[k][StringCodec.Decode("aQBkAA==")].ToString() ?? "";   //id
                        tn[j].text = ds.Tables[0].Rows[k]["mc"].ToString() ?? "";   //mc
                        tn[j].parent = ds.Tables[0].Rows[k]["ss"].ToString() ?? "";   //ss
                        tn[j].findparent = false;
                        string str2 = db.ReturnSQL(StringCodec.Decode("cwBlAGwAZQBjAHQAIABpAGQAIABmAHIAbwBtACAAbQBhAGkAbgBfAEoARwAgAHcAaABlAHIAZQAgAHMAcwA9AA==") + ds.Tables[0].Rows[k][StringCodec.Decode("aQBkAA==")].ToString());
                        if (string.IsNullOrEmpty(str2))
                            tn[j].leaf = true;
                    }
                    ds.Reset();
                }
                i++;
            } while (i <= count);            
            List<treenode> all = new List<treenode>();
            for (i = 0; i <= j; i++)   //ruler all the depts
            {
                for (int k = 0; k <= j; k++)
                {
                    if (tn[i] != null && tn[k] != null)
                    {
                        if (tn[i].id == tn[k].parent)
                        {
                            tn[i].children.Add(tn[k]);
                            tn[k].findparent = true;
                        }
                    }
                }
            }
            for (int k = 0; k <= j; k++)   //main depts
            {
                if (tn[k] != null && !tn[k].findparent)
                    all.Add(tn[k]);
            }
            db.Dispose();
            ds.Dispose();
            Response.Write(JSONHelper.ToJSON(all.ToArray()));
        }
        #endregion

        #region AddDept
        /// <summary>
        /// AddDept
        /// </summary>
        protected void AddDept()
        {
            DataBase db = new DataBase();
            string[,] dtrow = new string[5, 2];
            dtrow[0, 0] = StringCodec.Decode("bQBjAA==");  //mc
            dtrow[0, 1] = StringCodec.Decode("JwA=") + EscapeSql(Request[StringCodec.Decode("ZABlAHAAdABfAG4AYQBtAGUA")]) + StringCodec.Decode("JwA=");//dept_name
            dtrow[1, 0] = StringCodec.Decode("YgBoAA==");//bh
            dtrow[1, 1] = StringCodec.Decode("JwA=") + EscapeSql(Request[StringCodec.Decode("ZGVwdF9ubw==")]) + StringCodec.Decode("JwA=");
            dtrow[2, 0] = StringCodec.Decode("cwBzAA==");
            if (string.IsNullOrEmpty(Request[StringCodec.Decode("ZGVwdF9wYXJlbnQ=")]))
                dtrow[2, 1] = StringCodec.Decode("MAA=");
            else
                dtrow[2, 1] = StringCodec.Decode("JwA=") + EscapeSql(Request[StringCodec.Decode("ZGVwdF9wYXJlbnQ=")]) + StringCodec.Decode("JwA=");
            dtrow[3, 0] = StringCodec.Decode("bAB4AA==");   //lx
            dtrow[3, 1] = StringCodec.Decode("JwA=") + EscapeSql(Request[StringCodec.Decode("ZGVwdF90eXBl")]) + StringCodec.Decode("JwA=");//dept_type
            dtrow[4, 0] = StringCodec.Decode("cAB4AA==");  //px
            if (Request[StringCodec.Decode("ZGVwdF90eXBl")] == StringCodec.Decode("MAA="))
                dtrow[4, 1] = StringCodec.Decode("MQA=");
            else
                dtrow[4, 1] = StringCodec.Decode("MQAwADAA");
            if (DeptBuild.DeptID==null||DeptBuild.DeptID=="")
                db.InsertRecord(dtrow, StringCodec.Decode("ZGJvLm1haW5fSkc="));
            else if (IsNumber(DeptBuild.DeptID))
            {
                if (!Core.IsInt(Request[StringCodec.Decode("ZGVwdF9wYXJlbnQ=")]))
                    dtrow[2, 1] = StringCodec.Decode("JwA=") + EscapeSql(Request[StringCodec.Decode("ZGVwdF9wYXJlbnQ=")]) + StringCodec.Decode("JwA=");
                string parentID = db.ReturnSQL(StringCodec.Decode("cwBlAGwAZQBjAHQAIABzAHMAIABmAHIAbwBtACAAbQBhAGkAbgBfAEoARwAgAHcAaABlAHIAZQAgAGkAZAA9AA==") + DeptBuild.DeptID);
                string parent = db.ReturnSQL(StringCodec.Decode("cwBlAGwAZQBjAHQAIABsAHgAIABmAHIAbwBtACAAbQBhAGkAbgBfAEoARwAgAHcAaABlAHIAZQAgAGkAZAA9AA==") + DeptBuild.DeptID);
                db.UpdateRecord(dtrow, StringCodec.Decode("ZGJvLm1haW5fSkc="), StringCodec.Decode("SQBEAD0A") + DeptBuild.DeptID);
                if (parent != StringCodec.Decode("MAA="))
                    db.ExecuteSQL(StringCodec.Decode("dQBwAGQAYQB0AGUAIABtAGEAaQBuAF8AagBnACAAcwBlAHQAIABzAHMAPQA=") + parentID + StringCodec.Decode("IAB3AGgAZQByAGUAIABzAHMAPQA=") + DeptBuild.DeptID);//update main_JG set ss= where ss= 
            }
            db.Dispose();
        }
        #endregion

        #region DoBind
        protected void DoBind(int i)
        {
            DataBase db = new DataBase();
            DataSet ds = new DataSet();
            bool found = false;
            if (i == 0)
            {
                if (DeptBuild.DeptID != null && DeptBuild.DeptID != "" && IsNumber(DeptBuild.DeptID))  //deptID
                {
                    string rid = db.ReturnSQL(StringCodec.Decode("UwBlAGwAZQBjAHQAIAAqACAARgByAG8AbQAgAG0AYQBpAG4AXwBKAEcAIAB3AGgAZQByAGUAIABpAGQAIAA9AA==") + DeptBuild.DeptID);
                    if (rid != null && rid != "")
                    {
                        db.FillDataSet(ds, StringCodec.Decode("UwBlAGwAZQBjAHQAIAAqACAARgByAG8AbQAgAG0AYQBpAG4AXwBKAEcAIAB3AGgAZQByAGUAIABpAGQAIAA9AA==") + DeptBuild.DeptID);
                        found = true;
                    }
                }
            }
            else if (i == 1)
            {
                string deptBhID = Request[StringCodec.Decode("ZGVwdF9iaF9pZA==")];
                if (deptBhID != null && deptBhID != "" && IsNumber(deptBhID))
                {
                    string brid = db.ReturnSQL(StringCodec.Decode("UwBlAGwAZQBjAHQAIAAqACAARgByAG8AbQAgAG0AYQBpAG4AXwBKAEcAIAB3AGgAZQByAGUAIABpAGQAIAA9AA==") + deptBhID);
                    if (brid != null && brid != "")
                    {
                        db.FillDataSet(ds, StringCodec.Decode("UwBlAGwAZQBjAHQAIAAqACAARgByAG8AbQAgAG0AYQBpAG4AXwBKAEcAIAB3AGgAZQByAGUAIABpAGQAIAA9AA==") + deptBhID);
                        found = true;
                    }
                }
            }
            if (found)
            {
                string sz = StringCodec.Decode("ewAgAGQAZQBwAHQAXwBuAGEAbQBlADoAIAAnAA==") + ds.Tables[0].Rows[0][StringCodec.Decode("bQBjAA==")].ToString() + StringCodec.Decode("JwAsACAA");
                sz = sz + StringCodec.Decode("ZABlAHAAdABfAG4AbwA6ACAAJwA=") + ds.Tables[0].Rows[0][StringCodec.Decode("YgBoAA==")].ToString() + StringCodec.Decode("JwAsACAA");
                string ssname = db.ReturnSQL(StringCodec.Decode("cwBlAGwAZQBjAHQAIABtAGMAIABmAHIAbwBtACAAbQBhAGkAbgBfAEoARwAgAHcAaABlAHIAZQAgAGkAZAA9AA==") + ds.Tables[0].Rows[0][StringCodec.Decode("cwBzAA==")].ToString());
                sz = sz + StringCodec.Decode("ZABlAHAAdABfAHAAYQByAGUAbgB0AF8AaQBkADoAIAAnAA==") + ds.Tables[0].Rows[0][StringCodec.Decode("cwBzAA==")].ToString() + StringCodec.Decode("JwAsACAA");
                if (ssname == null || ssname == "")
                    sz += StringCodec.Decode("ZABlAHAAdABfAHAAYQByAGUAbgB0ADoAIAAnACcALAAgAA==");
                else
                    sz = sz + StringCodec.Decode("ZABlAHAAdABfAHAAYQByAGUAbgB0ADoAIAAnAA==") + ssname + StringCodec.Decode("JwAsACAA");
                sz = sz + StringCodec.Decode("ZABlAHAAdABfAHQAeQBwAGUAOgAgACcA") + ds.Tables[0].Rows[0][StringCodec.Decode("bAB4AA==")].ToString() + StringCodec.Decode("JwA=");
                string str2 = StringCodec.Decode("cwBlAGwAZQBjAHQAIAAqACAAZgByAG8AbQAgAGEAXwBZAEgAIAB3AGgAZQByAGUAIABpAGQAPQA=") + ds.Tables[0].Rows[0][StringCodec.Decode("ZgB6AHIA")].ToString();
                if (db.ReturnSQL(str2) != null && db.ReturnSQL(str2) != "")
                {
                    DataSet ds2 = new DataSet();
                    db.FillDataSet(ds2, str2);
                    sz = sz + StringCodec.Decode("LAAgAHUAcwBlAHIAXwBuAGEAbQBlADoAIAAnAA==") + ds2.Tables[0].Rows[0][StringCodec.Decode("eABtAA==")].ToString() + StringCodec.Decode("JwAsACAA"); 
                    sz = sz + StringCodec.Decode("dQBzAGUAcgBfAHMAZQB4ADoAIAAnAA==") + ds2.Tables[0].Rows[0][StringCodec.Decode("eABiAA==")].ToString() + StringCodec.Decode("JwAsACAA");
                    sz = sz + StringCodec.Decode("dQBzAGUAcgBfAHAAaABvAHQAbwA6ACAAJwA=") + ds2.Tables[0].Rows[0][StringCodec.Decode("egBwAA==")].ToString() + StringCodec.Decode("JwAsACAA");
                    sz = sz + StringCodec.Decode("dQBzAGUAcgBfAHQAZQBsADoAIAAnAA==") + ds2.Tables[0].Rows[0][StringCodec.Decode("ZABoAA==")].ToString() + StringCodec.Decode("JwAsACAA");
                    sz = sz + StringCodec.Decode("dQBzAGUAcgBfAHgAeAA6ACAAJwA=") + ds2.Tables[0].Rows[0][StringCodec.Decode("eAB4AA==")].ToString() + StringCodec.Decode("JwAsACAA");
                    sz = sz + StringCodec.Decode("dQBzAGUAcgBfAGUAeAAxADoAIAAnAA==") + ds2.Tables[0].Rows[0][StringCodec.Decode("ZQB4ADEA")].ToString() + StringCodec.Decode("JwAsACAA");
                    sz = sz + StringCodec.Decode("dQBzAGUAcgBfAGkAZAA6ACAAJwA=") + ds2.Tables[0].Rows[0][StringCodec.Decode("aQBkAA==")].ToString() + StringCodec.Decode("JwA=");
                    ds2.Dispose();
                }
                else
                {
                    sz += StringCodec.Decode("");
                }
                sz += StringCodec.Decode("fQA=");
                Response.Write(sz);
                Response.Flush();
            }
            else
            {
                Response.Write(StringCodec.Decode("ew0KCQlpc3Byb21wdDp0cnVlLA0KCQltc2c6J+ayoeacieWKoOi9veWIsOiusOW9lSEhIScNCgl9"));
                Response.Flush();
            }
            db.Dispose();
            ds.Dispose();
        }
        #endregion

        private void DelDept()
        {
            DataBase db = new DataBase();
            string id = Request[StringCodec.Decode("ZGVwdF9pZA==")];
            if (!IsNumber(id))
            {
                db.Dispose();
                return;
            }
            string xibie = db.ReturnSQL(StringCodec.Decode("cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKAAqACkAIABmAHIAbwBtACAAbQBhAGkAbgBfAEoARwAgAHcAaABlAHIAZQAgAHMAcwA9AA==") + id);
            string myname = db.ReturnSQL(StringCodec.Decode("cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKAAqACkAIABmAHIAbwBtACAAYQBfAFkASAAgAHcAaABlAHIAZQAgAGIAbQA9AA==") + id);
            string sss = db.ReturnSQL(StringCodec.Decode("cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKAAqACkAIABmAHIAbwBtACAAbQBhAGkAbgBfAEoARwA="));
            if (sss == StringCodec.Decode("MQA="))
                throw new Exception(StringCodec.Decode("6lNYWyhXAE4qTuiQ6JUNTv2AIFJklg=="));
            if (xibie != StringCodec.Decode("MAA="))
                throw new Exception(StringCodec.Decode("6JDolQtOYpdYWyhXWFTlXQ1O/YAgUmSW"));
            if (myname != StringCodec.Decode("MAA="))
                throw new Exception(StringCodec.Decode("w5HilNValCDkuIrmtbfnvZHnq5nnm4TngKjnlKjmiLfnibnmnYPorr7nva7njrDph5E="));
            db.ExecuteSQL(StringCodec.Decode("ZABlAGwAZQB0AGUAIABmAHIAbwBtACAAbQBhAGkAbgBfAEoARwAgAHcAaABlAHIAZQAgAGkAZAA9AA==") + id);
            db.Dispose();
        }

    }
}
