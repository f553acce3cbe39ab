using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace pelvetor.fenmetec
{
	/// <summary>
	/// 功能：数据库操作功能实现
	/// 
	/// </summary>
	public class database
	{
		//数据库连接对象
		private SqlConnection Conn;
		//构造函数,初始化数据库连接对象
		public database()
		{			
			string ConnString = ConfigurationSettings.AppSettings["db"];
			Conn=new SqlConnection(ConnString);
		}
		//得到数据库连接字符串
		public string ConnString
		{
			get
			{
				return Conn.ConnectionString;
			}
		}
		//释放数据库连接对象
		public void Dispose()
		{
			Conn.Dispose();
		}
		/// <summary>
		/// 该函数功能：中根据数据库查询命令填充数据集对象
		/// </summary>
		/// <param name="TheDataSet">需要填充的数据集</param>
		/// <param name="SQL">数据库查询命令</param>
		public void FillDataSet(DataSet TheDataSet,string SQL)
		{
			//创建数据库适配器对象
			SqlDataAdapter SQLDA=new SqlDataAdapter(SQL,Conn);
			//填充数据
			SQLDA.Fill(TheDataSet);	
			//释放数据库适配器对象
			SQLDA.Dispose();
		}
		/// <summary>
		/// 该函数功能：中根据数据库查询命令填充数据集对象
		/// </summary>
		/// <param name="TheDataSet">需要填充的数据集</param>
		/// <param name="SQL">数据库查询命令</param>
		public void FillDataSet(DataSet TheDataSet,string SQL,string TableName)
		{
			SqlDataAdapter SQLDA=new SqlDataAdapter(SQL,Conn);
			SQLDA.Fill(TheDataSet,TableName);
			SQLDA.Dispose();
		}
		/// <summary>
		/// 该函数功能：中根据数据库查询命令填充数据集对象
		/// </summary>
		/// <param name="TheDataSet">需要填充的数据集</param>
		/// <param name="SQL">数据库查询命令</param>
		public void FillDataSet(DataSet TheDataSet,string SQL,int StartRecord,int PageSize)
		{
			SqlDataAdapter SQLDA=new SqlDataAdapter(SQL,Conn);
			SQLDA.Fill(TheDataSet,StartRecord,PageSize,"Table");
			SQLDA.Dispose();
		}
		/// <summary>
		/// 该函数功能：中根据数据库操作命令执行数据库SQL语句（只加\更改或删除等）
		/// </summary>
		/// <param name="SQL">数据库查询命令</param>
		public void ExecuteSQL(string SQL)
		{
			//创建数据库命令对象
			SqlCommand ExecuteSQLCom=new SqlCommand(SQL,Conn);
			//打开数据库连接
			Conn.Open();
			try
			{
				//执行数据库操作命令
				ExecuteSQLCom.ExecuteNonQuery();
			}
			finally
			{
				//关闭数据库连接
				Conn.Close();
				//释放数据库命令对象
				ExecuteSQLCom.Dispose();
			}
		}
		/// <summary>
		/// 该函数功能：中根据数据库查询命令返回查询的第一个字段的值
		/// </summary>
		/// <param name="SQL">数据库查询命令</param>
		public object GetFirstField(string SQL)
		{
			object oRe;
			//创建数据库命令对象
			SqlCommand ExecuteSQLCom=new SqlCommand(SQL,Conn);
			//打开数据库连接
			Conn.Open();
			try
			{
				//执行数据库操作命令
				SqlDataReader DataReader=ExecuteSQLCom.ExecuteReader();
				if(DataReader.Read())
					oRe=DataReader[0];
				else
					oRe="";
			}
			finally
			{
				//关闭数据库连接
				Conn.Close();
				//释放数据库命令对象
				ExecuteSQLCom.Dispose();
			}
			return oRe;
		}
		/// <summary>
		/// 该函数功能：根据字段名及其值的数组向数据表插入一条记录，并返回执行的SQL语句
		/// </summary>
		/// <param name="TableName">数据表名称</param>
		/// <param name="ValueInfo">对应字段名称及其值的数组</param>
		public string InsertRecord(string TableName,string[,] ValueInfo)
		{
			string SQL="Insert Into ["+TableName+"](";
			string SQL2=" Values(";
			//遍历数组
			for(int i=0;i<=ValueInfo.GetUpperBound(0);i++)
			{
				SQL+=ValueInfo[i,0];
				SQL2+=ValueInfo[i,1];
				if(i!=(ValueInfo.GetUpperBound(0)))
				{
					SQL+=",";
					SQL2+=",";
				}
				else
				{
					SQL+=")";
					SQL2+=")";
				}
			}
			SQL+=SQL2;
			//创建数据库命令对象
			SqlCommand ExecuteSQLCom=new SqlCommand(SQL,Conn);
			//打开数据库连接
			Conn.Open();
			try
			{
				//执行数据库操作命令
				ExecuteSQLCom.ExecuteNonQuery();
			}
			finally
			{
				//关闭数据库连接
				Conn.Close();
				//释放数据库命令对象
				ExecuteSQLCom.Dispose();
			}
			return SQL;
		}
		///<summary>
		///更改数据库中的记录
		/// </summary>
		/// strWhere="表达式(ID=?)"
		/// <param name="ValueInfo">
		/// 对应字段名称及的值的数组(格式:{{"field1","value1"},{"field2","'value2'"},...});
		/// 数组大小为n X 2
		/// 修改表中（strWhere指定行）第1个的数据为value1
		///第n个字段的数据为‘valuen’ 
		/// </param>
		public void UpdateRecord(string TableName,string strWhere,string[,] ValueInfo)
		{
			string SQL="Update ["+TableName+"] Set ";
			//遍历数组
			for(int i=0;i<=ValueInfo.GetUpperBound(0);i++)
			{ 
				SQL+=ValueInfo[i,0]+"="+ValueInfo[i,1];
				if(i!=(ValueInfo.GetUpperBound(0)))
					SQL+=",";
			}
			SQL+=" Where "+strWhere;
			//创建数据库命令对象
			SqlCommand ExecuteSQLCom=new SqlCommand(SQL,Conn);
			//打开数据库连接
			Conn.Open();
			try
			{
				//执行数据库操作命令
				ExecuteSQLCom.ExecuteNonQuery();
			}
			finally
			{
				//关闭数据库连接
				Conn.Close();
				//释放数据库命令对象
				ExecuteSQLCom.Dispose();
			}
		}

		/// 删除b_QX表中指定年月和ID的记录。

		public void DeleteQXTable(string ym,string ID)
		{

			string SQL="Delete From [b_QX] Where ym=@ym And ID=@ID";
			//创建数据库命令对象
			SqlCommand ExecuteSQLCom=new SqlCommand(SQL,Conn);
			ExecuteSQLCom.Parameters.AddWithValue("@ym",(object)ym ?? "");
			ExecuteSQLCom.Parameters.AddWithValue("@ID",(object)ID ?? "");
			//打开数据库连接
			Conn.Open();
			try
			{
				//执行数据库操作命令
				ExecuteSQLCom.ExecuteNonQuery();
			}
			finally
			{
				//关闭数据库连接
				Conn.Close();
				//释放数据库命令对象
				ExecuteSQLCom.Dispose();
			}
		}

		///<summary>
		///写系统消息
		/// </summary>
		public void WriteXTXX(string Username,string text)
		{
			//填充需要插入数据表的字段名及其对应的值
			string[,] ValueInfo=new string[3,2];
			ValueInfo[0,0]="xm";//字段名称
			ValueInfo[0,1]="'"+(Username ?? "").Replace("'","''")+"'";//字段对应的值
			ValueInfo[1,0]="nr";//字段名称
			ValueInfo[1,1]="'"+(text ?? "").Replace("'","''")+"'";//字段对应的值
			ValueInfo[2,0]="lb";//字段名称
			ValueInfo[2,1]="'系统消息'";//字段对应的值
			InsertRecord("a_XX",ValueInfo);
		}
	}
}
