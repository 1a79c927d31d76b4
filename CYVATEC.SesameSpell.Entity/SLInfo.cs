namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// SL 产品的账户信息
    /// </summary>
    public class SLInfo
    {
        /// <summary>
        /// 本账户的 Key
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 所属 Key
        /// </summary>
        public string[] BelongKeys { get; set; }
        /// <summary>
        /// 角色Id
        /// </summary>
        public string[] RoleIds { get; set; }
    }
}
