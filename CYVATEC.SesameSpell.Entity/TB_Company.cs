using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 公司信息
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Company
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
        /// 公司名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 行业Id
        /// </summary>
        public string IndustryId { get; set; }
        /// <summary>
        /// 公司规模
        /// </summary>
        public int Scale { get; set; }
        /// <summary>
        /// 营业执照号
        /// </summary>
        public string LicNum { get; set; }
        /// <summary>
        /// 营业执照图片
        /// </summary>
        public string LicPic { get; set; }
        /// <summary>
        /// 是否通过审核
        /// </summary>
        public bool IsAllow { get; set; }
        /// <summary>
        /// 联系方式
        /// </summary>
        public ContactInfo ContactInfo { get; set; }
    }
}
