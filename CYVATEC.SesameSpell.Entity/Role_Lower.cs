using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 后台角色的下级权限
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Role_Lower
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 后台角色Id
        /// </summary>
        public string RoleId { get; set; }
    }
}
