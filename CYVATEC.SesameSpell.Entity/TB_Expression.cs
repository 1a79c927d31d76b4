using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 常用语（扩展语库）
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Expression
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
        /// 公司 Key
        /// </summary>
        public string AppKey { get; set; }
        /// <summary>
        /// 是否内置
        /// </summary>
        public bool IsInner { get; set; }
        /// <summary>
        /// 适用身份
        /// </summary>
        public string Identity { get; set; }
        /// <summary>
        /// 分类，按语言代码
        /// </summary>
        public Dictionary<string, string> Type { get; set; }
        /// <summary>
        /// 各语言的语句与回复，按语言代码
        /// </summary>
        public Dictionary<string, TSeg> Matrix { get; set; }
        /// <summary>
        /// 使用次数
        /// </summary>
        public int Count { get; set; }
    }
}
