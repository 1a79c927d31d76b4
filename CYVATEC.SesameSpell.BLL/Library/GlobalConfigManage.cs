/*
 * Reads two appSettings when the class is first used and keeps them for the life of the process:
 * RootDomain as the raw string, and ItemURL parsed into a map from alias to address.
 */
using System.Collections.Generic;
using System.Configuration;

namespace CYVATEC.SesameSpell.Library
{
    /// <summary>
    /// 全局配置，取自 web.config 的 appSettings
    /// </summary>
    public static class GlobalConfigManage
    {
        /// <summary>
        /// 网站根地址，以 / 结尾
        /// </summary>
        public static string RootDomain = ConfigurationManager.AppSettings["RootDomain"];

        /// <summary>
        /// 权限别名 -> 功能地址，配置 ItemURL 形如 "别名=地址;别名=地址"
        /// </summary>
        public static Dictionary<string, string> ItemURL = LoadItemURL(ConfigurationManager.AppSettings["ItemURL"]);

        private static Dictionary<string, string> LoadItemURL(string setting)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            // A missing setting is treated as empty and gives an empty map; RemoveEmptyEntries
            // drops the blank piece left by a trailing ';'.
            foreach (string pair in (setting ?? "").Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=');
                // A repeated alias keeps its last address, e.g. "a=x;a=y" maps a to y.
                map[kv[0].Trim()] = kv[1].Trim();
            }
            return map;
        }
    }
}
