using System;
using System.Management;

namespace Sydario.extjs.docs.setting
{
    /// <summary>
    /// 硬件信息获取
    /// </summary>
    public class Key
    {
        /// <summary>
        /// CPU编号
        /// </summary>
        public string oCPUID;
        /// <summary>
        /// MAC地址
        /// </summary>
        public string oMAC;
        /// <summary>
        /// IP地址
        /// </summary>
        public string oIP;
        /// <summary>
        /// 用户名
        /// </summary>
        public string oUserName;
        /// <summary>
        /// 硬盘型号
        /// </summary>
        public string oHDSN;
        /// <summary>
        /// 系统类型
        /// </summary>
        public string oSHEMSN;
        /// <summary>
        /// 环境变量值
        /// </summary>
        public string oFenQu;
        /// <summary>
        /// 内存容量
        /// </summary>
        public string oPMemory;
        /// <summary>
        /// 私有的静态实例
        /// </summary>
        private static Key _instance;

        /// <summary>
        /// 构造函数，设为protected
        /// </summary>
        protected Key()
        {
            oCPUID = this._getCPUID();
            oIP = this._getIP();
            oMAC = this._getMACID();
            oHDSN = this._getHDNO();
            oUserName = this._GetUserName();
            oSHEMSN = this._getSHEMSN();
            oFenQu = this._getFenQu();
            oPMemory = this._getPhysicalMemory();
        }
        /// <summary>
        /// 返回本类实例
        /// </summary>
        /// <returns></returns>
        public static Key Instance()
        {
            if (_instance == null)
                _instance = new Key();
            return _instance;
        }

        /// <summary>
        /// 获取CPUID
        /// </summary>
        /// <returns>CUPID</returns>
        private string _getCPUID()
        {
            try
            {
                string str = string.Empty;
                ManagementClass mos = new ManagementClass(StringCodec.Decode("VwBpAG4AMwAyAF8AUAByAG8AYwBlAHMAcwBvAHIA"));//Win32_Processor  
                ManagementObjectCollection moc = mos.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    str = mo.Properties[StringCodec.Decode("UAByAG8AYwBlAHMAcwBvAHIASQBkAA==")].Value.ToString(); //ProcessorID

                }
                moc = null;
                mos = null;
                return str;
            }
            catch
            {
                return StringCodec.Decode("");
            }
        }
        /// <summary>
        /// 获取MAC地址
        /// </summary>
        /// <returns>Mac address</returns>
        private string _getMACID()
        {
            try
            {
                string str = string.Empty;
                ManagementClass mc = new ManagementClass(StringCodec.Decode("VwBpAG4AMwAyAF8ATgBlAHQAdwBvAHIAawBBAGQAYQBwAHQAZQByAEMAbwBuAGYAaQBnAHUAcgBhAHQAaQBvAG4A")); //Win32_NetworkAdapterConfiguration
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo[StringCodec.Decode("SQBQAEUAbgBhAGIAbABlAGQA")]) //IPEnabled
                    {
                        str = mo[StringCodec.Decode("TQBhAGMAQQBkAGQAcgBlAHMAcwA=")].ToString();  //MacAddress  
                        break;
                    }
                }
                moc = null;
                mc = null;
                return str;
            }
            catch
            {
                return StringCodec.Decode("");
            }
        }

        /// <summary>
        /// 获取IP地址
        /// </summary>
        /// <returns>IP address</returns>
        private string _getIP()
        {
            try
            {
                string str = string.Empty;
                ManagementClass mc = new ManagementClass(StringCodec.Decode("VwBpAG4AMwAyAF8ATgBlAHQAdwBvAHIAawBBAGQAYQBwAHQAZQByAEMAbwBuAGYAaQBnAHUAcgBhAHQAaQBvAG4A")); //Win32_NetworkAdapterConfiguration
                ManagementObjectCollection moc = mc.GetInstances();
                Array ar;
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo[StringCodec.Decode("SQBQAEUAbgBhAGIAbABlAGQA")])  //IPEnabled
                    {
                        ar = (System.Array)(mo.Properties[StringCodec.Decode("SQBwAEEAZABkAHIAZQBzAHMA")].Value);  //IPAddress
                        str = ar.GetValue(0).ToString();
                        break;
                    }
                }
                moc = null;
                mc = null;
                return str;
            }
            catch
            {
                return StringCodec.Decode("");
            }
        }

        /// <summary>
        /// 获取硬盘型号
        /// </summary>
        /// <returns>Harddisk model</returns>
        private string _getHDNO()
        {
            try
            {
                string str = string.Empty;
                ManagementClass mc = new ManagementClass(StringCodec.Decode("VwBpAG4AMwAyAF8ARABpAHMAawBEAHIAaQB2AGUA"));  //Win32_DiskDrive
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    str = (string)mo.Properties[StringCodec.Decode("TQBvAGQAZQBsAA==")].Value;  //Model
                }
                moc = null;
                mc = null;
                return str;
            }
            catch
            {
                return StringCodec.Decode("");
            }
        }

        /// <summary>
        /// 获取用户名
        /// </summary>
        /// <returns>User Name</returns>
        private string _GetUserName()
        {
            try
            {
                string str = string.Empty;
                ManagementClass mc = new ManagementClass(StringCodec.Decode(""));
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    str = mo[StringCodec.Decode("VQBzAGUAcgBOAGEAbQBlAA==")].ToString(); //UserName
                }
                moc = null;
                mc = null;
                return str;
            }
            catch
            {
                return StringCodec.Decode("");
            }
        }

        /// <summary>
        /// 获取系统类型
        /// </summary>
        /// <returns>Hardware Systemtype</returns>
        private string _getSHEMSN()
        {
            try
            {
                string str = string.Empty;
                ManagementClass mc = new ManagementClass(StringCodec.Decode(""));
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    str = mo[StringCodec.Decode("UwB5AHMAdABlAG0AVAB5AHAAZQA=")].ToString();  //SystemType
                }
                moc = null;
                mc = null;
                return str;
            }
            catch
            {
                return StringCodec.Decode("");
            }
        }

        /// <summary>
        /// 获取内存容量
        /// </summary>
        /// <returns>内存容量</returns>
        private string _getPhysicalMemory()
        {
            try
            {
                string str = string.Empty;
                ManagementClass mc = new ManagementClass(StringCodec.Decode(""));
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    str = mo[StringCodec.Decode("VABvAHQAYQBsAFAAaAB5AHMAaQBjAGEAbABNAGUAbQBvAHIAeQA=")].ToString();  //TotalPhysicalMemory
                }
                moc = null;
                mc = null;
                return str;
            }
            catch
            {
                return StringCodec.Decode("");
            }
        }

        /// <summary>
        /// 获取环境变量
        /// </summary>
        /// <returns></returns>
        private string _getFenQu()
        {
            try
            {
                return System.Environment.GetEnvironmentVariable(StringCodec.Decode("TwBPADAAMAAwAA=="));
            }
            catch 
            {
                return StringCodec.Decode("");
            }
        }

    }
}
