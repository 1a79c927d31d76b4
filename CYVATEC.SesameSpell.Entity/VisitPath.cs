using System;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 访问路径
    /// </summary>
    public class VisitPath
    {
        /// <summary>
        /// 页面地址
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 页面标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 访问时间
        /// </summary>
        public DateTime Time { get; set; }
    }
}
