using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 聊天记录（一次会话）
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_ChatHistory
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 会话组Id
        /// </summary>
        public string GroupId { get; set; }
        /// <summary>
        /// 访客名称
        /// </summary>
        public string Visitor { get; set; }
        /// <summary>
        /// 访客 CookiesId
        /// </summary>
        public string CookiesId { get; set; }
        /// <summary>
        /// 访客所在地
        /// </summary>
        public string VisitorLocation { get; set; }
        /// <summary>
        /// 访客当前访问的公司 Key
        /// </summary>
        public string CurrentCompany { get; set; }
        /// <summary>
        /// 参与会话的客服账户Id
        /// </summary>
        public string[] AccountIds { get; set; }
        /// <summary>
        /// 参与会话的客服
        /// </summary>
        public string[] Agents { get; set; }
        /// <summary>
        /// 当前接待的客服
        /// </summary>
        public string[] CurrentAgent { get; set; }
        /// <summary>
        /// 当前的译员（PE）
        /// </summary>
        public string[] CurrentPE { get; set; }
        /// <summary>
        /// 会话使用的语言
        /// </summary>
        public string[] Language { get; set; }
        /// <summary>
        /// 会话开始时间
        /// </summary>
        public DateTime Since { get; set; }
        /// <summary>
        /// 消息列表
        /// </summary>
        public List<Message> Msgs { get; set; }
    }
}
