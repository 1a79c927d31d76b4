namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 子部门
    /// </summary>
    public class Sub_sector
    {
        /// <summary>
        /// 子部门编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 子部门名称
        /// </summary>
        public string Name { get; set; }
    }
}
