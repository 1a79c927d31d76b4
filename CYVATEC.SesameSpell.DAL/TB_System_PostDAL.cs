/*
 * Wraps one BaseDAL bound to the "TB_System_Post" collection and exposes create, lookup, paged
 * query, update and delete operations for TB_System_Post records, each passing its arguments
 * straight to that object. Every query builds a SortByDocument before calling the shared dal:
 * either the caller's keys or a default of _id descending, so the newest ObjectIds come first.
 * Lookups and updates come in two forms, one taking a typed LINQ expression and one taking a raw
 * IMongoQuery. The model-based update writes only PostName, leaving other stored fields untouched.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;


namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 自动生成DAL层类TB_System_PostDAL
    /// </summary>
    public class TB_System_PostDAL
    {
        /// <summary>
        /// The only state in the class; every method reaches the "TB_System_Post" collection
        /// through this one BaseDAL instance.
        /// </summary>
        private BaseDAL<TB_System_Post> dal = new BaseDAL<TB_System_Post>("TB_System_Post");

        #region 增
        /// <summary>
        /// 增加自动生成 TB_System_Post
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_System_Post Create(TB_System_Post model)
        {
            // The parameter is reassigned to whatever Insert returns, so callers should use the
            // returned object rather than rely on their own reference.
            model = dal.Insert(model);
            return model;
        }


        /// <summary>
        /// 批量增加自动生成 TB_System_Post
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public IList<TB_System_Post> Create(IList<TB_System_Post> list)
        {
            // As with the single insert, the result is the list Insert hands back, not necessarily
            // the one passed in.
            list = dal.Insert(list);
            return list;
        }
        #endregion

        #region 查
        /// <summary>
        /// 根据ID获取数据库 TB_System_Post
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_System_Post GetByID(string Id)
        {
            // Sorting by _id descending with a limit of 1 means that if several documents matched,
            // the one with the greatest ObjectId would be returned.
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            // Id must be a string that ObjectId.Parse accepts, since the comparison is built from
            // the parsed value.
            var list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sortby, null);
            // No match gives null rather than an exception.
            if (list != null && list.Count > 0) return list[0];
            return null;
        }


        /// <summary>
        /// 单条查询TB_System_Post
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <returns></returns>
        public IList<TB_System_Post> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_System_Post, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Starts empty so that either the caller's keys or the default _id key fill it, never
            // both.
            var sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                // Keys are added in the dictionary's enumeration order, so the first entry is the
                // primary sort; for example {"PostName": 1} sorts by PostName ascending only, with
                // no _id tiebreak.
                foreach (var s in orderby)
                {
                    sortby.Add(s.Key, s.Value);
                }
            }
            else
            {
                // A null or empty orderby falls back to newest first.
                sortby.Add("_id", -1);
            }
            var list = dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return list;
        }

        /// <summary>
        /// 单条查询TB_System_Post
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <returns></returns>
        public IList<TB_System_Post> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var s in orderby)
                {
                    sortby.Add(s.Key, s.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);
            }
            // Same sort rules as the expression overload; only the filter type differs.
            var list = dal.FindAsByWhere(query, limit, sortby, fields);
            return list;
        }

        /// <summary>
        /// 分页查询TB_System_Post
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <returns></returns>
        public IList<TB_System_Post> FindAsPage(System.Linq.Expressions.Expression<Func<TB_System_Post, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Caller keys replace the default _id descending sort.
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Removing the default first also keeps a caller-supplied "_id" key from being
                // added a second time.
                sortby.Remove("_id");
                foreach (var s in orderby)
                {
                    sortby.Add(s.Key, s.Value);
                }
            }
            // recordCountcount, page, itemCount and fields go to dal.FindAsPage unchanged, and it
            // also sets the out count.
            return dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
        }

        /// <summary>
        /// 分页查询TB_System_Post
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <returns></returns>
        public IList<TB_System_Post> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Same order as the expression overload.
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                sortby.Remove("_id");
                foreach (var s in orderby)
                {
                    sortby.Add(s.Key, s.Value);
                }
            }
            return dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
        }
        #endregion

        #region 改

        /// <summary>
        /// The value list and the field expressions are passed together to dal.UpdateDocs; the
        /// result is the count that call reports.
        /// </summary>
        public long Update(System.Linq.Expressions.Expression<Func<TB_System_Post, bool>> queryExpression, List<object> vList, params System.Linq.Expressions.Expression<Func<TB_System_Post, object>>[] updateExpression)
        {
            long count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        /// <summary>
        /// 更新一条数据TB_System_Post
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_System_Post, bool>> queryExpression, TB_System_Post model)
        {
            var updatebuilder = new UpdateBuilder();
            // Only PostName is copied from the model, and a null PostName leaves the stored value
            // unchanged.
            if (model.PostName != null)
                updatebuilder.Set("PostName", model.PostName);
            // If PostName was null, the builder holds no operations when it is passed on.
            var count = dal.UpdateDocs(queryExpression, updatebuilder);
            return count;
        }

        /// <summary>
        /// 更新一条数据TB_System_Post
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(TB_System_Post model)
        {
            // Matches on the model's own Id, so the model must carry the Id of the stored record.
            long count = UpdateDocs(p => p.Id == model.Id, model);
            return count;
        }

        /// <summary>
        /// 更新数据TB_System_Post
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <param name="update">the update document</param>
        /// <returns>更新的数量</returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // Passes the caller's raw query and update through with no field filtering.
            long count = dal.UpdateDocs(query, update);
            return count;
        }

        #endregion

        #region 删
        /// <summary>
        /// 删除表TB_System_Post的数据
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <returns>删除的数量</returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_System_Post, bool>> queryExpression)
        {
            // Returns the count reported by dal.RemoveDocs for every document the expression
            // matches.
            long count = dal.RemoveDocs(queryExpression);
            return count;
        }

        /// <summary>
        /// 删除表TB_System_Post的数据
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <returns>删除的数量</returns>
        public long RemoveDocs(IMongoQuery query)
        {
            long count = dal.RemoveDocs(query);
            return count;
        }
        #endregion

    }
}
