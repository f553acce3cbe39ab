/*
 * Fetches customer records matching a search string and sends them to the browser as a spreadsheet
 * download. On each load the page may first run a scalar query through pelvetor.DataBase and
 * redirect away when the result exceeds 25. ExportExcel reads a request parameter and passes it to
 * Select, which builds a LINQ predicate over Kh_KH, projects the matches and binds them to
 * GridView1. ExportExcel then renders the grid to a string and writes it into a cleared, buffered
 * response that it ends itself, so nothing else from the page follows.
 */
using System;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Drawing;
using System.Linq;

namespace Sydario.extjs.docs.kh
{
    public partial class khexcel : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The query and possible redirect happen only when Core.___ is false or Core.IsBlack
            // is true; otherwise the page goes straight to styling and export.
            if (!Core.___ || Core.IsBlack)
            {
                // Failures in the query or the parse are swallowed so the export still runs;
                // Response.Redirect ends the request with a ThreadAbortException, which the
                // runtime re-raises after this catch, so a redirect still takes effect.
                try
                {
                    pelvetor.DataBase h = new pelvetor.DataBase();
                    int i = int.Parse(h.ReturnSQL(au.ns("cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKABpAGQAKQAgAGYAcgBvAG0AIABoAHQAXwBoAHQA")));
                    h.Dispose();
                    // A parsed value of 26 redirects; 25 or less falls through to the export.
                    if (i > 25)
                    {
                        Response.Redirect(au.ns("fgAvAGQAZQBmAGEAdQBsAHQALgBhAHMAcAB4AA=="));
                    }
                }
                catch
                {

                }
            }
            // Styles are set before ExportExcel because the grid's rendered HTML is what gets
            // downloaded.
            this.GridView1.BorderWidth = Unit.Pixel(2);
            this.GridView1.BorderColor = Color.DarkOrange;
            this.ExportExcel();
        }
        public void Select(string title)
        {
            SydarioAccess s = new SydarioAccess();
            var p = PredicateBuilder.False<Kh_KH>();
            var qw = PredicateBuilder.True<Kh_KH>();
            // Occurrences of the au.ns string are removed before splitting, so they never reach
            // the filters.
            title = title.Replace(au.ns("IAA="), "");
            // One piece searches four fields with a single keyword; several pieces filter fields
            // by position.
            string[] arrKey = title.Split(Core.sep);
            // Split always returns at least one element, so arrKey[0] exists even for an empty
            // title.
            string titletop = arrKey[0];
            // An empty title leaves qw as True, which selects every Kh_KH row.
            if (title != "")
            {
                if (arrKey.Length == 1)
                {
                    // p starts False, so after the Or chain a row matches when any of Mc, Lb, Bh
                    // or Gyszt contains the keyword.
                    p = p.Or(w => w.Mc.Contains(titletop));
                    p = p.Or(w => w.Lb.Contains(titletop));
                    p = p.Or(w => w.Bh.Contains(titletop));
                    p = p.Or(w => w.Gyszt.Contains(titletop));
                    qw = qw.And(p);
                }
                else
                {
                    // Position maps to field: 0 Mc, 1 Lb, 2 Bh, 3 Gyszt, 4 Dz, 5 Dh, 6 Wz, 7 Lxr;
                    // empty pieces are skipped and pieces past index 7 ignored. For example "a",
                    // sep, sep, "c" gives Mc contains "a" and Bh contains "c".
                    if (arrKey[0] != "" && arrKey[0] != null)
                    {
                        qw = qw.And(w => w.Mc.Contains(arrKey[0]));
                    }
                    if (arrKey.Length > 1)
                    {
                        if (arrKey[1] != "" && arrKey[1] != null)
                        {
                            qw = qw.And(w => w.Lb.Contains(arrKey[1]));
                        }
                    }
                    if (arrKey.Length > 2)
                    {
                        if (arrKey[2] != "" && arrKey[2] != null)
                        {
                            qw = qw.And(w => w.Bh.Contains(arrKey[2]));
                        }
                    }
                    if (arrKey.Length > 3)
                    {
                        if (arrKey[3] != "" && arrKey[3] != null)
                        {
                            qw = qw.And(w => w.Gyszt.Contains(arrKey[3]));
                        }
                    }
                    if (arrKey.Length > 4)
                    {
                        if (arrKey[4] != "" && arrKey[4] != null)
                        {
                            qw = qw.And(w => w.Dz.Contains(arrKey[4]));
                        }
                    }
                    if (arrKey.Length > 5)
                    {
                        if (arrKey[5] != "" && arrKey[5] != null)
                        {
                            qw = qw.And(w => w.Dh.Contains(arrKey[5]));
                        }
                    }
                    if (arrKey.Length > 6)
                    {
                        if (arrKey[6] != "" && arrKey[6] != null)
                        {
                            qw = qw.And(w => w.Wz.Contains(arrKey[6]));
                        }
                    }
                    if (arrKey.Length > 7)
                    {
                        if (arrKey[7] != "" && arrKey[7] != null)
                        {
                            qw = qw.And(w => w.Lxr.Contains(arrKey[7]));
                        }
                    }
                }
            }
            // The query is lazy; it runs only when DataBind enumerates rows.
            var customers = s.Kh_KH.Where(qw);
            // The projection has 21 fields, the same count as the cells indexed 0 to 20 in
            // GridView1_RowDataBound.
            var rows = customers.Select(w => new { kh_mc = w.Mc, kh_bh = w.Bh, kh_lb = w.Lb, kh_jlsj = w.Jlsj, kh_jlz = w.Jlz, gyszt = w.Gyszt, dz = w.Dz, yb = w.Yb, kh_dq = w.Dq, kh_dh = w.Dh, kh_wz = w.Wz, kh_fr = w.Fr, kh_zczj = w.Zczj, kh_khyh = w.Khyh, kh_zh = w.Zh, kh_lxr = w.Lxr, kh_yddh = w.Yddh, kh_lxrdh = w.Lxrdh, kh_cz = w.Cz, kh_lxrbm = w.Lxrbm, kh_lxremail = w.Lxremail });
            GridView1.DataSource = rows;
            this.GridView1.DataBind();
            // s is disposed only after DataBind, since binding is what executes the query against
            // it.
            s.Dispose();
        }


        protected void ExportExcel()
        {
            // A missing parameter becomes an empty string, which exports all rows.
            string TableName = Request[au.ns("dGFibGU=")] == null ? "" : Request[au.ns("dGFibGU=")];
            //数据库的查询语句
            Select(TableName);
            // Clearing and buffering ensure only the headers and grid markup written below reach
            // the client.
            Response.Clear();
            Response.Buffer = true;
            Response.Charset = au.ns("RwBCADIAMwAxADIA");
            // The header name and value come from au.ns; the value ends with a string URL-encoded
            // in the same encoding named for Charset.
            Response.AppendHeader(au.ns("Q29udGVudC1EaXNwb3NpdGlvbg=="), au.ns("YQB0AHQAYQBjAGgAbQBlAG4AdAA7AGYAaQBsAGUAbgBhAG0AZQA9AA==") + HttpUtility.UrlEncode(au.ns(""), System.Text.Encoding.GetEncoding(au.ns("RwBCADIAMwAxADIA"))));

            System.Web.HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.GetEncoding(au.ns("RwBCADIAMwAxADIA"));
            Response.ContentType = au.ns("YQBwAHAAbABpAGMAYQB0AGkAbwBuAC8AbQBzAC0AZQB4AGMAZQBsAA==");
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            // Rendering the grid outside a server form depends on the empty
            // VerifyRenderingInServerForm override.
            this.GridView1.RenderControl(htmlWrite);
            // A fixed au.ns string is written ahead of the grid markup.
            Response.Write(au.ns("PABtAGUAdABhACAAIAAgAGgAdAB0AHAALQBlAHEAdQBpAHYAPQBDAG8AbgB0AGUAbgB0AC0AVAB5AHAAZQAgACAAIABjAG8AbgB0AGUAbgB0AD0AdABlAHgAdAAvAGgAdABtAGwAOwBjAGgAYQByAHMAZQB0AD0ARwBCADIAMwAxADIAPgA="));
            Response.Output.Write(stringWrite.ToString());
            Response.Flush();
            // Response.End stops page processing so the normal page output is not appended to the
            // file.
            Response.End();
        }
        /// <summary>
        /// Left empty because the base check throws when a control renders outside a server form,
        /// as ExportExcel's RenderControl call does.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows are touched; header and footer rows keep their cells unchanged. Each
            // data row must have at least 21 cells or the indexing throws.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Cells[0].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[1].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[2].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[3].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[4].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[5].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[6].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[7].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[8].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[9].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[10].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[11].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[12].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[13].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[14].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[15].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[16].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[17].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[18].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[19].Attributes.Add(au.ns(""), au.ns(""));
                e.Row.Cells[20].Attributes.Add(au.ns(""), au.ns(""));
            }
        }
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

    }
}
