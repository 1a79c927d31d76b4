using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 聊天消息（TB_ChatHistory.Msgs 的元素）
    /// </summary>
    [BsonIgnoreExtraElements]
    public class Message
    {
        /// <summary>
        /// 消息Id（存为 _id，查询用 Msgs._id）
        /// </summary>
        [BsonId]
        public string Id { get; set; }
        /// <summary>
        /// 会话组Id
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
        /// 消息类别（如 prompt）
        /// </summary>
        public string Sort { get; set; }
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
        /// 发送时间
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// 译文
        /// </summary>
        public List<MseesageMatrix> Matrix { get; set; }
    }
}
