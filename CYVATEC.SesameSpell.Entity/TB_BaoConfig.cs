using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 芝麻宝配置
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_BaoConfig
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// QQ 号码
        /// </summary>
        public List<string> QQ { get; set; }
        /// <summary>
        /// 芝麻 Key
        /// </summary>
        public string SesameKey { get; set; }
    }
}
