using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;

namespace Sydario.extjs.docs
{
    /// <summary>Application start: the Application values that the pages read.</summary>
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            Application[au.ns("")] = "";
        }
    }

    /// <summary>Sign-in page: checks a row of a_YH and sets the session values that the pages read.</summary>
    public class Default : System.Web.UI.Page
    {
        protected string Message = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            string user = Request.Form["user"];
            if (string.IsNullOrEmpty(user)) return;
            string password = FormsAuthentication.HashPasswordForStoringInConfigFile(Request.Form["password"] ?? "", "md5");
            pelvetor.DataBase db = new pelvetor.DataBase();
            SqlConnection conn = db.GetConnection();
            SqlCommand cmd = new SqlCommand("select comId, userSF from a_YH where xm=@xm and mm=@mm", conn);
            cmd.Parameters.AddWithValue("@xm", user);
            cmd.Parameters.AddWithValue("@mm", password);
            string comId = null, userSF = null;
            conn.Open();
            using (SqlDataReader reader = cmd.ExecuteReader())
                if (reader.Read())
                {
                    comId = reader[0].ToString();
                    userSF = reader[1].ToString();
                }
            conn.Close();
            if (comId == null)
            {
                Message = "?";
                return;
            }
            Session[au.ns("")] = user;
            Session[au.ns("YwBvAG0ASQBkAA==")] = comId;
            Session[au.ns("dQBzAGUAcgBTAEYA")] = userSF;
            Hashtable online = new Hashtable();
            online[Session.SessionID] = Request.UserHostAddress;
            Application[au.ns("") + user] = online;
            Response.Redirect("index.aspx");
        }
    }
}
