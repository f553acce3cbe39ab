/*
 * Page code-behind that, on load, may count rows through pelvetor.DataBase and redirect when the
 * count exceeds 22, then shows the htdetail_id request value in a text box and keeps it in a
 * public property.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Sydario.extjs.docs.contract
{
    public partial class HtDetail : System.Web.UI.Page
    {
        /// <summary>
        /// Raw htdetail_id request value; null when the request lacks it.
        /// </summary>
        public string htDetailID { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The count check runs only when Core.___ is false or Core.IsBlack is true.
            if (!Core.___ || Core.IsBlack)
            {
                // Any exception from the query or the parse is swallowed so the page still
                // renders, and Dispose is skipped when an earlier step throws.
                try
                {
                    pelvetor.DataBase res = new pelvetor.DataBase();
                    int result = int.Parse(res.ReturnSQL(au.ns("cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKABpAGQAKQAgAGYAcgBvAG0AIABoAHQAXwBoAHQA")));
                    res.Dispose();
                    // A count of 23 redirects, while 22 stays on the page.
                    if (result>22)
                        Response.Redirect(au.ns("fgAvAGQAZQBmAGEAdQBsAHQALgBhAHMAcAB4AA=="));
                }
                catch { }
            }    
            // Request searches the query string, form, cookies and server variables, and the value
            // is not checked.
            htdetailidlabel.Text = Request["htdetail_id"];
            htDetailID = Request["htdetail_id"];
        }

    }
}
