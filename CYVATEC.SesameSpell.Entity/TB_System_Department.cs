/*
 * Department record stored in MongoDB and exchanged as JSON, with a name, a code and a list of
 * sub-departments.
 */
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 用户部门
    /// </summary>
    public class TB_System_Department
    {
        /// <summary>
        /// The generator fills an empty Id on insert, and the converter makes JSON carry it as a
        /// plain string.
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 部门名称
        /// </summary>
        public string DepName { get; set; }
        /// <summary>
        /// 部门编码
        /// </summary>
        public string DepCode { get; set; }
        /// <summary>
        /// 子部门
        /// </summary>
        public List<Sub_sector> Sub { get; set; }
    }
}
