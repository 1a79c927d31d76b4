using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 翻译缓存
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_TCaches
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
        /// 是否来自聊天
        /// </summary>
        public bool IsChat { get; set; }
        /// <summary>
        /// 各语言文本，按语言代码
        /// </summary>
        public Dictionary<string, string> Matrix { get; set; }
    }
}
