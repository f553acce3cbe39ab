using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Data;

namespace Sydario.extjs.docs
{
	public class datatojson
	{ 
        private string DataSetToJson(DataSet ds, string JsonName, string[] ParName)
        {
            try
            {
                if (ds == null)
                    return au.ns("RABhAHQAYQBTAGUAdAAgAEkAcwAgAE4AdQBsAGwAIAAsAFMAbwAgAEkAIABDAGEAbgAnAHQAIABEAG8AIABJAHQAIABUAG8AIABKAHMAbwBuACEA");
                if (JsonName.Length < 1)
                    return au.ns("WQBvAHUAIABTAGUAdAAgAFQAaABlACAASgBzAG8AbgAgAE4AYQBtAGUAIABJAHMAIABXAHIAbwBuAGcAIQA=");
                if (ds.Tables[0].Columns.Count < ParName.Length)
                    return au.ns("WQBvAHUAIABHAGkAdgBlACAAVABoAGUAIABQAGEAcgBOAGEAbQBlACAASQBzACAAQgBpAGcAZwBlAHIAIABUAGgAYQBuACAARABhAHQAYQBTAGUAdAAgAEMAbwBsAHUAbQBuAHMAIQA=");

                string Json = au.ns("ewAgACIA") + JsonName + au.ns("");
                string Arr = "";
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Arr += au.ns("ewA=");
                    for (int j = 0; j < ParName.Length; j++)
                    {
                        Arr += au.ns("IgA=") + ParName[j] + au.ns("IgA6ACIA") + ds.Tables[0].Rows[i][ParName[j]] + au.ns("IgA=");
                        if (j < ParName.Length - 1)
                            Arr += au.ns("LAA=");
                    }
                    Arr += au.ns("fQAsAA==");
                }
                Json += Arr + au.ns("XQB9AA==");
                return Json;
            }
            catch(Exception e)
            {
                return au.ns("QwBvAGQAZQBpAG4AZwAgAGkAcwAgAEUAcgByAG8AcgAtAC0ALQAtAA==") + e.ToString();
            }
        }

	}
}
