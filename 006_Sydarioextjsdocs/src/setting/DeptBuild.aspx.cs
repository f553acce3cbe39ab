using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using pelvetor;

namespace Sydario.extjs.docs.setting
{
    public class DeptBuild : System.Web.UI.Page
    {
        protected HtmlGenericControl deptbuild;
        protected HtmlForm form1;

        private static string deptID;
        public static string DeptID
        {
            get { return deptID; }
            set { deptID = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            DeptID = Request[StringCodec.Decode("ZGVwdF9pZA==")];//dept_id
            if (!Core.IsLicensed || Core.IsBlack)
            {
                try
                {
                    DataBase db = new DataBase();
                    int dbb = int.Parse(db.ReturnSQL(StringCodec.Decode("cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKABpAGQAKQAgAGYAcgBvAG0AIABoAHQAXwBoAHQA")));//select count(id) from ht_ht
                    db.Dispose();
                    if (dbb > 22)
                        Response.Redirect(StringCodec.Decode("fgAvAGQAZQBmAGEAdQBsAHQALgBhAHMAcAB4AA=="));
                }
                catch { }
            }
            
        }
    }
}
