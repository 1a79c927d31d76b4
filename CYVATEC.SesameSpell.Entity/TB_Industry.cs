using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 行业分类（三级）
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Industry
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 分类种类
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 一级
        /// </summary>
        public string Field1 { get; set; }
        /// <summary>
        /// 二级
        /// </summary>
        public string Field2 { get; set; }
        /// <summary>
        /// 三级
        /// </summary>
        public string Field3 { get; set; }
    }
}
