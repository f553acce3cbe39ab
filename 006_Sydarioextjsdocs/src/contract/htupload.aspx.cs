using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Sydario.extjs.docs.contract
{
    /**
    * @class htUpload
    * @classdesc 附件上传方法
    */
    public partial class htUpload : System.Web.UI.Page
    {
        /// <summary>
        /// 当前附件地址
        /// </summary>
        private static string m_htfilepathtxt;
        /// <summary>
        /// 获取或设置附件地址
        /// </summary>
        public static string htfilepathtxt { get { return m_htfilepathtxt; } set { m_htfilepathtxt = value; } }
        /// <summary>
        /// 当前附件组
        /// </summary>
        private static string m_htfilepathtxt2;
        /// <summary>
        /// 获取或设置附件组
        /// </summary>
        public static string htfilepathtxt2 { get { return m_htfilepathtxt2; } set { m_htfilepathtxt2 = value; } }
        /// <summary>
        /// 当前附件数量
        /// </summary>
        private static int m_htfilenum;
        /// <summary>
        /// 获取或设置附件数量
        /// </summary>
        public static int htfilenum { get { return m_htfilenum; } set { m_htfilenum = value; } }

        /**
        * @method Page_Load
        * @parm object sender 对象 
        * @parm EventArgs 事件参数
        * @return null 无返回
        * @classdesc 页面载入方法
        */
        protected void Page_Load(object sender, EventArgs e)
        {
            HtUploadEvent();
        }

        /**
        * @method HtUploadEvent
        * @classdesc 上传事件函数方法
        */
        public void HtUploadEvent()
        {
            string content = string.Empty;
            try
            {
                // 获取上传文件
                if (Request.Files.Count > 0)
                {
                    HttpPostedFile file = Request.Files[0];

                    // 获取保存文件存储的根目录
                    string serverRoot = Request.PhysicalApplicationPath;
                    string savePath = serverRoot + au.ns("dQBwAGwAbwBhAGQALwA=");

                    // 定义新的文件名
                    string newFileName = DateTime.Now.ToString(au.ns("eQB5AHkAeQBNAE0AZABkAA==")) + au.ns("LQA=")                   // 此处根据实际情况命名，
                    + DateTime.Now.Hour.ToString() + au.ns("LQA=")
                    + DateTime.Now.Minute.ToString() + au.ns("LQA=")
                     + DateTime.Now.Second.ToString() + au.ns("LQA=");

                    // 保存文件
                    savePath += newFileName + Path.GetFileName(file.FileName);

                    if (File.Exists(savePath))
                    {
                        File.Delete(savePath);
                    }
                    file.SaveAs(savePath);

                    // 设置方法返回参数
                    if (Path.GetFileName(file.FileName) != null || Path.GetFileName(file.FileName) != "")
                    {
                        htfilepathtxt = au.ns("dQBwAGwAbwBhAGQALwA=") + newFileName + Path.GetFileName(file.FileName);
                        htfilepathtxt2 = htfilepathtxt2+htfilepathtxt;
                        htfilenum+=1;
                    }

                    content = au.ns("ewBzAHUAYwBjAGUAcwBzADoAdAByAHUAZQAsAG0AZQBzAHMAYQBnAGUAOgAgACcA") + "" + au.ns("JwAsAGYAaQBsAGUAcABhAHQAaAB1AHIAbAA6ACAAJwA=") + htfilepathtxt + au.ns("JwAsAGYAaQBsAGUAbwBuAGEAbQBlADoAIAAnAA==") + Path.GetFileName(file.FileName) + au.ns("JwB9AA==");
                }
                else
                {
                    content = au.ns("ewBzAHUAYwBjAGUAcwBzADoAZgBhAGwAcwBlAH0A");
                }
            }
            catch (Exception)
            {
                content = au.ns("ewBzAHUAYwBjAGUAcwBzADoAZgBhAGwAcwBlAH0A");
            }
            Response.Write(content);
            Response.Flush();
        }
    }
}
