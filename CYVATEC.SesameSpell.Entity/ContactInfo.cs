namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 联系方式
    /// </summary>
    public class ContactInfo
    {
        /// <summary>
        /// 联系人
        /// </summary>
        public string Contact { get; set; }
    }
}
