/*
 * Position record stored in MongoDB; it names its department through the DepCode string rather
 * than the department's ObjectId.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 用户职位
    /// </summary>
    public class TB_System_Position
    {
        /// <summary>
        /// Same id handling as departments: generated on insert when empty, serialized to JSON as a
        /// string.
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 所属部门
        /// </summary>
        public string DepCode { get; set; }
        /// <summary>
        /// 职位名称
        /// </summary>
        public string PositionName { get; set; }
        /// <summary>
        /// 职位编码
        /// </summary>
        public string PositionCode { get; set; }
    }
}
