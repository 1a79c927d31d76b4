using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 翻译记忆
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Memory
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 公司 Key
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 是否审核通过
        /// </summary>
        public bool Approve { get; set; }
        /// <summary>
        /// 各语言文本，按语言代码
        /// </summary>
        public Dictionary<string, string> Matrix { get; set; }
    }
}
