using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 后台菜单
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_System_Menu
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 编号
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 链接
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// 是否父菜单
        /// </summary>
        public bool IsParent { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int OrderSort { get; set; }
        /// <summary>
        /// 所属子系统
        /// </summary>
        public string SubSystem { get; set; }
        /// <summary>
        /// 功能
        /// </summary>
        public List<System_Function> Fun { get; set; }
        /// <summary>
        /// 子菜单
        /// </summary>
        public List<System_Menu> ChildMenu { get; set; }
    }
}
