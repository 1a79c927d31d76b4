using System;
using MongoDB.Bson.Serialization.Attributes;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 套餐信息
    /// </summary>
    [BsonIgnoreExtraElements]
    public class AccountInfo
    {
        /// <summary>
        /// 套餐Id
        /// </summary>
        public string SetId { get; set; }
        /// <summary>
        /// 座席数
        /// </summary>
        public int AgentsNum { get; set; }
        /// <summary>
        /// 同时对话数
        /// </summary>
        public int DialogsNum { get; set; }
        /// <summary>
        /// 角色Id
        /// </summary>
        public string[] RoleIds { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime Since { get; set; }
        /// <summary>
        /// 到期日期
        /// </summary>
        public DateTime Expiry { get; set; }
    }
}
