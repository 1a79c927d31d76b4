/*
 * Provides data access for TB_Role documents in the "TB_Role" MongoDB collection through one
 * generic base-layer instance. It covers insert, lookup by id, filtered and paged reads, updates
 * and deletes. Query methods turn a caller's field-to-direction dictionary into a sort document
 * and fall back to _id descending when the dictionary is absent or empty. The model-based update
 * writes RoleName, RolePermission and Key only when they are non-null. IsAdministrator, IsInner
 * and LV are written on every call.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using System.Linq.Expressions;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_RoleDAL
    {
        /// <summary>
        /// Bound to the collection name "TB_Role"; all operations below share this instance.
        /// </summary>
        BaseDAL<TB_Role> dal = new BaseDAL<TB_Role>("TB_Role");
        #region 实现自定义查询
        /// <summary>
        /// 添加新文档
        /// </summary>
        public TB_Role Create(TB_Role model)
        {
            // Returns the object produced by Insert rather than the argument itself.
            model = dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 通过id获取对象
        /// </summary>
        public TB_Role GetByID(string Id)
        {
            var orderby = new SortByDocument().Add("_id", -1);

            // A malformed Id makes ObjectId.Parse throw before any query runs. A well-formed but
            // unknown Id leads to an empty result, and the method returns null.
            var categorys = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1
                , orderby);
            if (categorys != null && categorys.Count > 0)
                return categorys[0];

            return null;
        }

        /// <summary>
        /// 按条件查询
        /// </summary>
        public IList<TB_Role> FindAsByWhere(Expression<Func<TB_Role, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null
            , string[] fields = null)
        {
            var dOrderby = new SortByDocument();
            // With sort keys given, the default _id ordering is skipped entirely. For example,
            // {"LV": -1} orders by LV descending only, and ties come back in whatever order the
            // server returns.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    dOrderby.Add(item.Key, item.Value);
                }
            }
            else
            {
                dOrderby.Add("_id", -1);//默认排序
            }
            var list = dal.FindAsByWhere(queryExpression, limit, dOrderby, fields);
            return list;
        }

        /// <summary>
        /// 按条件查询
        /// </summary>
        public IList<TB_Role> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null
            , string[] fields = null)
        {
            // This mirrors the expression overload above, with an IMongoQuery filter instead of a
            // LINQ expression.
            var dOrderby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    dOrderby.Add(item.Key, item.Value);
                }
            }
            else
            {
                dOrderby.Add("_id", -1);//默认排序
            }
            var list = dal.FindAsByWhere(query, limit, dOrderby, fields);

            return list;
        }

        /// <summary>
        /// 按条件查询(带分页)
        /// </summary>
        public IList<TB_Role> FindAsPage(Expression<Func<TB_Role, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby
            , int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Caller keys replace the default _id descending sort.
            var dOrderby = new SortByDocument().Add("_id", -1);

            // Removing the default _id key first keeps a caller-supplied "_id" from being added a
            // second time. For example, {"LV": -1, "_id": 1} sorts by LV descending, then _id
            // ascending.
            if (orderby != null && orderby.Count > 0)
            {
                dOrderby.Remove("_id");
                foreach (var item in orderby)
                {
                    dOrderby.Add(item.Key, item.Value);
                }
            }

            // Paging values and the total-count out parameter are handled by the base layer; this
            // method only supplies the sort.
            var list = dal.FindAsPage(queryExpression, out recordCountcount, dOrderby, page, itemCount
                , fields);
            return list;
        }

        /// <summary>
        /// 按条件查询(带分页)
        /// </summary>
        public IList<TB_Role> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby
            , int page = 0, int itemCount = 0, string[] fields = null)
        {
            var dOrderby = new SortByDocument().Add("_id", -1);

            // This repeats the default-then-replace sort construction of the expression overload
            // above.
            if (orderby != null && orderby.Count > 0)
            {
                dOrderby.Remove("_id");
                foreach (var item in orderby)
                {
                    dOrderby.Add(item.Key, item.Value);
                }
            }
            var list = dal.FindAsPage(query, out recordCountcount, dOrderby, page, itemCount
                , null);
            return list;
        }
        #endregion

        #region 更新
        /// <summary>
        /// 更新
        /// </summary>
        public long Update(Expression<Func<TB_Role, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Role, object>>[] updateExpression)
        {
            // The filter, value list and field selectors are handed to the base layer without any
            // checks here.
            var count = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return count;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public long UpdateDocs(Expression<Func<TB_Role, bool>> queryExpression, TB_Role model)
        {
            var update = new UpdateBuilder();
            // Each null reference field is skipped, so it keeps its stored value rather than being
            // cleared.
            if (model.RoleName != null)
                update.Set("RoleName", model.RoleName);
            // RolePermission goes through SetWrapped, so an arbitrary object can be serialized
            // into the $set without being built as a BsonValue first.
            if (model.RolePermission != null)
                update.SetWrapped("RolePermission", model.RolePermission);
            if (model.Key != null)
                update.Set("Key", model.Key);
            // These three fields are always set, even when the model left them at their default
            // values, so a partly filled model resets them.
            update.Set("IsAdministrator", model.IsAdministrator);
            update.Set("IsInner", model.IsInner);
            update.Set("LV", model.LV);

            var count = dal.UpdateDocs(queryExpression, update);

            return count;
        }

        /// <summary>
        /// 更新 排除角色id字段
        /// </summary>
        public long UpdateDocs(TB_Role model)
        {
            // The role's Id selects the document but is not among the fields written, so the
            // stored _id is not changed.
            var count = UpdateDocs(p => p.Id == model.Id, model);
            return count;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // Use this overload when the change needs an UpdateBuilder assembled by the caller
            // rather than one derived from a model.
            var count = dal.UpdateDocs(query, update);
            return count;
        }
        #endregion

        /// <summary>
        /// Deletes all documents matching the expression; the return value is whatever count the
        /// base layer reports.
        /// </summary>
        public long RemoveDocs(Expression<Func<TB_Role, bool>> queryExpression)
        {
            return dal.RemoveDocs(queryExpression);
        }

        /// <summary>
        /// Same as the expression overload above, for a prebuilt IMongoQuery filter.
        /// </summary>
        public long RemoveDocs(IMongoQuery query)
        {
            return dal.RemoveDocs(query);
        }
    }
}
