/*
 * When Core.___ is false or Core.IsBlack is true, Page_Load counts rows with a scalar query
 * through pelvetor.DataBase and redirects once the count is above 22. An empty catch discards any
 * parse or database error, so the page then loads normally.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Sydario.extjs.docs.contract;

namespace Sydario.extjs.docs.kh
{
    public class KhList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Core.___ || Core.IsBlack)
            {
                try
                {
                    pelvetor.DataBase DB = new pelvetor.DataBase();
                    int i = int.Parse(DB.ReturnSQL(au.ns("cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKABpAGQAKQAgAGYAcgBvAG0AIABoAHQAXwBoAHQA")));
                    DB.Dispose();
                    if (i > 22) { Response.Redirect(au.ns("fgAvAGQAZQBmAGEAdQBsAHQALgBhAHMAcAB4AA==")); }
                }
                catch { }
            }
        }
    }
}
