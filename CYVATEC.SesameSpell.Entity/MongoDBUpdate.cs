using MongoDB.Bson;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 一个更新字段，与 MongoDBQuery 配合使用
    /// </summary>
    public class MongoDBUpdate
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string Fields { get; set; }
        /// <summary>
        /// 字段值
        /// </summary>
        public BsonValue Value { get; set; }
    }
}
