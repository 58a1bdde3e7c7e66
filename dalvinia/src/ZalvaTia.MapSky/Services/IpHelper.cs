/*
 * Returns the address this machine presents: the IPAddress from appSettings, read once when the
 * type initializes and replaceable at run time, when it is set and non-empty; otherwise, the first
 * IPv4 address of the host's DNS entry.
 */
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ZalvaTia.MapSky.Services
{
    /// <summary>
    /// 本机IP地址
    /// </summary>
    public static class IpHelper
    {
        /// <summary>
        /// 设置的地址（配置文件appSettings中的IPAddress），为空时取本机的IPv4地址
        /// </summary>
        public static string IPAddress { get; set; } = ConfigurationManager.AppSettings["IPAddress"];

        /// <summary>
        /// 获取本机的IPv4地址
        /// </summary>
        public static string GetIPAddress()
        {
            if (!string.IsNullOrEmpty(IPAddress))
            {
                return IPAddress;
            }
            // First throws InvalidOperationException when the host has no IPv4 address.
            return Dns.GetHostEntry(Dns.GetHostName()).AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork).ToString();
        }
    }
}
