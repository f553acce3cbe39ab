/*
 * Handles a page request in two steps: a gated check that reads a number from a database query and
 * may redirect, then a call to saveJkd when a request parameter matches a fixed value. saveJkd
 * looks up a record by id and uses that result to look up a second record. Only if the second
 * result matches a fixed string does it run one of three updates, chosen by another parameter, and
 * write fixed response texts. SqlText and SqlNumber shape each request value before it is
 * concatenated into SQL.
 */
using System;
using System.Web;
using System.Management;
using System.Data.Linq.Mapping;
using System.Web.UI;

namespace Sydario.extjs.docs.jkd
{
    public partial class jkddeal : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The check runs when either condition holds. Any error inside it, such as a
            // non-numeric query result, is swallowed and the page carries on.
            if (Core.___ == false || Core.IsBlack)
            {   
                pelvetor.DataBase data;
                int temp;
                //检测试用版次数
                try{
                    data = new pelvetor.DataBase();
                    temp = int.Parse(data.ReturnSQL(au.ns(@"cwBlAGwAZQBjAHQAIABjAG8AdQBuAHQAKABpAGQAKQAgAGYAcgBvAG0AIABoAHQAXwBoAHQA")));
                    data.Dispose();
                    // A value of 26 or more redirects; exactly 25 does not.
                    if(temp>25)
                        Response.Redirect(au.ns(@"fgAvAGQAZQBmAGEAdQBsAHQALgBhAHMAcAB4AA=="));
                }catch{}
            }
            string cmd = Request[au.ns(@"YwBtAGQA")];
            if (cmd == au.ns(@"ZQBkAGkAdAA="))
            {
                saveJkd();
            }
        }
        public void saveJkd(){
            string cmd = Request[au.ns(@"bAB4AA==")];
            string str = Request[au.ns(@"ZABhAHQAYQA=")];
            string id= Request[au.ns(@"aQBkAA==")];
            string username=Session[au.ns(@"")].ToString();
            pelvetor.DataBase data = new pelvetor.DataBase();
            // SqlNumber turns a missing or non-numeric id into 0, so the query still runs.
            string xm = data.ReturnSQL(au.ns(@"cwBlAGwAZQBjAHQAIABzAHMAIABmAHIAbwBtACAAaAB0AF8AaAAzACAAdwBoAGUAcgBlACAAaQBkACAAPQA=")+SqlNumber(id));
            // The first lookup's result passes through SqlNumber again to pick the second record.
            string ryid = data.ReturnSQL(au.ns(@"cwBlAGwAZQBjAHQAIAB6AHQAIABmAHIAbwBtACAAaAB0AF8AaAB0ACAAdwBoAGUAcgBlACAAaQBkACAAPQA=")+SqlNumber(xm));
            if(ryid!=au.ns(@"Z2JMiC1O")){
                Response.Write(au.ns(@"ewBzAHUAYwBjAGUAcwBzADoAZgBhAGwAcwBlAH0A"));
            }else{
                try{                    
                    // A command matching none of the three values runs no update.
                    if(cmd==au.ns(@"egB0AA==")){
                        data.ExecuteSQL(au.ns(@"VQBwAGQAYQB0AGUAIABoAHQAXwBoADMAIABzAGUAdAAgAHoAdAA9ACAAJwA=")+SqlText(str)+au.ns(@"JwAsACAAcQByAHoAIAA9ACAAJwA=")+SqlText(username)+au.ns(@"JwAgACAAdwBoAGUAcgBlACAAaQBkACAAPQA=")+SqlNumber(id));
                    }else if(cmd==au.ns(@"cwBmAHMAagA=")){
                        data.ExecuteSQL(au.ns(@"VQBwAGQAYQB0AGUAIABoAHQAXwBoADMAIABzAGUAdAAgAHMAZgBzAGoAPQAgACcA")+SqlText(str)+au.ns(@"JwAgACAAdwBoAGUAcgBlACAAaQBkACAAPQA=")+SqlNumber(id));                   
                    }else if(cmd==au.ns(@"cwBtAA==")){
                        data.ExecuteSQL(au.ns(@"VQBwAGQAYQB0AGUAIABoAHQAXwBoADMAIABzAGUAdAAgAHMAbQA9ACAAJwA=")+SqlText(str)+au.ns(@"JwAgACAAdwBoAGUAcgBlACAAaQBkACAAPQA=")+SqlNumber(id));
                    }
                
                }catch (Exception){
                    Response.Write(au.ns(@"ewBzAHUAYwBjAGUAcwBzADoAZgBhAGwAcwBlAH0A"));
                }finally{
                    Response.Write(au.ns(@"ewBzAHUAYwBjAGUAcwBzADoAdAByAHUAZQB9AA=="));
                }
            }
            data.Dispose();
        }

        private static string SqlText(string value)
        {
            // Each single quote is doubled, so O'Brien becomes O''Brien; null is returned
            // unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        private static string SqlNumber(string value)
        {
            long number;
            // Returns the parsed digits, or "0" for null, non-numeric text or values beyond long's
            // range; "007" becomes "7".
            return long.TryParse(value, out number) ? number.ToString() : "0";
        }
    }
}
