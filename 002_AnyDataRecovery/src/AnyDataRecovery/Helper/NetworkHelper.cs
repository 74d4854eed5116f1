/*
 * Reads Ethernet MAC addresses and tests IP strings: whether a dotted IPv4 string lies in a
 * private range, whether it is a strict four-part IPv4 address, and whether it parses as any IP
 * address. The private-range test turns each address into a number and compares it against range
 * bounds built the same way.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace AnyDataRecovery.Helper
{
    public static class NetworkHelper
    {
        /// <summary>  
        /// 获取本机MAC地址  
        /// </summary>  
        /// <returns></returns>  
        public static List<string> GetMACAddress()
        {
            List<string> list_mac = new List<string>();

            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

            // Only Ethernet and Gigabit Ethernet adapters are read, and with none the list comes
            // back empty. Each address is added as hex digits without separators.
            foreach (NetworkInterface adapter in adapters)
            {
                //如果不加以下判断，则会很慢。【因为此类可以用于枚举本地计算机上的网络接口的特性和统计信息，这样就查到了虚拟机一块的地址】  
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet || adapter.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)
                {
                    PhysicalAddress address = adapter.GetPhysicalAddress();
                    list_mac.Add(address.ToString());
                }

            }

            return list_mac;
        }

        /// <summary>
        /// 判断是否是内网IP
        /// </summary>
        /// <param name="ip">native ipv4 address</param>
        /// <returns></returns>
        public static bool IsInnerIP(this string ip)
        {
            bool isInnerIp = false;
            long ipNum = GetIpNum(ip);
            /**
            私有IP：A类  10.0.0.0-10.255.255.255
                    B类  172.16.0.0-172.31.255.255
                    C类  192.168.0.0-192.168.255.255
                    当然，还有127这个网段是环回地址
            **/
            long aBegin = GetIpNum("10.0.0.0");
            long aEnd = GetIpNum("10.255.255.255");
            long bBegin = GetIpNum("172.16.0.0");
            long bEnd = GetIpNum("172.31.255.255");
            long cBegin = GetIpNum("192.168.0.0");
            long cEnd = GetIpNum("192.168.255.255");
            isInnerIp = IsInner(ipNum, aBegin, aEnd) || IsInner(ipNum, bBegin, bEnd) || IsInner(ipNum, cBegin, cEnd) || ip.Equals("127.0.0.1");

            return isInnerIp;
        }
        private static long GetIpNum(String ipAddress)
        {
            // The input needs at least four dot-separated integers; fewer parts or non-numeric
            // text throws.
            String[] ip = ipAddress.Split('.');
            long a = int.Parse(ip[0]);
            long b = int.Parse(ip[1]);
            long c = int.Parse(ip[2]);
            long d = int.Parse(ip[3]);

            long ipNum = a * 256 * 256 * 256 + b * 256 * 256 + c * 256 + d;
            return ipNum;
        }

        private static bool IsInner(long userIp, long begin, long end)
        {
            return (userIp >= begin) && (userIp <= end);
        }

        /// <summary>
        /// A dotted IPv4 address of four numbers 0-255.
        /// </summary>
        public static bool IP4Check(this string ip)
        {
            IPAddress address;
            // The four-part split is needed because IPAddress.TryParse also accepts short forms
            // such as "10.1", and the family check rejects IPv6.
            return ip != null && ip.Split('.').Length == 4 && IPAddress.TryParse(ip, out address) && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork;
        }

        public static bool IsIP(this string ip)
        {
            return IPAddress.TryParse(ip, out _);
        }
    }
}
