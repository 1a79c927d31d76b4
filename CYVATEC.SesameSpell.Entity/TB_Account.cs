using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 客服账户
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Account
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 邮箱（登录名）
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 密码（DES加密）
        /// </summary>
        public string Pw { get; set; }
        /// <summary>
        /// 第三方登录 OpenId（可代替邮箱登录）
        /// </summary>
        public string OpenId { get; set; }
        /// <summary>
        /// 第三方登录 Gid
        /// </summary>
        public string Gid { get; set; }
        /// <summary>
        /// 名
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// 姓
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string Gender { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 证件号码
        /// </summary>
        public string IDNo { get; set; }
        /// <summary>
        /// 经销商Id
        /// </summary>
        public string DealerId { get; set; }
        /// <summary>
        /// 销售编号
        /// </summary>
        public string SalerId { get; set; }
        /// <summary>
        /// 芝麻余额（与 UpdateDocs 写入的一样存为 double）
        /// </summary>
        [BsonRepresentation(BsonType.Double, AllowTruncation = true)]
        public decimal Credits { get; set; }
        /// <summary>
        /// 注册时间
        /// </summary>
        public DateTime CreatDate { get; set; }
        /// <summary>
        /// 客服产品（SS）的账户信息
        /// </summary>
        public SSInfo SS { get; set; }
        /// <summary>
        /// SL 产品的账户信息
        /// </summary>
        public SLInfo SL { get; set; }
        /// <summary>
        /// SO 产品的账户信息
        /// </summary>
        public SOInfo SO { get; set; }
    }
}
