/*
 * Gives typed create, lookup, list, page, update and delete calls for TB_System_Account documents
 * through one shared BaseDAL instance. Reads first build a SortByDocument. It defaults to _id
 * descending and is replaced by the caller's orderby keys when any are given; the query, limit or
 * paging values are then handed to dal. Lookups by Id or Account ask for a single document and
 * turn an empty result into null. Model-driven updates write only the non-null fields, so a sparse
 * model acts as a patch. The IMongoQuery overloads pass driver objects straight through.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using MongoDB.Driver.Builders;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;



namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 数据访问DAL
    /// </summary>
    public class TB_System_AccountDAL
    {
        #region 获得数据实体

        /// <summary>
        /// Every method delegates to this BaseDAL, which is bound by name to the TB_System_Account
        /// collection.
        /// </summary>
        private readonly BaseDAL<TB_System_Account> dal = new BaseDAL<TB_System_Account>("TB_System_Account");
        #endregion

        #region 公共方法：
        /// <summary>
        /// 插入 
        /// </summary>
        public TB_System_Account Create(TB_System_Account model)
        {
            // What comes back is the value dal.Insert returns, not the argument object.
            model = dal.Insert(model);
            return model;
        }
        /// <summary>
        /// 批量插入 
        /// </summary>
        public IList<TB_System_Account> Create(IList<TB_System_Account> list)
        {
            // This is the batch form. The list from dal.Insert replaces the local reference and is
            // returned, so callers should read the returned list.
            list = dal.Insert(list);
            return list;
        }
        /// <summary>
        /// 根据主键获取实体
        /// </summary>
        public TB_System_Account GetByID(string Id)
        {
            SortByDocument sortBy = new SortByDocument { { "_id", -1 } };
            // Uses a limit of 1 on an ObjectId match. A malformed Id makes ObjectId.Parse throw
            // rather than return null.
            IList<TB_System_Account> list = dal.FindAsByWhere(p => p.Id == MongoDB.Bson.ObjectId.Parse(Id), 1, sortBy);
            if (list != null && list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 根据账号获取实体
        /// </summary>
        public TB_System_Account GetByAccount(string Account)
        {
            SortByDocument sortBy = new SortByDocument { { "_id", -1 } };
            // Account is not treated as unique here. If several documents share it, the _id
            // descending sort with a limit of 1 picks the one with the highest _id, and no match
            // gives null.
            IList<TB_System_Account> list = dal.FindAsByWhere(p => p.Account == Account, 1, sortBy);
            if (list != null && list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public IList<TB_System_Account> FindAsByWhere(System.Linq.Expressions.Expression<System.Func<TB_System_Account, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sortBy = new SortByDocument();
            // A null or empty orderby means _id descending. Otherwise only the caller's keys
            // apply, added in dictionary enumeration order so earlier keys take priority, with 1
            // meaning ascending and -1 meaning descending.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sortBy.Add(item.Key, item.Value);
                }
            }
            else
            {
                sortBy.Add("_id", -1);
            }
            IList<TB_System_Account> list = dal.FindAsByWhere(queryExpression, limit, sortBy, fields);
            return list;
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public IList<TB_System_Account> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null,
            string[] fields = null)
        {
            // Builds the same sort as the expression overload, for a driver IMongoQuery.
            SortByDocument sortBy = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sortBy.Add(item.Key, item.Value);
                }
            }
            else
            {
                sortBy.Add("_id", -1);
            }
            IList<TB_System_Account> list = dal.FindAsByWhere(query, limit, sortBy, fields);
            return list;
        }
        /// <summary>
        /// 获得分页数据列表
        /// </summary>
        public IList<TB_System_Account> FindAsPage(System.Linq.Expressions.Expression<System.Func<TB_System_Account, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // As in FindAsByWhere, caller keys replace the default _id descending sort.
            SortByDocument sortBy = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Dropping _id first stops it from staying the leading key, which would turn every
                // caller key into a tie-breaker. With orderby {"Account": 1}, for example, the
                // sort is Account ascending alone.
                sortBy.Remove("_id");
                foreach (var item in orderby)
                {
                    sortBy.Add(item.Key, item.Value);
                }
            }
            // dal.FindAsPage sets recordCountcount. page and itemCount are forwarded as given, and
            // both default to 0.
            IList<TB_System_Account> list = dal.FindAsPage(queryExpression, out  recordCountcount, sortBy, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 获得分页数据列表
        /// </summary>
        public IList<TB_System_Account> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Same ordering as the expression overload.
            SortByDocument sortBy = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // The same _id removal as above keeps the caller's keys in charge of the order.
                sortBy.Remove("_id");
                foreach (var item in orderby)
                {
                    sortBy.Add(item.Key, item.Value);
                }
            }
            IList<TB_System_Account> list = dal.FindAsPage(query, out  recordCountcount, sortBy, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 指定更新
        /// </summary>
        public long Update(System.Linq.Expressions.Expression<System.Func<TB_System_Account, bool>> queryExpression, List<object> vList,
            params System.Linq.Expressions.Expression<System.Func<TB_System_Account, object>>[] updateExpression)
        {
            long resultValue = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return resultValue;
        }
        /// <summary>
        /// 批量修改数据
        /// 基于queryExpression查询表达式查到的数据批量修改
        /// </summary>
        public long UpdateDocs(System.Linq.Expressions.Expression<System.Func<TB_System_Account, bool>> queryExpression, TB_System_Account model)
        {
            // Account, Password, JobNumber and Role are each set only when non-null. A model
            // carrying only a new Password changes just that field, but an empty string is not
            // null and is written.
            var update = new UpdateBuilder();
            if (model.Account != null)
                update.Set("Account", model.Account);
            if (model.Password != null)
                update.Set("Password", model.Password);
            if (model.JobNumber != null)
                update.Set("JobNumber", model.JobNumber);
            if (model.Role != null)
                update.Set("Role", model.Role);
            // When every field is null, the builder has no assignments and is still handed to
            // dal.UpdateDocs.
            long resultValue = dal.UpdateDocs(queryExpression, update);
            return resultValue;
        }
        /// <summary>
        /// 批量修改数据
        /// 基于模型主键修改
        /// </summary>
        public long UpdateDocs(TB_System_Account model)
        {
            // Matches on the model's own Id, so the model must hold the stored Id. The other
            // fields follow the null-skipping rule above.
            var resultValue = UpdateDocs(p => p.Id == model.Id, model);
            return resultValue;
        }
        /// <summary>
        /// 指定更新 
        /// </summary>
        public long Update(MongoDB.Driver.IMongoQuery query, MongoDB.Driver.Builders.UpdateBuilder update)
        {
            // Passes a caller-built UpdateBuilder through without the null-skipping rule.
            long resultValue = dal.UpdateDocs(query, update);
            return resultValue;
        }
        /// <summary>
        /// 批量删除数据，
        /// queryExpression 验证条件
        /// </summary>
        public long RemoveDocs(System.Linq.Expressions.Expression<System.Func<TB_System_Account, bool>> queryExpression)
        {
            long resultValue = dal.RemoveDocs(queryExpression);
            return resultValue;
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public long RemoveDocs(MongoDB.Driver.IMongoQuery query)
        {
            // The IMongoQuery form of RemoveDocs. It returns whatever count dal.RemoveDocs
            // reports.
            long resultValue = dal.RemoveDocs(query);
            return resultValue;
        }
        #endregion
    }
}
