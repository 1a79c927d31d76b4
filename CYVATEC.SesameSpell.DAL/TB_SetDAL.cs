/*
 * Gives typed access to the TB_Set MongoDB collection by wrapping one BaseDAL<TB_Set> and
 * forwarding inserts, lookups, paged and unpaged queries, updates and deletes to it. Each query
 * method first turns the caller's optional field-to-direction dictionary into a SortByDocument,
 * falling back to _id descending. It then passes the query, limit or page settings and field list
 * on unchanged. The model-based UpdateDocs builds a set-style update from chosen TB_Set
 * properties, and its one-argument overload reuses it by matching on the model's Id.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;
using MongoDB.Driver;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_SetDAL
    {
        /// <summary>
        /// Bound to the collection name TB_Set; every method here reaches the database through this
        /// one instance, so changing the name retargets the whole class.
        /// </summary>
        private BaseDAL<TB_Set> dal = new BaseDAL<TB_Set>("TB_Set");

        public TB_Set Create(TB_Set model)
        {
            // The parameter is replaced by whatever Insert returns, so callers should use the
            // returned object rather than the one they passed in.
            model = dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 通过id查找实体
        /// </summary>
        public TB_Set GetByID(string Id)
        {
            // With a limit of 1 the lookup yields at most one document; when nothing matches, the
            // null-or-empty check falls through and null is returned.
            SortByDocument sortBy = new SortByDocument { { "_id", -1 } };
            // ObjectId.Parse throws on a string that is not a valid ObjectId, so a malformed Id
            // surfaces as an exception rather than a null result.
            var lists = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sortBy);
            if (lists != null && lists.Count > 0)
                return lists[0];
            return null;
        }       

        /// <summary>
        /// 根据查询条件返回符合条件的数据
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        public IList<TB_Set> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_Set, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sortBy = new SortByDocument();
            // Entries are added in the order the dictionary enumerates them, which sets sort
            // precedence; for example {{"Price",1},{"SeatNum",-1}} sorts by Price ascending, then
            // SeatNum descending, with no _id tie-breaker added.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var s in orderby)
                {
                    sortBy.Add(s.Key, s.Value);
                }
            }
            else
            {
                // With a null or empty orderby the sort is _id descending, which for ObjectId keys
                // puts the most recently created documents first.
                sortBy.Add("_id", -1);
            }
            IList<TB_Set> result = dal.FindAsByWhere(queryExpression, limit, sortBy, fields);
            return result;
        }

        /// <summary>
        /// 根据查询条件返回符合条件的数据
        /// </summary>
        /// <param name="query">查询条件</param>
        public IList<TB_Set> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same sort rule as the expression overload, for callers that build the filter as an
            // IMongoQuery.
            SortByDocument sortBy = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var s in orderby)
                {
                    sortBy.Add(s.Key, s.Value);
                }
            }
            else
            {
                sortBy.Add("_id", -1);
            }
            IList<TB_Set> result = dal.FindAsByWhere(query, limit, sortBy, fields);
            return result;
        }


        /// <summary>
        /// Page分页查询实现
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="page">当前页码</param>
        /// <param name="itemCount">每页条数</param>
        /// <param name="recordCountcount">记录总数</param>
        public IList<TB_Set> FindAsPage(System.Linq.Expressions.Expression<Func<TB_Set, bool>> queryExpression,
            out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // orderby has no default in this signature but null is accepted and gives _id
            // descending; page, itemCount and fields go to BaseDAL unchanged, and BaseDAL fills
            // recordCountcount.
            SortByDocument sortBy = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var s in orderby)
                {
                    sortBy.Add(s.Key, s.Value);
                }
            }
            else
            {
                sortBy.Add("_id", -1);
            }
            var lists = dal.FindAsPage(queryExpression, out recordCountcount, sortBy, page, itemCount, fields);
            return lists;
        }

        /// <summary>
        /// Page分页查询实现
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <param name="page">当前页码</param>
        /// <param name="itemCount">每页条数</param>
        /// <param name="recordCountcount">记录总数</param>
        public IList<TB_Set> FindAsPage(IMongoQuery query,
            out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument sortBy = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var s in orderby)
                {
                    sortBy.Add(s.Key, s.Value);
                }
            }
            else
            {
                sortBy.Add("_id", -1);
            }
            var lists = dal.FindAsPage(query, out recordCountcount, sortBy, page, itemCount, fields);
            return lists;
        }


        /// <summary>
        /// 更新 调用统一的更新方法
        /// </summary>
        public long Update(System.Linq.Expressions.Expression<Func<TB_Set, bool>> queryExpression, List<object> vList, params System.Linq.Expressions.Expression<Func<TB_Set, object>>[] updateExpression)
        {
            // How the values in vList line up with the update expressions is decided by
            // BaseDAL.UpdateDocs; this method only forwards them and returns its count.
            var lists = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return lists;
        }



        /// <summary>
        /// 实体转换，需要扩展，因为目前只能更新表格
        /// </summary>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_Set, bool>> queryExpression, TB_Set model)
        {
            UpdateBuilder update = new UpdateBuilder();
            // SetName and SetPermission are written only when non-null, so leaving them null keeps
            // the stored values; Price and SeatNum have no such check, so a model built just to
            // rename a set also replaces its price and seat count with whatever the model holds.
            if (model.SetName != null) update.Set("SetName", model.SetName);
            update.Set("Price", model.Price);
            update.Set("SeatNum", model.SeatNum);
            // SetWrapped lets the driver serialize the Permissions list itself instead of
            // requiring a prebuilt BsonValue.
            if (model.SetPermission != null) update.SetWrapped<List<Permissions>>("SetPermission", model.SetPermission);  
            
            var Num = dal.UpdateDocs(queryExpression, update);
            return Num;
        }

        public long UpdateDocs(TB_Set model)
        {
            // Matches on the model's own Id, so the model must carry the Id of the stored document
            // it should change.
            var Num = this.UpdateDocs(p => p.Id == model.Id, model);
            return Num;
        }


        /// <summary>
        /// 扩展的更新方法
        /// UpdateBuilder update = new UpdateBuilder();
        /// update.Inc("Count", 1);
        /// update.PushWrapped("wrappedAddons", c);
        /// update.Set("IsNew", false);
        /// </summary>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // The caller builds both filter and update, which allows operators such as Inc or
            // PushWrapped that the model-based UpdateDocs never produces.
            var lists = dal.UpdateDocs(query, update);
            return lists;
        }

        /// <summary>
        /// 删除
        /// </summary>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_Set, bool>> queryExpression)
        {

            // No extra guard is applied here, so the expression alone decides which documents
            // BaseDAL.RemoveDocs deletes; its count is returned as is.
            var lists = dal.RemoveDocs(queryExpression);
            return lists;
        }
    }



}
