using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 表情
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Face
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 表情代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 备注代码
        /// </summary>
        public string RemarkCode { get; set; }
        /// <summary>
        /// 图片地址
        /// </summary>
        public string Url { get; set; }
    }
}
