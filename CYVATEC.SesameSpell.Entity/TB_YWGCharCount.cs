using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 翻译字数统计
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_YWGCharCount
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 原文语言代码
        /// </summary>
        public string srcLangCode { get; set; }
        /// <summary>
        /// 目标语言代码
        /// </summary>
        public string tgtLangCode { get; set; }
        /// <summary>
        /// 字数
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// 中文字数
        /// </summary>
        public int ChineseCount { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 各语言文本，按语言代码
        /// </summary>
        public Dictionary<string, string> Matrix { get; set; }
    }
}
