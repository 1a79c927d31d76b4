using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 订单
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Order
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 客服账户Id
        /// </summary>
        public string AccountId { get; set; }
        /// <summary>
        /// 套餐Id
        /// </summary>
        public string SetId { get; set; }
        /// <summary>
        /// 套餐名称
        /// </summary>
        public string SetName { get; set; }
        /// <summary>
        /// 购买时长（月）
        /// </summary>
        public int BuyDuration { get; set; }
        /// <summary>
        /// 购买座席数
        /// </summary>
        public int BuySeatNum { get; set; }
        /// <summary>
        /// 订单金额（与 UpdateDocs 写入的一样存为 double）
        /// </summary>
        [BsonRepresentation(BsonType.Double, AllowTruncation = true)]
        public decimal OrderPrice { get; set; }
        /// <summary>
        /// 订单芝麻数
        /// </summary>
        public int OrderSesame { get; set; }
        /// <summary>
        /// 支付方式（EnumConst.PayMethod 的值）
        /// </summary>
        public int PayMethod { get; set; }
        /// <summary>
        /// 订单状态（EnumConst.OrderStatus 的值）
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 支付时间
        /// </summary>
        public DateTime PayDate { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// 是否已删除
        /// </summary>
        public bool IsDel { get; set; }
    }
}
