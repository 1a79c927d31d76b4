namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 员工所属部门（TB_System_Staff.Department 的元素）
    /// </summary>
    public class Department
    {
        /// <summary>
        /// 部门编码（一级）
        /// </summary>
        public string One { get; set; }
        /// <summary>
        /// 子部门编码（二级）
        /// </summary>
        public string Second { get; set; }
    }
}
