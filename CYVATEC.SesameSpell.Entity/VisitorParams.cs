namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 访客进入时页面传来的参数
    /// </summary>
    public class VisitorParams
    {
        /// <summary>
        /// 公司 Key
        /// </summary>
        public string account { get; set; }
        /// <summary>
        /// 访客 CookiesId
        /// </summary>
        public string cookie { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public string lang { get; set; }
        /// <summary>
        /// 页面地址
        /// </summary>
        public string url { get; set; }
        /// <summary>
        /// 页面标题
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 来源页面
        /// </summary>
        public string referrer { get; set; }
        /// <summary>
        /// UserAgent
        /// </summary>
        public string userAgent { get; set; }
        /// <summary>
        /// 浏览器
        /// </summary>
        public string Browser { get; set; }
        /// <summary>
        /// 操作系统
        /// </summary>
        public string SystemVis { get; set; }
    }
}
