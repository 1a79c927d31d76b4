using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 注册时赠送为好友的 CYVATEC 客服账户池
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_CYVATECAgents
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 客服账户Id
        /// </summary>
        public string AccountId { get; set; }
        /// <summary>
        /// 是否已被使用
        /// </summary>
        public bool IsUsed { get; set; }
    }
}
