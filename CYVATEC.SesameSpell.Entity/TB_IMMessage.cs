using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// IM 消息
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_IMMessage
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 群组
        /// </summary>
        public string Group { get; set; }
        /// <summary>
        /// 发送人
        /// </summary>
        public string Sender { get; set; }
        /// <summary>
        /// 发送人Id
        /// </summary>
        public string SenderId { get; set; }
        /// <summary>
        /// 接收人
        /// </summary>
        public string Recipients { get; set; }
        /// <summary>
        /// 接收人Id
        /// </summary>
        public string RecipientsId { get; set; }
        /// <summary>
        /// 原文语言代码
        /// </summary>
        public string SrcLangCode { get; set; }
        /// <summary>
        /// 原文
        /// </summary>
        public string SrcLangTxt { get; set; }
        /// <summary>
        /// 目标语言代码
        /// </summary>
        public string TgtLangCode { get; set; }
        /// <summary>
        /// 译文
        /// </summary>
        public List<MseesageMatrix> Matrix { get; set; }
        /// <summary>
        /// 状态（0 未读，1 已读）
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// 尚未收到消息的离线账户Id
        /// </summary>
        public string[] OfflineUser { get; set; }
    }
}
