using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 客服角色
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Role
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName { get; set; }
        /// <summary>
        /// 公司 Key（内置模板为空）
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 级别
        /// </summary>
        public int LV { get; set; }
        /// <summary>
        /// 是否管理员
        /// </summary>
        public bool IsAdministrator { get; set; }
        /// <summary>
        /// 是否内置
        /// </summary>
        public bool IsInner { get; set; }
        /// <summary>
        /// 角色权限
        /// </summary>
        public List<Permissions> RolePermission { get; set; }
    }
}
