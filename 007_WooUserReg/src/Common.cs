/*
 * Derives a machine identifier for registration: GetUserID starts the winmgmt service if it is
 * stopped, MD5-hashes the CPU, disk and MAC values from ComputerInfo, then hashes their
 * concatenation, and formats the four hashes into one dashed string.
 */
using System;

namespace WooUserReg
{
    public class Common
    {
        /// <summary>
        /// 将输入字符串转为MD5返回
        /// </summary>
        /// <param name="str">输入字符串</param>
        /// <returns>MD5算法返回的结果</returns>
        public static string MD5(string str)
        {
            string cl = str;
            string pwd = "";
            // The hash comes back as 32 hexadecimal characters, which GetUserID relies on when it
            // takes substrings.
            pwd = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(cl, "md5");
            return pwd;
        }

        /// <summary>
        /// 启动系统服务
        /// </summary>
        public static void StartService()
        {
            System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController("winmgmt");
            try
            {
                // A start is tried from StopPending too, and Refresh updates the cached Status
                // after Start.
                if (service.Status.Equals(System.ServiceProcess.ServiceControllerStatus.Stopped) || service.Status.Equals(System.ServiceProcess.ServiceControllerStatus.StopPending))
                {
                    service.Start();
                    service.Refresh();
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// 获取用户ID
        /// </summary>
        /// <returns>用户ID</returns>
        public static string GetUserID()
        {
            try
            {
                StartService();
                string cpu = MD5(ComputerInfo.Instance().CpuId);
                string hard = MD5(ComputerInfo.Instance().DiskId);
                string mac = MD5(ComputerInfo.Instance().MacAddress);
                string result = MD5(cpu + hard + mac);
                // Each part takes 8 hex characters and splits them at position 4, so "ABCD1234"
                // becomes "ABCD-1234", and the full ID is 39 characters.
                string info = string.Format("{0}-{1}-{2}-{3}", cpu.Substring(0, 8).Insert(4, "-"),
                                             hard.Substring(0, 8).Insert(4, "-"), mac.Substring(0, 8).Insert(4, "-"),
                                             result.Substring(0, 8).Insert(4, "-"));
                return info;
            }
            catch
            {
                // On any exception, callers get this message text in place of an ID.
                return "获取用户ID失败，请联系示例科技技术支持";
            }

        }
    }
}
