using System;
using System.Management;

namespace Sydario.extjs.docs.jkd
{
    public class MachineInfo
    {
        public string ProcessorId;
        public string MacAddress;
        public string DiskModel;
        public string IpAddress;
        public string UserName;
        public string OsPlatform;
        public string SystemType;
        public string PhysicalMemory;

        private static MachineInfo _instance;

        protected MachineInfo()
        {
            ProcessorId = GetProcessorId();
            MacAddress = GetMacAddress();
            DiskModel = GetDiskModel();
            IpAddress = GetIpAddress();
            UserName = GetUserName();
            SystemType = GetSystemType();
            PhysicalMemory = GetPhysicalMemory();
            OsPlatform = GetOsPlatform();
        }

        public static MachineInfo Instance()
        {
            if (_instance == null)
                _instance = new MachineInfo();
            return _instance;
        }

        //处理器ID
        private string GetProcessorId()
        {
            try
            {
                string strCpu = string.Empty;
                ManagementClass mc = new ManagementClass(au.ns("VwBpAG4AMwAyAF8AUAByAG8AYwBlAHMAcwBvAHIA"));
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    strCpu = mo.Properties[au.ns("UAByAG8AYwBlAHMAcwBvAHIASQBkAA==")].Value.ToString();
                }
                moc = null;
                mc = null;
                return strCpu;
            }
            catch {
                return "";
            }
        }

        //网卡MAC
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
                        mac = mo[au.ns("TQBhAGMAQQBkAGQAcgBlAHMAcwA=")].ToString();//得到网卡MAC
                        break;
                    }
                }
                moc = null;
                mc = null;
                return mac;
            }
            catch {
                return "";
            }
        }


        //网卡IP
        private string GetIpAddress()
        {
            try
            {
                string IP = string.Empty;
                ManagementClass mc = new ManagementClass(au.ns("VwBpAG4AMwAyAF8ATgBlAHQAdwBvAHIAawBBAGQAYQBwAHQAZQByAEMAbwBuAGYAaQBnAHUAcgBhAHQAaQBvAG4A"));
                ManagementObjectCollection moc = mc.GetInstances();
                System.Array ar;
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo[au.ns("SQBQAEUAbgBhAGIAbABlAGQA")])
                    {
                        ar = (System.Array)(mo.Properties[au.ns("SQBwAEEAZABkAHIAZQBzAHMA")].Value);

                        IP = ar.GetValue(0).ToString();

                        break;
                    }
                }
                moc = null;
                mc = null;
                return IP;
            }
            catch {
                return "";
            } 
        }


        //硬盘型号
        private string GetDiskModel()
        {
            try
            {
                string strHardDiskID = string.Empty;
                ManagementClass mc = new ManagementClass(au.ns("VwBpAG4AMwAyAF8ARABpAHMAawBEAHIAaQB2AGUA"));
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    strHardDiskID = (string)mo.Properties[au.ns("TQBvAGQAZQBsAA==")].Value;
                }
                moc = null;
                mc = null;
                return strHardDiskID;
            }
            catch {
                return "";
            }
        }

        //操作系统登录用户名
        private string GetUserName()
        {
            try
            {
                string un = string.Empty;
                ManagementClass mc = new ManagementClass("");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    un = mo[au.ns("VQBzAGUAcgBOAGEAbQBlAA==")].ToString();
                }
                moc = null;
                mc = null;
                return un;
            }
            catch {
                return "";
            }
        }

        //操作系统类型
        private string GetSystemType()
        {
            try
            {
                string ost = string.Empty;
                ManagementClass mc = new ManagementClass("");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    ost = mo[au.ns("UwB5AHMAdABlAG0AVAB5AHAAZQA=")].ToString();
                }
                moc = null;
                mc = null;
                return ost;
            }
            catch {
                return "";
            }
        }

        //物理内存
        private string GetPhysicalMemory()
        {
            try
            {
                string om = string.Empty;
                ManagementClass mc = new ManagementClass("");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    om = mo[au.ns("VABvAHQAYQBsAFAAaAB5AHMAaQBjAGEAbABNAGUAbQBvAHIAeQA=")].ToString();
                }
                moc = null;
                mc = null;
                return om;
            }
            catch {
                return "";
            }
        }

        //osPlatform
        private string GetOsPlatform()
        {
            try
            {
                return Environment.GetEnvironmentVariable(au.ns("TwBPADAAMAAwAA=="));
            }
            catch {
                return "";
            }
        }
    }
}
