using System;
using System.Data;
using System.Linq;
using System.Linq.Dynamic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using pelvetor;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace Sydario.extjs.docs.setting
{
    public class deptdata : System.Web.UI.Page
    {
        private SydarioAccess wsql = new SydarioAccess();
        protected string strJsonSource = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            int start;
            if (Request.Form[StringCodec.Decode("cwB0AGEAcgB0AA==")]!=null&&Request.Form[StringCodec.Decode("cwB0AGEAcgB0AA==")] !="")
            {
                start = int.Parse(Request.Form[StringCodec.Decode("cwB0AGEAcgB0AA==")] ?? "");//start
            }
            else
            {
                start=0;
            }
            int limit;
            if (Request.Form[StringCodec.Decode("bABpAG0AaQB0AA==")]!=null&&Request.Form[StringCodec.Decode("bABpAG0AaQB0AA==")]!="")
            {
                limit = int.Parse(Request.Form[StringCodec.Decode("bABpAG0AaQB0AA==")] ?? "");  //limit
            }
            else
            {
                limit = 25;
            }
            string sort = Request.Form[StringCodec.Decode("cwBvAHIAdAA=")] ?? "";  //sort
            string dir = Request.Form[StringCodec.Decode("ZABpAHIA")] ?? "";  //dir
            string title = Request.Form[StringCodec.Decode("dGl0bGU=")] ?? "";  //title
            string cmd = Request[StringCodec.Decode("YwBtAGQA")];  //cmd
            if (cmd != null && cmd == StringCodec.Decode(""))
            {
                strJsonSource = "";
                DeptList(start,limit,sort,dir,title);
            }
        }

        private void DeptList(int start, int limit, string sort, string dir, string title)
        {
            DataBase db = new DataBase();
            
            var depts = wsql.Main_JG.Where(q =>q.Mc.Contains(title) || q.Lx.Contains(title) || q.Bh.Contains(title)).Select(q => new { DeptID = q.ID, DeptName = q.Mc, DeptNo = q.Bh, DeptLx = q.Lx });
            depts = depts.OrderBy(StringCodec.Decode("RABlAHAAdABJAEQA"));
            if (sort != "" && dir != "")
            {
                depts = depts.OrderBy(sort + StringCodec.Decode("IAA=") + dir);
            }
            //total
            int total = depts.Count();

            //ListPage
            int itemindex = start / limit;
            int pagesize = limit;
            int resultcount = total - pagesize * itemindex;
            resultcount = resultcount >= pagesize ? pagesize : resultcount > 0 ? resultcount : 1;
            depts = depts.Skip(pagesize * itemindex).Take(resultcount);
            string json = JSONHelper.ToJSON(depts);
            strJsonSource = StringCodec.Decode("ewAiAFQAbwB0AGEAbABDAG8AdQBuAHQAIgA6ACIA") + total;//total
            strJsonSource = strJsonSource + StringCodec.Decode("IgAsACIARABlAHAAdABMAGkAcwB0ACIAOgA=") + json + StringCodec.Decode("fQA="); //DeptList
        }

    }
}
