using MongoDB.Bson.Serialization.Attributes;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 客服产品（SS）的账户信息
    /// </summary>
    [BsonIgnoreExtraElements]
    public class SSInfo
    {
        /// <summary>
        /// 本账户的公司 Key
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 所属公司 Key
        /// </summary>
        public string[] BelongKeys { get; set; }
        /// <summary>
        /// 托管的 Key
        /// </summary>
        [BsonIgnoreIfNull]
        public string[] TransKeys { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 部门
        /// </summary>
        public string Department { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        public string Avatar { get; set; }
        /// <summary>
        /// 客服状态（EnumConst.AgentStatus 的值）
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 是否已登录
        /// </summary>
        public bool IsLogged { get; set; }
        /// <summary>
        /// 是否已激活
        /// </summary>
        public bool IsUsed { get; set; }
        /// <summary>
        /// 连接Id
        /// </summary>
        public string ConnectionId { get; set; }
        /// <summary>
        /// 套餐信息
        /// </summary>
        public AccountInfo AccountInfo { get; set; }
        /// <summary>
        /// 客服配置
        /// </summary>
        public Config Config { get; set; }
    }
}
