using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 好友列表（每个账户一条）
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Friend
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 所属账户
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 好友
        /// </summary>
        public List<Friends> Friends { get; set; }
    }
}
