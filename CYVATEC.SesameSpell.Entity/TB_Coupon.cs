using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 优惠券
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Coupon
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 券码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 优惠内容
        /// </summary>
        public string CouponValue { get; set; }
        /// <summary>
        /// 优惠类型（EnumConst.CouponType 的值）
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 优惠额度
        /// </summary>
        public double Rebate { get; set; }
        /// <summary>
        /// 使用条件类型（EnumConst.CouponQualificationType 的值）
        /// </summary>
        public int QualificationType { get; set; }
        /// <summary>
        /// 使用条件的门槛值
        /// </summary>
        public double Qualification { get; set; }
        /// <summary>
        /// 可用次数
        /// </summary>
        public int UseTimes { get; set; }
        /// <summary>
        /// 生效日期
        /// </summary>
        public DateTime Since { get; set; }
        /// <summary>
        /// 过期日期
        /// </summary>
        public DateTime Expiry { get; set; }
    }
}
