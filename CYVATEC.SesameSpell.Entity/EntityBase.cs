using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 实体数据模型
    /// </summary>
    public class EntityBase
    {
    }
}
