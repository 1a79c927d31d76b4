using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 芝麻变动记录
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_SesameLog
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
        /// 订单号
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 变动数
        /// </summary>
        public double Sesame { get; set; }
        /// <summary>
        /// 变动后余额
        /// </summary>
        public double BalanceSesame { get; set; }
        /// <summary>
        /// 类型（1 增加，2 减少）
        /// </summary>
        public int Style { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 操作 IP
        /// </summary>
        public string CreateIP { get; set; }
    }
}
