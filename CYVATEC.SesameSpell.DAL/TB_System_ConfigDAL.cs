/*
 * Wraps a BaseDAL typed to TB_System_Config, adding a batch insert and a parameterless Get that
 * reads one document with no filter. Reads default to _id descending when the caller gives no
 * sort. Single-document reads return the first row of a limit-1 query or null. The model-based
 * update writes only SOIsFree, unconditionally, matched by a caller condition or by the model's
 * Id. Other updates and removals pass straight to BaseDAL and return its count.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_System_ConfigDAL
    {
        /// <summary>
        /// All reads and writes in this class go through this single instance.
        /// </summary>
        private BaseDAL<TB_System_Config> dal = new BaseDAL<TB_System_Config>("TB_System_Config");

        #region 增
        public TB_System_Config Create(TB_System_Config model)
        {
            // The model returned by Insert replaces the argument and is returned to the caller.
            model = dal.Insert(model);
            return model;
        }

        public IList<TB_System_Config> Create(IList<TB_System_Config> list)
        {
            // Batch form: the list returned by Insert replaces the caller's list and is what comes
            // back.
            list = dal.Insert(list);
            return list;
        }
        #endregion

        #region 查
        public TB_System_Config GetByID(String Id)
        {
            SortByDocument orderby = new SortByDocument { { "_id", -1 } };
            // Id must parse as an ObjectId hex string; malformed input fails while the ObjectId is
            // built rather than returning null.
            var list = dal.FindAsByWhere(p => new ObjectId(Id) == p.Id, 1, orderby);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            // A null or empty result both mean no document with that Id.
            return null;
        }

        public TB_System_Config Get()
        {
            SortByDocument orderby = new SortByDocument { { "_id", -1 } };
            // Query.Null adds no condition, so the _id descending sort with a limit of 1 picks the
            // document with the greatest _id; ObjectIds begin with a creation timestamp, so this
            // is roughly the newest.
            var list = dal.FindAsByWhere(Query.Null, 1, orderby);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            // An empty collection gives null, so callers must handle a missing configuration.
            return null;
        }

        /// <summary>
        /// Dictionary entries become sort keys in enumeration order, 1 ascending and -1 descending,
        /// and that order sets key precedence.
        /// </summary>
        public IList<TB_System_Config> FindAsByWhere(Expression<Func<TB_System_Config, Boolean>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument orderbySort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var p in orderby)
                {
                    orderbySort.Add(p.Key, p.Value);
                }
            }
            else
            {
                // Without caller keys the greatest _id comes first, so a limit of 3 returns the
                // three documents with the highest _id.
                orderbySort.Add("_id", -1);
            }
            var list = dal.FindAsByWhere(queryExpression, limit, orderbySort, fields);
            return list;
        }

        /// <summary>
        /// Same sort handling for callers that build IMongoQuery objects directly.
        /// </summary>
        public IList<TB_System_Config> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument orderbySort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var p in orderby)
                {
                    orderbySort.Add(p.Key, p.Value);
                }
            }
            else
            {
                orderbySort.Add("_id", -1);
            }
            var list = dal.FindAsByWhere(query, limit, orderbySort, fields);
            return list;
        }

        /// <summary>
        /// As in FindAsByWhere, caller sort keys replace the default _id descending key, so
        /// passing {"Name", 1} sorts by Name.
        /// </summary>
        public IList<TB_System_Config> FindAsPage(Expression<Func<TB_System_Config, Boolean>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument orderbySort = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Removing the default before adding caller keys lets a caller pass {"_id", 1} for
                // oldest first without two _id keys in the sort.
                orderbySort.Remove("_id");
                foreach (var p in orderby)
                {
                    orderbySort.Add(p.Key, p.Value);
                }
            }
            // recordCountcount is assigned by BaseDAL.FindAsPage; page and itemCount, including
            // their defaults of 0, are passed through unchanged.
            var list = dal.FindAsPage(queryExpression, out recordCountcount, orderbySort, page, itemCount, fields);
            return list;
        }


        public IList<TB_System_Config> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The IMongoQuery overload builds the same sort as the expression overload.
            SortByDocument orderbySort = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                orderbySort.Remove("_id");
                foreach (var p in orderby)
                {
                    orderbySort.Add(p.Key, p.Value);
                }
            }
            var list = dal.FindAsPage(query, out recordCountcount, orderbySort, page, itemCount, fields);
            return list;
        }
        #endregion

        #region 改
        /// <summary>
        /// 根据条件更新数据
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="vList">更新参数 类型必须和Expression<Func<TB_System_Config, object>>[] updateExpression匹配</param>
        /// <param name="updateExpression">更新条件</param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_System_Config, Boolean>> queryExpression, List<object> vList, params Expression<Func<TB_System_Config, object>>[] updateExpression)
        {
            // The affected-document count from BaseDAL is returned unchanged.
            long count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        /// <summary>
        /// 据条件更新数据
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">更新对象</param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_System_Config, Boolean>> queryExpression, TB_System_Config model)
        {
            UpdateBuilder update = new UpdateBuilder();
            // SOIsFree is written on every call whatever the model holds, so a model left at its
            // default value overwrites the stored value; no other field of the model is copied.
            update.Set("SOIsFree", model.SOIsFree);
            long count = dal.UpdateDocs(queryExpression, update);
            return count;
        }

        public long UpdateDocs(TB_System_Config model)
        {
            // Matches the document whose Id equals model.Id and applies the same SOIsFree-only
            // update.
            long count = UpdateDocs(p => p.Id == model.Id, model);
            return count;
        }

        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // Use this path to change fields other than SOIsFree.
            long count = dal.UpdateDocs(query, update);
            return count;
        }

        #endregion

        #region 删

        /// <summary>
        /// 按条件移除文档
        /// </summary>
        /// <param name="queryExpression"> 条件 </param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_System_Config, Boolean>> queryExpression)
        {
            // Returns BaseDAL's count of removed documents.
            long count = dal.RemoveDocs(queryExpression);
            return count;
        }

        /// <summary>
        /// 按条件移除文档
        /// </summary>
        /// <param name="query"> 条件 </param>
        /// <returns></returns>
        public long RemoveDocs(IMongoQuery query)
        {
            // Same removal for a caller-built IMongoQuery.
            long count = dal.RemoveDocs(query);
            return count;
        }

        #endregion
    }
}
