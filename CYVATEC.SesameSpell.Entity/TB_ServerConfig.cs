using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// Persisted as one MongoDB document per account. Almost every setting is a dictionary keyed
    /// the same way, so each key carries its own copy of the whole configuration; a key added to
    /// one dictionary but not the others leaves that entry's other settings absent.
    /// </summary>
    public class TB_ServerConfig
    {
        /// <summary>
        /// StringObjectIdGenerator fills AccountKey with a new ObjectId string only when it is null
        /// or empty on insert, so a key set beforehand is stored as given and must stay unique,
        /// since it is the document _id.
        /// </summary>
        [BsonId(IdGenerator = typeof(MongoDB.Bson.Serialization.IdGenerators.StringObjectIdGenerator))]
        public string AccountKey { get; set; }
        /// <summary>
        /// 定位
        /// </summary>
        public Dictionary<string, string> Location { get; set; }
        /// <summary>
        /// 本机距离屏幕高度
        /// </summary>
        public Dictionary<string, int> DisTop { get; set; }
        /// <summary>
        /// 本机距离屏幕左右距离
        /// </summary>
        public Dictionary<string, int> DisLOrR { get; set; }
        /// <summary>
        /// 服务模式（多服务模式 = 1 ，单服务模式 = 0 ）
        /// </summary>
        public Dictionary<string, int> ServerMode { get; set; }
        /// <summary>
        /// 是否启用主动邀请（是的话 = 1，默认 = 0）
        /// </summary>
        public Dictionary<string, int> ActivelyInv { get; set; }
        /// <summary>
        /// 主动邀请提示语（可为空）
        /// </summary>
        public Dictionary<string, string> ActivelyInvTil { get; set; }
        /// <summary>
        /// 主动邀请内容（URL地址或者图片地址都可）
        /// </summary>
        public Dictionary<string, string> ActivelyInvCon { get; set; }
        /// <summary>
        /// 单服务界面风格（商品类 = 1（图片为商品图片） 或 信息类 = 2（图片为商标图片）默认 = 1）
        /// </summary>
        public Dictionary<string, int> OneServerStyle { get; set; }
        /// <summary>
        /// 多服务界面风格（商品类 = 1（图片为关于图片） 或 信息类 = 2（图片为企业图片）默认 = 1）
        /// </summary>
        public Dictionary<string, int> MoreServerStyle { get; set; }
        /// <summary>
        /// 欢迎语
        /// </summary>
        public Dictionary<string, string> WelcomeLang { get; set; }
        /// <summary>
        /// 提示语
        /// </summary>
        public Dictionary<string, string> PromptLang { get; set; }
        /// <summary>
        /// 关于 - 内容
        /// </summary>
        public Dictionary<string, string> AboutLang { get; set; }
        /// <summary>
        /// 联系方式 - 内容
        /// </summary>
        public Dictionary<string, string> ContactLang { get; set; }
        /// <summary>
        /// 关于 - 图片
        /// </summary>
        public Dictionary<string, string> CompanyImg { get; set; }
        /// <summary>
        /// 服务图片（多服务）
        /// </summary>
        public Dictionary<string, string> SinglServiceImg { get; set; }
        /// <summary>
        /// 企业或公司图片
        /// </summary>
        public Dictionary<string, string> CompanyLogo { get; set; }
        /// <summary>
        /// 服务分类名 + 相对应的商品List
        /// </summary>
        public Dictionary<string, List<ServiceDIY>> ServiceList { get; set; }
        /// <summary>
        /// 自定义页面 - 需要被触发的网址
        /// </summary>
        public Dictionary<string, string> Linkurl { get; set; }
        /// <summary>
        /// 语言切换 -0：代表不同时使用
        /// </summary>
        public string CountCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
