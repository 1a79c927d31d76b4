using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 访客留言
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_LeaveMsg
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 访客
        /// </summary>
        public string Visitor { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string Tel { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 即时通讯账号，按工具名
        /// </summary>
        public Dictionary<string, string> IMs { get; set; }
        /// <summary>
        /// 留言内容
        /// </summary>
        public string Msg { get; set; }
        /// <summary>
        /// 公司 Key
        /// </summary>
        public string AppKey { get; set; }
        /// <summary>
        /// 留言语言
        /// </summary>
        public string Language { get; set; }
    }
}
