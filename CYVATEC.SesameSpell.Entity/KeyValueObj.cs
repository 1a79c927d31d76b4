using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 分类及其常用语
    /// </summary>
    public class KeyValueObj
    {
        /// <summary>
        /// 分类
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 常用语
        /// </summary>
        public List<string> Value { get; set; }
    }
}
