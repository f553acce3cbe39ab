/*
 * Builds a printable page for one record chosen by a request parameter. Page_Load runs a guarded
 * row-count check, turns the ID parameter into the digit-only string khid, hides panels p0–p3 and
 * p5, then calls each display method whose flag matches. displaykh fills the lb_* labels in p5
 * from a single row and adds a cell to T0. displayxght, displayxgxm and displaykhlxr each query
 * rows keyed by khid and add one HtmlTableRow per result row to T1, T2 or T3. Each method opens
 * its own pelvetor.DataBase and DataSet and shows its panel only when rows come back. khid is the
 * only shared state, so Page_Load must set it before any display method runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Sydario.extjs.docs.contract;

namespace Sydario.extjs.docs.kh
{
    public class khprint : System.Web.UI.Page
    {

        //全局区域
        protected string khid;
        /// <summary>
        /// Page controls declared by hand to match the markup. Their names must stay equal to the
        /// control IDs for ASP.NET to bind them.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        /// <summary>
        /// p5 holds the lb_* labels filled by displaykh. It ends up visible only when that method
        /// finds a row.
        /// </summary>
        protected System.Web.UI.WebControls.Panel p5;
        /// <summary>
        /// Each label is filled from one column of row 0 in displaykh. It gets the
        /// au.ns("ADAAMAAw") placeholder when that column's text is empty.
        /// </summary>
        protected System.Web.UI.WebControls.Label lb_mc;
        protected System.Web.UI.WebControls.Label lb_bh;
        protected System.Web.UI.WebControls.Label lb_lb;
        protected System.Web.UI.WebControls.Label lb_dz;
        protected System.Web.UI.WebControls.Label lb_gyszt;
        protected System.Web.UI.WebControls.Label lb_yb;
        protected System.Web.UI.WebControls.Label lb_dq;
        protected System.Web.UI.WebControls.Label lb_gj;
        protected System.Web.UI.WebControls.Label lb_wz;
        protected System.Web.UI.WebControls.Label lb_fr;
        protected System.Web.UI.WebControls.Label lb_zczj;
        protected System.Web.UI.WebControls.Label lb_khyh;
        protected System.Web.UI.WebControls.Label lb_zh;
        protected System.Web.UI.WebControls.Label lb_lxr;
        protected System.Web.UI.WebControls.Label lb_yddh;
        protected System.Web.UI.WebControls.Label lb_lxrdh;
        protected System.Web.UI.WebControls.Label lb_cz;
        /// <summary>
        /// Each of the panels p0 to p3 wraps the table with the same digit (T0 to T3). A panel is
        /// visible at the end of the request only when its display method ran and its query
        /// returned rows.
        /// </summary>
        protected System.Web.UI.WebControls.Panel p0;
        protected System.Web.UI.HtmlControls.HtmlTable T0;
        protected System.Web.UI.WebControls.Panel p1;
        protected System.Web.UI.HtmlControls.HtmlTable T1;
        protected System.Web.UI.WebControls.Panel p2;
        protected System.Web.UI.HtmlControls.HtmlTable T2;
        protected System.Web.UI.WebControls.Panel p3;
        protected System.Web.UI.HtmlControls.HtmlTable T3;
       
        /// <summary>
        /// The order of steps matters: first the guard, then khid, then hiding the panels, then the
        /// display calls. Every display method reads khid and turns its own panel back on after the
        /// blanket hide.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // When O0DO0.___() returns false, a scalar count is read and the page redirects if it
            // is above 22. On .NET Framework, Response.Redirect(string) ends the request with a
            // ThreadAbortException, and the runtime raises it again after the empty catch, so the
            // redirect still stops the page.
            if (!O0DO0.___())
            {
                try
                {
                    pelvetor.DataBase DB = new pelvetor.DataBase();
                    // int.Parse throws if the scalar text is not an integer. The empty catch below
                    // then skips the redirect, and the rest of Page_Load runs.
                    int i = int.Parse(DB.ReturnSQL(au.ns("cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKABpAGQAKQAgAGYAcgBvAG0AIABoAHQAXwBoAHQA")));
                    DB.Dispose();
                    if (i > 22) { Response.Redirect(au.ns("fgAvAGQAZQBmAGEAdQBsAHQALgBhAHMAcAB4AA==")); }
                }
                catch { }
            }
            // Request[...] looks up the name in the query string, form, cookies and server
            // variables, in that order, and returns null when it is absent.
            khid = Request[au.ns("SQBEAA==")];
            int khidValue;
            // Limits khid to a parsed integer: "42" stays "42", "007" becomes "7", and "42 x", an
            // empty value or a missing parameter (null) all become "0". Every display method
            // appends khid straight into its SQL text, so this step must come before them.
            khid = int.TryParse(khid, out khidValue) ? khidValue.ToString() : "0";
            // showkh is assigned the same au.ns argument the check below compares it with, so the
            // first section depends on no request parameter. The three flags read next do.
            string showkh = au.ns("MQA=");
            // Each of these request values turns on its section only when it equals the
            // au.ns("MQA=") value.
            string xghT = Request[au.ns("eABnAGgAdAA=")];
            string xgxm = Request[au.ns("eABnAHgAbQA=")];
            string khlxr = Request[au.ns("bAB4AHIA")];
            // Every panel starts hidden, so a section that is not requested, or that finds no
            // rows, stays out of the printed output.
            p0.Visible = false;
            p1.Visible = false;
            p2.Visible = false;
            p3.Visible = false;
            p5.Visible = false;
            //如果是显示客户信
            if (showkh == au.ns("MQA="))
            {
                // Called first, so p5, the labels and T0 are filled before the contract, project
                // and contact tables are built.
                displaykh();
            }
            //如果是显示相关合同
            if (xghT == au.ns("MQA="))
            {
                displayxght();
            }
            //如果是显示项目信息
            if (xgxm == au.ns("MQA="))
            {
                displayxgxm();
            }

            //如果是显示客户联系人的信息
            if (khlxr == au.ns("MQA="))
            {
                displaykhlxr();
            }

        }

        /// <summary>
        /// 显示客户基本信息
        /// </summary>
        public void displaykh()
        {

            // oRow is created once here. The loop below adds every cell to this same row object.
            HtmlTableCell cell;
            HtmlTableRow oRow = new HtmlTableRow();
            pelvetor.DataBase DB = new pelvetor.DataBase();
            System.Data.DataSet dst = new System.Data.DataSet();
            p5.Visible = true;
            // Fills dst from a query made of an au.ns prefix plus khid. Because khid is digits or
            // "0", only a number is appended.
            DB.FillDataSet(dst, au.ns("c2VsZWN0ICogZnJvbSBraF9raCBXaGVyZSBpZD0=") + khid);
            // No rows: both p0 and p5 are hidden and the DataSet and DB object are disposed, so no
            // label in this method is set.
            if (dst.Tables[0].Rows.Count == 0)
            {

                Response.Write( au.ns(""));
                p0.Visible = false;
                p5.Visible = false;
                DB.Dispose();
                dst.Dispose();
            }
            else
            {
                //公司名称
                if (dst.Tables[0].Rows[0][au.ns("bW")].ToString() == null || dst.Tables[0].Rows[0][au.ns("bW")].ToString() == "")
                {
                    lb_mc.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_mc.Text = dst.Tables[0].Rows[0][au.ns("bW")].ToString();
                }
                //编号
                if (dst.Tables[0].Rows[0][au.ns("YgBoAA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("YgBoAA==")].ToString() == "")
                {
                    lb_bh.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_bh.Text = dst.Tables[0].Rows[0][au.ns("YgBoAA==")].ToString();
                }
                //类别
                if (dst.Tables[0].Rows[0][au.ns("bABiAA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("bABiAA==")].ToString() == "")
                {
                    lb_lb.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_lb.Text = dst.Tables[0].Rows[0][au.ns("bABiAA==")].ToString();
                }
                //规模状态
                if (dst.Tables[0].Rows[0][au.ns("ZwB5AHMAegB0AA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("ZwB5AHMAegB0AA==")].ToString() == "")
                {
                    lb_gyszt.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_gyszt.Text = dst.Tables[0].Rows[0][au.ns("ZwB5AHMAegB0AA==")].ToString();
                }
                //地址
                if (dst.Tables[0].Rows[0][au.ns("ZAB6AA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("ZAB6AA==")].ToString() == "")
                {
                    lb_dz.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_dz.Text = dst.Tables[0].Rows[0][au.ns("ZAB6AA==")].ToString();
                }
                //邮编
                if (dst.Tables[0].Rows[0][au.ns("eQBiAA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("eQBiAA==")].ToString() == "")
                {
                    lb_yb.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_yb.Text = dst.Tables[0].Rows[0][au.ns("eQBiAA==")].ToString();
                }
                //地区
                if (dst.Tables[0].Rows[0][au.ns("ZABxAA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("ZABxAA==")].ToString() == "")
                {
                    lb_dq.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_dq.Text = dst.Tables[0].Rows[0][au.ns("ZABxAA==")].ToString();
                }
                //国家
                if (dst.Tables[0].Rows[0][au.ns("Z2o=")].ToString() == null || dst.Tables[0].Rows[0][au.ns("Z2o=")].ToString() == "")
                {
                    lb_gj.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_gj.Text = dst.Tables[0].Rows[0][au.ns("Z2o=")].ToString();
                }
                //Web主页
                if (dst.Tables[0].Rows[0][au.ns("dwB6AA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("dwB6AA==")].ToString() == "")
                {
                    lb_wz.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_wz.Text = dst.Tables[0].Rows[0][au.ns("dwB6AA==")].ToString();
                }
                //法人
                if (dst.Tables[0].Rows[0][au.ns("ZgByAA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("ZgByAA==")].ToString() == "")
                {
                    lb_fr.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_fr.Text = dst.Tables[0].Rows[0][au.ns("ZgByAA==")].ToString();
                }
                //注册资金
                if (dst.Tables[0].Rows[0][au.ns("egBjAHoAagA=")].ToString() == null || dst.Tables[0].Rows[0][au.ns("egBjAHoAagA=")].ToString() == "")
                {
                    lb_zczj.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    // Parses the column with Convert.ToDecimal, formats it with the
                    // au.ns("ezBbOiMsIyMxM30uMDB9") format string and appends the
                    // au.ns("IABDUQ==") text. Text that cannot be converted makes
                    // Convert.ToDecimal throw a FormatException.
                    lb_zczj.Text = string.Format(au.ns("ezBbOiMsIyMxM30uMDB9" ), Convert.ToDecimal(dst.Tables[0].Rows[0][au.ns("egBjAHoAagA=")].ToString())) + au.ns("IABDUQ==" );
                }
                //开户银行
                if (dst.Tables[0].Rows[0][au.ns("awBoAHkAaAA=")].ToString() == null || dst.Tables[0].Rows[0][au.ns("awBoAHkAaAA=")].ToString() == "")
                {
                    lb_khyh.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_khyh.Text = dst.Tables[0].Rows[0][au.ns("awBoAHkAaAA=")].ToString();
                }
                //帐号
                if (dst.Tables[0].Rows[0][au.ns("egBoAA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("egBoAA==")].ToString() == "")
                {
                    lb_zh.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_zh.Text = dst.Tables[0].Rows[0][au.ns("egBoAA==")].ToString();
                }
                //联系人
                if (dst.Tables[0].Rows[0][au.ns("bAB4AHIA")].ToString() == null || dst.Tables[0].Rows[0][au.ns("bAB4AHIA")].ToString() == "")
                {
                    lb_lxr.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_lxr.Text = dst.Tables[0].Rows[0][au.ns("bAB4AHIA")].ToString();
                }
                //联系人移动电话
                if (dst.Tables[0].Rows[0][au.ns("eQBkAGQAaAA=")].ToString() == null || dst.Tables[0].Rows[0][au.ns("eQBkAGQAaAA=")].ToString() == "")
                {
                    lb_yddh.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_yddh.Text = dst.Tables[0].Rows[0][au.ns("eQBkAGQAaAA=")].ToString();
                }
                //联系人电话
                if (dst.Tables[0].Rows[0][au.ns("bAB4AHIAZABoAA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("bAB4AHIAZABoAA==")].ToString() == "")
                {
                    lb_lxrdh.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_lxrdh.Text = dst.Tables[0].Rows[0][au.ns("bAB4AHIAZABoAA==")].ToString();
                }
                //备注
                if (dst.Tables[0].Rows[0][au.ns("YwB6AA==")].ToString() == null || dst.Tables[0].Rows[0][au.ns("YwB6AA==")].ToString() == "")
                {
                    lb_cz.Text = au.ns("ADAAMAAw");
                }
                else
                {
                    lb_cz.Text = dst.Tables[0].Rows[0][au.ns("YwB6AA==")].ToString();
                }

                // p0 is switched on only on this path, so T0 is shown only when the row exists.
                p0.Visible = true;
                // Runs once per returned row. Each pass builds a new cell from row 0's value,
                // appends it to oRow and adds oRow to T0.
                for (int i = 0; i < dst.Tables[0].Rows.Count; i++)
                {
                    cell = new HtmlTableCell();
                    cell.Height = au.ns("YQB1AHQAbwA=" );
                    cell.Align = au.ns("bABlAGYAdAA=" );
                    if (dst.Tables[0].Rows[0][au.ns("")].ToString() == null || dst.Tables[0].Rows[0][au.ns("")].ToString() == "")
                    {
                        cell.InnerHtml = au.ns("");
                    }
                    else
                    {
                        // The value is HTML-encoded before Replace, so markup characters from the
                        // column show as text. The replacement text added afterwards goes into
                        // InnerHtml without encoding.
                        cell.InnerHtml = HttpUtility.HtmlEncode(dst.Tables[0].Rows[0][au.ns("")].ToString()).Replace(au.ns("CgA=" ), au.ns("PABiAHIAPgA=" ));
                    }
                    oRow.Cells.Add(cell);
                    T0.Rows.Add(oRow);
                }
                // On this path the DB object and DataSet are released here. The empty branch above
                // disposes them in its own code.
                DB.Dispose();
                dst.Dispose();
            }
        }

        /// <summary>
        /// 显示相关合同的信息
        /// </summary>
        public void displayxght()
        {
            // The panel is shown before the query and hidden again in the empty branch.
            p1.Visible = true;
            HtmlTableCell cell;
            HtmlTableRow oRow = new HtmlTableRow();
            pelvetor.DataBase DB = new pelvetor.DataBase();
            System.Data.DataSet dst = new System.Data.DataSet();
            // The SQL is the au.ns prefix plus khid, followed by the second au.ns fragment
            // appended before FillDataSet.
            string sql = au.ns("c2VsZWN0ICogZnJvbSBraF9odCBXaGVyZSBraFRt" ) + khid;
            dst.Reset();
            sql += au.ns("IABvAHIAZABlAHIAIABiAHkAIABpAGQA" );
            DB.FillDataSet(dst, sql);
            // No rows: p1 is hidden again and the resources are released, so T1 stays as the
            // markup defines it.
            if (dst.Tables[0].Rows.Count == 0)
            {

                Response.Write( au.ns(""));
                p1.Visible = false;
                DB.Dispose();
                dst.Dispose();

            }
            else
            {
                // Builds one table row per result row, in the order the query returns them.
                for (int i = 0; i < dst.Tables[0].Rows.Count; i++)
                {

                    // A new HtmlTableRow on each pass, so each result row becomes its own row in
                    // T1.
                    oRow = new HtmlTableRow();
                    oRow.BgColor = au.ns("");
                    //序号
                    cell = new HtmlTableCell();
                    cell.Align = au.ns("");
                    // The first cell holds the row's position starting at 1: the third result row
                    // shows "3".
                    cell.InnerText = (i + 1).ToString();
                    oRow.Cells.Add(cell);
                    cell = new HtmlTableCell();
                    cell.Align = au.ns("");
                    //标题
                    if (dst.Tables[0].Rows[i][au.ns("SAB0AG0AYwA=")].ToString() == null || dst.Tables[0].Rows[i][au.ns("SAB0AG0AYwA=")].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("SAB0AG0AYwA=")].ToString();
                    }
                    oRow.Cells.Add(cell);
                    //编号
                    cell = new HtmlTableCell();
                    cell.Align = au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("SAB0AGIAaAA=")].ToString() == null || dst.Tables[0].Rows[i][au.ns("SAB0AGIAaAA=")].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("SAB0AGIAaAA=")].ToString();
                    }
                    oRow.Cells.Add(cell);
                    // 类别
                    cell = new HtmlTableCell();
                    cell.Align =au.ns("");
                    // When the value is present, the cell gets the result of a second ReturnSQL
                    // query instead. That query is the au.ns prefix followed by the row's
                    // au.ns("bABiAA==") column, and it runs on the same DB object before DB is
                    // disposed.
                    if (dst.Tables[0].Rows[i][au.ns("TABiAA==")].ToString() == null || dst.Tables[0].Rows[i][au.ns("TABiAA==")].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = DB.ReturnSQL(au.ns("UwBlAGwAZQBjAHQAIABsAGIAIABGAHIAbwBtACAAaAB0AF8AbABiACAAVwBoAGUAcgBlACAAaQBkAD0A")+dst.Tables[0].Rows[i][au.ns("bABiAA==")].ToString());
                    }
                    oRow.Cells.Add(cell);
                    // 时间
                    cell = new HtmlTableCell();
                    cell.Align = au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("SgBsAHMAagA=")].ToString() == null || dst.Tables[0].Rows[i][au.ns("SgBsAHMAagA=")].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        // Convert.ToDateTime converts the raw value, and ToShortDateString renders
                        // it in the current thread culture's short date pattern. A value that
                        // cannot be converted throws.
                        cell.InnerText = Convert.ToDateTime(dst.Tables[0].Rows[i][au.ns("SgBsAHMAagA=")]).ToShortDateString();
                    }
                    oRow.Cells.Add(cell);
                    // 费用
                    cell = new HtmlTableCell();
                    cell.Align = au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("aAB0AGoAZQAxAA==")].ToString() == null || dst.Tables[0].Rows[i][au.ns("aAB0AGoAZQAxAA==")].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        string jfstr = dst.Tables[0].Rows[i][au.ns("aAB0AGoAZQAxAA==")].ToString();
                        if (jfstr == null || jfstr == "")
                        {
                            jfstr =au.ns("MAA=" );
                        }
                        
                        // Convert.ToDecimal parses jfstr with the current culture. The result is
                        // formatted with the au.ns("ezBbOiMsIyMwLjAwfQ==") format string.
                        cell.InnerText = string.Format(au.ns("ezBbOiMsIyMwLjAwfQ=="), Convert.ToDecimal(jfstr));
                    }
                    oRow.Cells.Add(cell);
                    // 备注
                    cell = new HtmlTableCell();
                    cell.Align =au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("")].ToString() == null || dst.Tables[0].Rows[i][au.ns("")].ToString() == "")
                    {
                        // The placeholder is set through InnerHtml here. A real value goes through
                        // InnerText, which HTML-encodes it when the cell renders.
                        cell.InnerHtml = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("")].ToString();
                    }
                    oRow.Cells.Add(cell);
                    // The row is added to T1 only after all seven cells, so every row in T1 has
                    // the same number of columns.
                    T1.Rows.Add(oRow);
                }
                // Disposed after the loop because the lookup inside the loop still uses DB.
                DB.Dispose();
                dst.Dispose();

            }
        }

        /// <summary>
        /// 显示项目的信息
        /// </summary>
        public void displayxgxm()
        {
            // The panel is shown first and hidden again in the empty branch, the same as in
            // displayxght.
            p2.Visible = true;
            HtmlTableCell cell;
            HtmlTableRow oRow = new HtmlTableRow();
           
            pelvetor.DataBase DB = new pelvetor.DataBase();
            System.Data.DataSet dst = new System.Data.DataSet();
            dst.Reset();
            // The query is the au.ns prefix, then khid, then the same trailing au.ns fragment that
            // displayxght appends.
            DB.FillDataSet(dst, au.ns("UwBlAGwAZQBjAHQAIAAqACAARgByAG8AbQAgAHgAbQAgAFcAaABlAHIAZQAgAFAAcgBvAEkARAA9AA==" ) + khid + au.ns("IABvAHIAZABlAHIAIABiAHkAIABpAGQA" ));
            if (dst.Tables[0].Rows.Count == 0)
            {

                Response.Write( au.ns(""));
                p2.Visible = false;
                DB.Dispose();
                dst.Dispose();

            }
            else
            {
                // Each pass builds six cells: the 1-based position and then five column values,
                // and adds the row to T2.
                for (int i = 0; i < dst.Tables[0].Rows.Count; i++)
                {

                    oRow = new HtmlTableRow();
                    oRow.BgColor = au.ns("");
                    //序
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");
                    cell.InnerText = (i + 1).ToString();
                    oRow.Cells.Add(cell);
                    //项目名称
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");                   
                    if (dst.Tables[0].Rows[i][au.ns("WABtAE4AYQBtAGUA" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("WABtAE4AYQBtAGUA" )].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("WABtAE4AYQBtAGUA" )].ToString();
                    }                  
                    oRow.Cells.Add(cell);
                    //开发方
                    cell = new HtmlTableCell();
                    cell.Align = au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("WABtAE4AbwA=" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("WABtAE4AbwA=" )].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("WABtAE4AbwA=" )].ToString();
                    }
                    oRow.Cells.Add(cell);
                    // 运行平台
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("" )].ToString() == "")
                    {
                        cell.InnerText =  au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("" )].ToString();
                    }
                    oRow.Cells.Add(cell);
                    // 终验日期
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("WABtAFMAaQBnAG4AVABpAG0AZQA=" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("WABtAFMAaQBnAG4AVABpAG0AZQA=" )].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        // The date is rendered with ToShortDateString in the current culture. A
                        // value that cannot be converted throws out of the method.
                        cell.InnerText = Convert.ToDateTime(dst.Tables[0].Rows[i][au.ns("WABtAFMAaQBnAG4AVABpAG0AZQA=" )]).ToShortDateString();
                    }
                    oRow.Cells.Add(cell);
                    // 金额
                    cell = new HtmlTableCell();
                    cell.Align = au.ns("");
                    // For this amount, an empty value gets au.ns("") through InnerHtml rather than
                    // the placeholder. A present value is shown as raw text with no number
                    // formatting, unlike the amount cell in displayxght.
                    if (dst.Tables[0].Rows[i][au.ns("WABtAEoAbAByAA==" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("WABtAEoAbAByAA==" )].ToString() == "")
                    {
                        cell.InnerHtml = au.ns("");                   
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("WABtAEoAbAByAA==" )].ToString();
                    }
                    oRow.Cells.Add(cell);                  
                    // Each row is added to T2 after all six cells are in place.
                    T2.Rows.Add(oRow);
                }
                // The DB object and DataSet are released only after the whole table is built.
                DB.Dispose();
                dst.Dispose();
            }
        }


        /// <summary>
        /// 显示客户联系人的信息
        /// </summary>
        public void displaykhlxr()
        {
            // Shown before the query. The empty branch hides it again, so p3 is visible only when
            // rows come back.
            p3.Visible = true;
            HtmlTableCell cell;
            HtmlTableRow oRow = new HtmlTableRow();
            pelvetor.DataBase DB = new pelvetor.DataBase();
            System.Data.DataSet dst = new System.Data.DataSet();
            dst.Reset();
            // The query is the au.ns prefix followed directly by khid, with no trailing fragment,
            // so rows come back in whatever order the database gives.
            DB.FillDataSet(dst, au.ns("UwBlAGwAZQBjAHQAIAAqACAARgByAG8AbQAgAGsAaABfAEwAWABSACAAVwBoAGUAcgBlACAAcwBzAD0A" ) + khid);
            if (dst.Tables[0].Rows.Count == 0)
            {

                Response.Write( au.ns(""));
                p3.Visible = false;
                DB.Dispose();
                dst.Dispose();

            }
            else
            {
                // Builds seven cells per result row: the 1-based position and then six column
                // values, added to T3.
                for (int i = 0; i < dst.Tables[0].Rows.Count; i++)
                {

                    oRow = new HtmlTableRow();
                    oRow.BgColor = au.ns("");
                    //序
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");
                    cell.InnerText = (i + 1).ToString();
                    oRow.Cells.Add(cell);
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");
                    //姓名
                    if (dst.Tables[0].Rows[i][au.ns("bAB4AHIA" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("bAB4AHIA" )].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("bAB4AHIA" )].ToString();
                    }
                    oRow.Cells.Add(cell);
                    //部门
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("YgBtAA==" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("YgBtAA==" )].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("YgBtAA==" )].ToString();
                    }
                    oRow.Cells.Add(cell);
                    // 职务
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("" )].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("" )].ToString();
                    }
                    oRow.Cells.Add(cell);
                    // 联系方式
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("YwB6AA==" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("YwB6AA==" )].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("YwB6AA==" )].ToString();
                    }
                    oRow.Cells.Add(cell);
                    // 联系重点
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("" )].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("" )].ToString();
                    }
                    oRow.Cells.Add(cell);
                    // 备注
                    cell = new HtmlTableCell();
                    cell.Align =  au.ns("");
                    if (dst.Tables[0].Rows[i][au.ns("" )].ToString() == null || dst.Tables[0].Rows[i][au.ns("" )].ToString() == "")
                    {
                        cell.InnerText = au.ns("ADAAMAAw");
                    }
                    else
                    {
                        // The value goes through InnerText, so the text that Replace inserts is
                        // HTML-encoded when rendered. displaykh puts its replaced value into
                        // InnerHtml instead.
                        cell.InnerText = dst.Tables[0].Rows[i][au.ns("" )].ToString().Replace(au.ns("CgA=" ), au.ns("PABiAHIAPgA=" ));
                    }
                    oRow.Cells.Add(cell);                    
                    // The row is added to T3 after all seven cells, so every row has the same
                    // column count.
                    T3.Rows.Add(oRow);
                }
                // The DB object and DataSet are released after the loop, the same as in the other
                // display methods.
                DB.Dispose();
                dst.Dispose();

            }
        }
    }
}
