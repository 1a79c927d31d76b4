using MongoDB.Bson.Serialization.Attributes;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 常用语的一条回复（TSeg.Answer 的元素）
    /// </summary>
    [BsonIgnoreExtraElements]
    public class AnswerItem
    {
        /// <summary>
        /// 回复的键，各语言相同
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 回复内容
        /// </summary>
        public string Value { get; set; }
    }
}
