using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 常用语的一种语言：语句及其回复
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TSeg
    {
        /// <summary>
        /// 语句
        /// </summary>
        public string Txt { get; set; }
        /// <summary>
        /// 回复
        /// </summary>
        public List<AnswerItem> Answer { get; set; }
    }
}
