using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 客户
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Customer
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
        /// 来源
        /// </summary>
        public int Source { get; set; }
        /// <summary>
        /// 所在地
        /// </summary>
        public string Location { get; set; }
        /// <summary>
        /// 公司
        /// </summary>
        public string Company { get; set; }
        /// <summary>
        /// 行业Id
        /// </summary>
        public string IndustryId { get; set; }
        /// <summary>
        /// 备注名（存为 RemarkName）
        /// </summary>
        [BsonElement("RemarkName")]
        public string Remark { get; set; }
        /// <summary>
        /// 访问记录
        /// </summary>
        public List<string> VisitLogs { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedOn { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string CreatedBy { get; set; }
        /// <summary>
        /// 联系方式
        /// </summary>
        public ContactInfo ContactInfo { get; set; }
    }
}
