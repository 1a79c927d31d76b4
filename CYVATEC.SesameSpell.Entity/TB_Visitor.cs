using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 访客
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_Visitor
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 访客名称
        /// </summary>
        public string Visitor { get; set; }
        /// <summary>
        /// 访客 CookiesId
        /// </summary>
        public string CookiesId { get; set; }
        /// <summary>
        /// 连接Id
        /// </summary>
        public string ConnectionId { get; set; }
        /// <summary>
        /// 当前访问的公司 Key
        /// </summary>
        public string CurrentCompany { get; set; }
        /// <summary>
        /// 会话组Id
        /// </summary>
        public string GroupId { get; set; }
        /// <summary>
        /// IP
        /// </summary>
        public string Ip { get; set; }
        /// <summary>
        /// 所在地
        /// </summary>
        public string Location { get; set; }
        /// <summary>
        /// 浏览器
        /// </summary>
        public string Browser { get; set; }
        /// <summary>
        /// 操作系统
        /// </summary>
        public string Platform { get; set; }
        /// <summary>
        /// UserAgent
        /// </summary>
        public string UserAgent { get; set; }
        /// <summary>
        /// MAC 地址
        /// </summary>
        public string Mac { get; set; }
        /// <summary>
        /// 搜索引擎
        /// </summary>
        public string Se { get; set; }
        /// <summary>
        /// 来源页面
        /// </summary>
        public string Referrer { get; set; }
        /// <summary>
        /// 最后访问的页面
        /// </summary>
        public string LastPage { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// 状态（EnumConst.VisitorStatus 的值）
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 是否已拉黑
        /// </summary>
        public bool IsBlack { get; set; }
        /// <summary>
        /// 拉黑原因
        /// </summary>
        public string BannedReason { get; set; }
        /// <summary>
        /// 访问次数
        /// </summary>
        public int Visits { get; set; }
        /// <summary>
        /// 对话次数
        /// </summary>
        public int Chats { get; set; }
        /// <summary>
        /// 进入时间
        /// </summary>
        public DateTime EnterTime { get; set; }
        /// <summary>
        /// 离开时间
        /// </summary>
        public DateTime LeaveTime { get; set; }
        /// <summary>
        /// 访问路径
        /// </summary>
        public List<VisitPath> VisitPaths { get; set; }
    }
}
