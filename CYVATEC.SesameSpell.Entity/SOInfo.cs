namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// SO 产品的账户信息
    /// </summary>
    public class SOInfo
    {
        /// <summary>
        /// 是否已激活
        /// </summary>
        public bool IsUsed { get; set; }
        /// <summary>
        /// 是否免费
        /// </summary>
        public bool IsFree { get; set; }
        /// <summary>
        /// 可用次数
        /// </summary>
        public int AvailableNumber { get; set; }
        /// <summary>
        /// 可用字数
        /// </summary>
        public int AvailableWords { get; set; }
    }
}
