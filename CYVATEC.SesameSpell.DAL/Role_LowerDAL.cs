/*
 * Gives typed access to the Role_Lower collection through one BaseDAL<Role_Lower> instance: batch
 * insert, lookup by id, filtered and sorted queries, and removal by expression. Each method
 * forwards to the matching BaseDAL call, either adding a default _id-descending sort or turning a
 * field-to-direction map into a sort document.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson.Serialization.Conventions;
using MongoDB.Driver.Builders;
using MongoDB.Driver;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
    public class Role_LowerDAL
    {
        #region BaseDAL<Role_Lower> 数据访问基类
        /// <summary>
        /// 数据访问
        /// </summary>
        private BaseDAL<Role_Lower> dal = new BaseDAL<Role_Lower>("Role_Lower");


        public IList<Role_Lower> Create(IList<Role_Lower> list)
        {
            // Returns the same list on success and null if the batch insert throws.
            list = dal.Insert(list);
            return list;
        }
      
        /// <summary>
        /// 根据Id条件查询(主键)
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public Role_Lower GetByID(string Id)
        {
            SortByDocument sort = new SortByDocument();
            sort.Add("_id", -1);
            // ObjectId.Parse throws FormatException for a string that is not a valid 24-character
            // hex id, and nothing here catches it.
            IList<Role_Lower> list = dal.FindAsByWhere(p => p.Id == MongoDB.Bson.ObjectId.Parse(Id), 1, sort);
            if (list != null && list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public IList<Role_Lower> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                // Each entry adds a sort key in the dictionary's enumeration order, with its value
                // as the direction, 1 ascending and -1 descending.
                foreach (KeyValuePair<string, int> map in orderby)
                {
                    sort.Add(map.Key, map.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            // A null comparer returns the cursor's documents as they are, without de-duplication.
            IList<Role_Lower> list = dal.FindAsByWhere(query, limit, sort, fields, null);
            return list;
        }
       

        public long RemoveDocs(Expression<Func<Role_Lower, bool>> queryExpression)
        {
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }
        #endregion 
    }
}
