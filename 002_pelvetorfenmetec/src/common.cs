/*
 * Provides helpers for an ASP.NET app: static encoders for HTML input, quoted SQL literals, query
 * text and shortened MD5 digests, plus letter and digit checks and paging arithmetic. Instance
 * methods read XML files from folders under the request's mapped path and use them to fill list
 * controls or string arrays. GetTotalPage's result is meant to be passed as GetNowPage's
 * TotalPage, so the requested page stays in range.
 */
namespace pelvetor.fenmetec
{
	using System;
	using System.Data;
	using System.Web;

	public class common
	{
		private string FilePath;
		public common()
		{
			// Reads HttpContext.Current, so an instance can only be built while a request is
			// running. The instance methods build their paths from this folder.
			FilePath = HttpContext.Current.Server.MapPath("");
		}

		public static string InputEncode(string TheStr)
		{
			return HttpContext.Current.Server.HtmlEncode(TheStr.Trim());
		}

		public static string SqlEncode(string TheStr)
		{
			// Doubles each single quote and then wraps the text in quotes, so O'Neil becomes
			// 'O''Neil'.
			string str = TheStr.Replace("\'", "''");
			str = "\'" + str + "\'";
			return str;
		}

		public static string QueryEncode(string TheStr)
		{
			// Strips every listed character or sequence rather than escaping it, so "a b;c"
			// becomes "abc".
			string str = TheStr.Replace(",", "");
			str = str.Replace("&", "");
			str = str.Replace(" ", "");
			str = str.Replace("%20", "");
			str = str.Replace("\'", "");
			str = str.Replace("\"", "");
			str = str.Replace(";", "");
			str = str.Replace("|", "");
			return str;
		}

		public static string LongTextEncode(string TheStr)
		{
			return TheStr.Replace("\r", "<br>");
		}

		public static string Md5Encode(string TheStr)
		{
			// The 32-character hex digest is lowercased. The two Remove calls then keep only
			// original characters 8 to 23: the first leaves 24 characters, and the second drops
			// the last 8 of those, giving 16 characters.
			string str = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(TheStr, "md5").ToLower();
			str = str.Remove(0, 8);
			str = str.Remove(16, 8);
			return str;
		}

		public static bool CharsCheck(string TheStr)
		{
			bool flag = true;
			char[] chArray = TheStr.ToCharArray();
			foreach (int num in chArray)
			{
				// Rejects anything below 'A', between 'Z' and 'a', or from just after 'z' up to
				// 0x1388. An empty string returns true.
				if ((num < 0x41) || ((num > 0x5a) && (num < 0x61)) || ((num > 0x7a) && (num < 0x1388)))
				{
					flag = false;
					break;
				}
			}
			return flag;
		}

		public static bool CharsCheck2(string TheStr)
		{
			bool flag = true;
			char[] chArray = TheStr.ToCharArray();
			foreach (int num in chArray)
			{
				// Same as CharsCheck but also lets the digits '0' to '9' through.
				if ((num < 0x30) || ((num > 0x39) && (num < 0x41)) || ((num > 0x5a) && (num < 0x61)) || ((num > 0x7a) && (num < 0x1388)))
				{
					flag = false;
					break;
				}
			}
			return flag;
		}

		public static int GetNowPage(string page, int TotalPage)
		{
			int num;
			try
			{
				num = int.Parse(page);
			}
			catch{num = 1;}
			if (num > TotalPage)
			{
				num = TotalPage;
			}
			// Runs after the upper clamp, so a TotalPage of 0 still yields 1.
			if (num < 1)
			{
				num = 1;
			}
			return num;
		}

		public static int GetTotalPage(int TotalRecord, int PageSize)
		{
			// Rounds up a partial page: 25 records at 10 per page gives 2 + 1 = 3. A PageSize of 0
			// throws.
			if ((TotalRecord % PageSize) == 0)
			{
				return (TotalRecord / PageSize);
			}
			return ((TotalRecord / PageSize) + 1);
		}

		public void BindFile(System.Web.UI.WebControls.DropDownList dlCtrl, string FileName)
		{
			DataSet ds=new DataSet();
			// Only the first table of the XML file is bound, and its item_text column becomes the
			// display text.
			ds.ReadXml(FilePath+"/dic/"+FileName);
			dlCtrl.DataTextField="item_text";
			dlCtrl.DataSource=ds.Tables[0];
			ds.Dispose();
			dlCtrl.DataBind();
		}

		public void BindFile(System.Web.UI.WebControls.CheckBoxList cblCtrl, string FileName)
		{
			DataSet ds=new DataSet();
			ds.ReadXml(FilePath+"/dic/"+FileName);
			cblCtrl.DataTextField="item_text";
			cblCtrl.DataSource=ds.Tables[0];
			ds.Dispose();
			cblCtrl.DataBind();
		}

		public void BindDataSet(System.Web.UI.WebControls.DropDownList dlCtrl, DataSet Ds, string FieldName)
		{
			dlCtrl.DataTextField=FieldName;
			dlCtrl.DataSource=Ds;
		}

		public string[] GetStyles(int i)
		{
			String[] str=new string[6];
			String TheFile=FilePath+"/setup/";
			switch(i)
			{
				case 0:
					TheFile=TheFile+"formstyle.cs";
					break;
				default:
					TheFile=TheFile+"tablestyle.cs";
					break;
			}
			DataSet ds=new DataSet();
			ds.ReadXml(TheFile);
			// Copies the first column of each row into the 6-slot array.
			for(int m=0;m<ds.Tables[0].Rows.Count;m++)
				str[m]=ds.Tables[0].Rows[m][0].ToString();
			ds.Dispose();
			return str;

		}

		public string[] GetZDY(int i)
		{
			String[] str=new string[5];
			String TheFile=FilePath+"/dic/";
			switch(i)
			{
				case 0:
					TheFile=TheFile+"khzdy.cs";
					break;
				case 1:
					TheFile=TheFile+"lxrzdy.cs";
					break;
				case 2:
					TheFile=TheFile+"jhzdy.cs";
					break;
			}
			DataSet ds=new DataSet();
			ds.ReadXml(TheFile);
			// Reads exactly five rows. Any index other than 0 to 2 leaves the path pointing at the
			// dic folder itself.
			for(int j=0;j<5;j++)
				str[j]=ds.Tables[0].Rows[j][0].ToString();
			ds.Dispose();
			return str;
		}


	}
}
