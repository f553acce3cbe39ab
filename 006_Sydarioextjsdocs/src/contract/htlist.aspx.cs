using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Sydario.extjs.docs.contract;
namespace Sydario.extjs.docs.contract
{
    public partial class HtList : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Core.___ || Core.IsBlack) 
            {
                try
                {
                    pelvetor.DataBase db = new pelvetor.DataBase();
                    int num = int.Parse(db.ReturnSQL(au.ns("cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKABpAGQAKQAgAGYAcgBvAG0AIABoAHQAXwBoAHQA")));
                    db.Dispose();

                    if (num > 22) Response.Redirect(au.ns("fgAvAGQAZQBmAGEAdQBsAHQALgBhAHMAcAB4AA=="));
                }
                catch 
                { 
                    
                }
            }
        }
    }
}
