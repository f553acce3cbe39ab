using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using sydario4.common;
using System.Xml;

using System.Net;
using Sydario.extjs.docs.App_Code;
using System.IO;
using System.Collections;

namespace Sydario.extjs.docs
{
    /**
    * @class index
    * @classdesc 主页面逻辑类
    * @extends Page
    */
    public partial class index : System.Web.UI.Page
    {
        /// <summary>
        /// 返回Json
        /// </summary>
        protected string retStr;

        protected HtmlInputText OnlineUserName;
        protected HtmlInputText contract_search_begin;
        protected HtmlInputText contract_search_end;
        protected HtmlInputText contract_search_lb;
        protected HtmlInputText project_search_begin;
        protected HtmlInputText project_search_end;
        protected HtmlInputText skd_search_begin;
        protected HtmlInputText skd_search_end;
        protected HtmlInputText jkd_search_begin;
        protected HtmlInputText jkd_search_end;

        /**
        * @method Page_Load
        * @parm object sender 对象 
        * @parm EventArgs 事件参数
        * @return null 无返回
        * @classdesc 页面载入方法
        */
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session[au.ns("YwBvAG0ASQBkAA==")] == null || Session[au.ns("YwBvAG0ASQBkAA==")].ToString() == "" || Session[ au.ns("") ] == null || Session[ au.ns("") ].ToString() == "")
            {
                Response.Redirect(au.ns("fgAvAGQAZQBmAGEAdQBsAHQALgBhAHMAcAB4AA=="));
                return;
            }

            Register reg = new Register();
            string detail = Application[au.ns("")].ToString();

            if (!O0DO0.___()) detail += au.ns("CP9NUTmNSHIJ/w==");

            try
            {
                WebClient wc = new WebClient();
                string Ip = wc.DownloadString(au.ns("aAB0AHQAcAA6AC8ALwB3AHcAdwAuAGIAYQBpAGQAdQAuAGMAbwBtAA=="));

                StreamReader sr = new StreamReader(HttpContext.Current.Request.PhysicalApplicationPath + au.ns(""), System.Text.Encoding.GetEncoding(au.ns("VQBUAEYALQA4AA==")));
                string serialnumber = sr.ReadToEnd();

                Hashtable ht = new Hashtable();
                string UrlTest = au.ns("");
                ht[au.ns("aQBuAGYAbwA=")] = serialnumber;

                XmlDocument soapResult = WebSvcCaller.QuerySoapWebService(UrlTest, "", ht);
                XmlNodeList link = soapResult.GetElementsByTagName(au.ns("cgBvAG8AdAA="));
                if (link[0].InnerText == "") {
                    Core.IsBlack = true;
                    detail += au.ns("PABmAG8AbgB0ACAAYwBvAGwAbwByAD0AbwByAGEAbgBnAGUAPgBvj/ZOj173U6uIF1JlUdGeDVRVUzwALwBmAG8AbgB0AD4A");
                } 
            }
            catch { }

            retStr = detail;
            OnlineUserName.Value = Session[au.ns("")].ToString();
            retStr = retStr + Session[au.ns("")] + au.ns("KAA=") + Session[au.ns("dQBzAGUAcgBTAEYA")] + au.ns("KQA=");
        }

        /**
        * @method checkSession
        * @classdesc 检查主页Session
        */
        public void checkSession()
        {
            if (Session[au.ns("")] == null)
                Response.Redirect(au.ns(""));
        }
    }
}
