using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 访客访问记录
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Visitor_Logs
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 访客 CookiesId
        /// </summary>
        public string CookiesId { get; set; }
        /// <summary>
        /// 访问的公司 Key
        /// </summary>
        public string CurrentCompany { get; set; }
        /// <summary>
        /// 进入时间
        /// </summary>
        public DateTime EnterTime { get; set; }
        /// <summary>
        /// 是否首次访问
        /// </summary>
        public bool IsFirstVisit { get; set; }
    }
}
