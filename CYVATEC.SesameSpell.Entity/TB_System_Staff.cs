using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using Newtonsoft.Json;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 员工
    /// </summary>
    [BsonIgnoreExtraElements]
    public class TB_System_Staff
    {
        /// <summary>
        /// 编号（文档 _id）
        /// </summary>
        [BsonId(IdGenerator = typeof(ObjectIdGenerator))]
        [JsonConverter(typeof(ObjectIdConverter))]
        public ObjectId Id { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string JobNumber { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public bool Gender { get; set; }
        /// <summary>
        /// 入职时间
        /// </summary>
        public DateTime EntryTime { get; set; }
        /// <summary>
        /// 离职时间
        /// </summary>
        public DateTime DepartureTime { get; set; }
        /// <summary>
        /// 职位
        /// </summary>
        public string Post { get; set; }
        /// <summary>
        /// 所属部门
        /// </summary>
        public List<Department> Department { get; set; }
        /// <summary>
        /// 所属组
        /// </summary>
        public string Department_Zu { get; set; }
        /// <summary>
        /// 是否部门经理
        /// </summary>
        public bool IsDepManger { get; set; }
    }
}
