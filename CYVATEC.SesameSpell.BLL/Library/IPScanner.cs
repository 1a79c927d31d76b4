/*
 * Looks up a country name for an IP through native libGeoIP. One handle is opened when the class
 * is first used and shared by all instances, and any lookup that can't run or finds nothing
 * returns "".
 */
using System;
using System.Runtime.InteropServices;

namespace CYVATEC.SesameSpell.Library
{
    /// <summary>
    /// IP 所在地：读 Debian geoip-database 的国家库（libGeoIP.so.1）
    /// </summary>
    public class IPScanner
    {
        [DllImport("libGeoIP.so.1")]
        private static extern IntPtr GeoIP_new(int flags);
        [DllImport("libGeoIP.so.1")]
        private static extern IntPtr GeoIP_country_name_by_addr(IntPtr gi, string addr);

        private static readonly IntPtr geoip = GeoIP_new(0);

        /// <summary>
        /// 查询 IP 所在地，未知的地址返回空字符串
        /// </summary>
        public string IPLocation(string ip)
        {
            if (geoip == IntPtr.Zero || string.IsNullOrEmpty(ip))
                return "";
            IntPtr name = GeoIP_country_name_by_addr(geoip, ip);
            // A null pointer from the library means the address has no match.
            return name == IntPtr.Zero ? "" : Marshal.PtrToStringAnsi(name);
        }
    }
}
