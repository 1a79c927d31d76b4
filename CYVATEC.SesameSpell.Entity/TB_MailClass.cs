using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 发信邮箱
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_MailClass
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 邮箱地址
        /// </summary>
        public string mailaddr { get; set; }
        /// <summary>
        /// SMTP 服务器
        /// </summary>
        public string mailhost { get; set; }
        /// <summary>
        /// SMTP 端口
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// 邮箱密码
        /// </summary>
        public string mailpwd { get; set; }
        /// <summary>
        /// 邮箱类型（域名）
        /// </summary>
        public string mailtype { get; set; }
        /// <summary>
        /// 今日已发送数
        /// </summary>
        public int sendCount { get; set; }
        /// <summary>
        /// 每日可发送数
        /// </summary>
        public int totalCount { get; set; }
        /// <summary>
        /// 是否默认邮箱
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// 是否发送失败
        /// </summary>
        public bool IsFail { get; set; }
    }
}
