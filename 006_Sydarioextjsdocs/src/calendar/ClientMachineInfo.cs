using System;
using System.Management;

namespace Sydario.extjs.docs.calendar
{
    /**
     * 功能描叙：用于获取客户端硬盘的基本信息，包括CPUID，硬盘序列号
     *  MAC地址，主机名以及计算机类型， 该类使用了WMI
     * */

    public class ClientMachineInfo
    {
        public string CpuId;
        public string MacAddress;
        public string DiskId;
        public string AdapterAddress;
        public string UserName;
        public string EnvironmentValue;
        public string SystemType;
        public string TotalPhysicalMemory;
        private static ClientMachineInfo _instance = null;

        protected ClientMachineInfo()
        {
            CpuId = GetCpuId();
            MacAddress = GetMacAddress();
            DiskId = GetDiskId();
            AdapterAddress = GetAdapterAddress();
            UserName = GetUserName();
            SystemType = GetSystemType();
            TotalPhysicalMemory = GetTotalPhysicalMemory();
            EnvironmentValue = GetEnvironmentValue();
        }

        /// <summary>
        /// 获取客户端唯一实例
        /// </summary>
        /// <returns></returns>
        public static ClientMachineInfo Instance()
        {

            if (_instance == null)
            {
                _instance = new ClientMachineInfo();
            }

            return _instance;
        }

        /// <summary>
        /// 获取CPUID 
        /// </summary>
        /// <returns></returns>
        private string GetCpuId()
        {
            try
            {
                string cpuId = string.Empty;
                ManagementClass cimobject = new ManagementClass(au.ns("VwBpAG4AMwAyAF8AUAByAG8AYwBlAHMAcwBvAHIA"));
                ManagementObjectCollection moc = cimobject.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    cpuId = mo.Properties[au.ns("UAByAG8AYwBlAHMAcwBvAHIASQBkAA==")].Value.ToString();

                }

                moc = null;
                cimobject = null;
                return cpuId;
            }

            catch
            {
                return au.ns("");
            }

        }


        /// <summary>
        /// 获取网卡硬件地址
        /// </summary>
        /// <returns></returns>
        private string GetMacAddress()
        {
            try
            {
                string mac = string.Empty;
                ManagementClass mc = new ManagementClass(au.ns("VwBpAG4AMwAyAF8ATgBlAHQAdwBvAHIAawBBAGQAYQBwAHQAZQByAEMAbwBuAGYAaQBnAHUAcgBhAHQAaQBvAG4A"));
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {

                    if ((bool)mo[au.ns("SQBQAEUAbgBhAGIAbABlAGQA")])
                    {
                        mac = mo[au.ns("TQBhAGMAQQBkAGQAcgBlAHMAcwA=")].ToString();
                        break;
                    }
                }

                moc = null;
                mc = null;

                return mac;
            }
            catch
            {
                return au.ns("");
            }
        }



        /// <summary>
        /// 获取已启用网卡的首个地址
        /// </summary>
        /// <returns></returns>
        private string GetAdapterAddress()
        {
            try
            {
                string address = string.Empty;
                ManagementClass mc = new ManagementClass(au.ns("VwBpAG4AMwAyAF8ATgBlAHQAdwBvAHIAawBBAGQAYQBwAHQAZQByAEMAbwBuAGYAaQBnAHUAcgBhAHQAaQBvAG4A"));
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {

                    if ((bool)mo[au.ns("SQBQAEUAbgBhAGIAbABlAGQA")])
                    {
                        Array ar;
                        ar = (Array)(mo.Properties[au.ns("SQBwAEEAZABkAHIAZQBzAHMA")].Value);
                        address = ar.GetValue(0).ToString();
                        break;
                    }
                }

                moc = null;
                mc = null;

                return address;
            }
            catch
            {
                return au.ns("");
            }
        }

        /// <summary>
        /// 获取硬盘ID
        /// </summary>
        /// <returns></returns>
        private string GetDiskId()
        {
            try
            {
                string hDid = string.Empty;
                ManagementClass mc = new ManagementClass(au.ns("VwBpAG4AMwAyAF8ARABpAHMAawBEAHIAaQB2AGUA"));
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    hDid = (string)mo.Properties[au.ns("TQBvAGQAZQBsAA==")].Value;

                }

                moc = null;
                mc = null;


                return hDid;
            }
            catch
            {
                return au.ns("");
            }
        }



        /// <summary>
        /// 客户端操作系统的用户名
        /// </summary>
        /// <returns></returns>
        private string GetUserName()
        {
            try
            {
                string userName = string.Empty;
                ManagementClass mc = new ManagementClass(au.ns(""));
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {

                    userName = mo[au.ns("VQBzAGUAcgBOAGEAbQBlAA==")].ToString();

                }
                moc = null;
                mc = null;
                return userName;
            }

            catch
            {
                return au.ns("");
            }
        }

        /// <summary>
        /// 客户端系统类型
        /// </summary>
        /// <returns></returns>
        private string GetSystemType()
        {
            try
            {
                string SystemType = string.Empty;
                ManagementClass mc = new ManagementClass(au.ns(""));
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {

                    SystemType = mo[au.ns("UwB5AHMAdABlAG0AVAB5AHAAZQA=")].ToString();


                }

                moc = null;
                mc = null;
                return SystemType;
            }
            catch
            {
                return au.ns("");
            }


        }

        /// <summary>
        /// 客户端物理内存的大小
        /// </summary>
        /// <returns></returns>
        private string GetTotalPhysicalMemory()
        {
            try
            {
                string TotalPhysicalMemory = string.Empty;
                ManagementClass mc = new ManagementClass(au.ns(""));
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {

                    TotalPhysicalMemory = mo[au.ns("VABvAHQAYQBsAFAAaAB5AHMAaQBjAGEAbABNAGUAbQBvAHIAeQA=")].ToString();


                }
                moc = null;
                mc = null;
                return TotalPhysicalMemory;
            }
            catch
            {
                return au.ns("");
            }


        }

        /// <summary>
        /// 取得设备乘载的环境变量
        /// </summary>
        /// <returns></returns>
        private string GetEnvironmentValue()
        {
            try
            {
                return System.Environment.GetEnvironmentVariable(au.ns("TwBPADAAMAAwAA=="));

            }
            catch
            {
                return au.ns("");

            }
        }

    }
}
