using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 一个项目的权限
    /// </summary>
    public class Permissions
    {
        /// <summary>
        /// 项目地址
        /// </summary>
        public string ItemURL { get; set; }
        /// <summary>
        /// 权限（键为权限键）
        /// </summary>
        public List<KeyValuePair<string, string>> ItemPermission { get; set; }
    }
}
