using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 知识库
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_KB
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 问题
        /// </summary>
        public List<string> Qs { get; set; }
        /// <summary>
        /// 答案
        /// </summary>
        public List<string> As { get; set; }
    }
}
