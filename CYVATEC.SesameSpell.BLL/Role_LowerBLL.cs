/*
 * Hands a Mongo query and row limit straight to Role_LowerDAL and returns its list unchanged. Each
 * BLL instance creates and keeps its own DAL.
 */
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;
using MongoDB.Driver;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// 下级权限业务逻辑类
    /// </summary>
    public class Role_LowerBLL
    {
        private Role_LowerDAL dal = new Role_LowerDAL();

        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="limit">前N条</param>
        /// <returns></returns>
        public IList<Role_Lower> FindAsByWhere(IMongoQuery query, int limit)
        {
            IList<Role_Lower> list = dal.FindAsByWhere(query, limit);
            return list;
        }
    }
}
