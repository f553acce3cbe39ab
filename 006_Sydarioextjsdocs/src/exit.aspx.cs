using Sydario.extjs.docs;
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Sydario.extjs.docs
{
    /**
    * @class exit
    * @classdesc 用户退出功能类
    * @extends Page
    */
    public partial class exit : System.Web.UI.Page
    {
        /**
        * @method Page_Load
        * @parm object sender 对象 
        * @parm EventArgs 事件参数
        * @return null 无返回
        * @classdesc 页面载入方法
        */
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session[au.ns("")] != null)
            {
                Hashtable ht = (Hashtable)Application[au.ns("") + Session[au.ns("")].ToString()];
                ht.Clear();
                Application[au.ns("") + Session[au.ns("")].ToString()] = ht;

                pelvetor.DataBase db = new pelvetor.DataBase();
                string[,] par = new string[4, 2] { 
                    {au.ns("eABtAA=="),au.ns("JwA=")+Session[au.ns("")].ToString()+au.ns("JwA=")},
                    {au.ns("SQBQAA=="),au.ns("JwA=")+Request.UserHostAddress+au.ns("JwA=")},
                    {au.ns("bABiAA=="),au.ns("JwBlAHgAaQB0ACcA")},
                    {au.ns("cwBqAA=="),au.ns("ZwBlAHQAZABhAHQAZQAoACkA")} };

                db.InsertRecord(par, au.ns("YQBfAFgAWAA="));
                db.Dispose();
            }

            Session[au.ns("")] = "";
            Session[au.ns("")] = "";
            Session[au.ns("YwBvAG0ASQBkAA==")] = "";
            Session.Abandon();
            Response.Redirect("");
        }
    }
}
