namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 在线 IM 用户（只在内存中）
    /// </summary>
    public class IMUser
    {
        /// <summary>
        /// 客服账户Id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 客服账户
        /// </summary>
        public TB_Account Account { get; set; }
        /// <summary>
        /// 连接Id
        /// </summary>
        public string connectionId { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public string Lnaguage { get; set; }
    }
}
