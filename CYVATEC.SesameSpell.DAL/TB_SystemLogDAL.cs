/*
 * Gives typed access to the TB_SystemLog MongoDB collection through one BaseDAL<TB_SystemLog>,
 * forwarding inserts, id lookups, filtered and paged reads, updates and deletes. Every read
 * converts an optional field-to-direction dictionary into a SortByDocument, defaulting to _id
 * descending when none is given, before handing the query, limit or paging values and field list
 * to BaseDAL. The model-based UpdateDocs builds its update only from the log fields the model
 * actually fills, and the single-argument overload targets the document whose Id equals the
 * model's.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;
using MongoDB.Driver;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_SystemLogDAL
    {
        /// <summary>
        /// Bound to the collection name TB_SystemLog; all members reach storage through this
        /// instance, so the name here decides which collection the class touches.
        /// </summary>
        private BaseDAL<TB_SystemLog> dal = new BaseDAL<TB_SystemLog>("TB_SystemLog");

        public TB_SystemLog Create(TB_SystemLog model)
        {
            // Whatever Insert returns replaces the passed reference and is handed back, so callers
            // should keep the returned object.
            model = dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 通过id查找实体
        /// </summary>
        public TB_SystemLog GetByID(string Id)
        {
            // The limit of 1 keeps the lookup to a single document; an empty or null result list
            // leads to a null return.
            SortByDocument sortBy = new SortByDocument { { "_id", -1 } };
            // A string that is not a valid ObjectId makes ObjectId.Parse throw, so bad ids raise
            // an exception instead of returning null.
            var lists = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sortBy);
            if (lists != null && lists.Count > 0)
                return lists[0];
            return null;
        }       

        /// <summary>
        /// 根据查询条件返回符合条件的数据
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        public IList<TB_SystemLog> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_SystemLog, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sortBy = new SortByDocument();
            // Sort keys follow the dictionary's enumeration order; {{"UserName",1},{"_id",-1}}
            // sorts by UserName ascending and breaks ties by newest _id.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var s in orderby)
                {
                    sortBy.Add(s.Key, s.Value);
                }
            }
            else
            {
                // A null or empty orderby falls back to _id descending, which lists the most
                // recently created log entries first.
                sortBy.Add("_id", -1);
            }
            IList<TB_SystemLog> result = dal.FindAsByWhere(queryExpression, limit, sortBy, fields);
            return result;
        }

        /// <summary>
        /// 根据查询条件返回符合条件的数据
        /// </summary>
        /// <param name="query">查询条件</param>
        public IList<TB_SystemLog> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same sorting rule as the expression overload, for filters already built as
            // IMongoQuery objects.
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
            IList<TB_SystemLog> result = dal.FindAsByWhere(query, limit, sortBy, fields);
            return result;
        }


        /// <summary>
        /// Page分页查询实现
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="page">当前页码</param>
        /// <param name="itemCount">每页条数</param>
        /// <param name="recordCountcount">记录总数</param>
        public IList<TB_SystemLog> FindAsPage(System.Linq.Expressions.Expression<Func<TB_SystemLog, bool>> queryExpression,
            out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // orderby must be passed positionally but may be null, giving _id descending; page,
            // itemCount, fields and the out total are all handled by BaseDAL.FindAsPage.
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
        public IList<TB_SystemLog> FindAsPage(IMongoQuery query,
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
        public long Update(System.Linq.Expressions.Expression<Func<TB_SystemLog, bool>> queryExpression, List<object> vList, params System.Linq.Expressions.Expression<Func<TB_SystemLog, object>>[] updateExpression)
        {
            // Pairing of vList values with the update expressions happens inside
            // BaseDAL.UpdateDocs; this method forwards the three arguments and returns the count
            // it reports.
            var lists = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return lists;
        }



        /// <summary>
        /// 实体转换，需要扩展，因为目前只能更新表格
        /// </summary>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_SystemLog, bool>> queryExpression, TB_SystemLog model)
        {
            UpdateBuilder update = new UpdateBuilder();
            // Each of the five fields is set only when non-null, so a partly filled model changes
            // just the fields it carries; with all five null the builder holds no operations at
            // all.
            if (model.Ip != null) update.Set("Ip", model.Ip);
            if (model.UserName != null) update.Set("UserName", model.UserName);
            if (model.Event != null) update.Set("Event", model.Event);
            if (model.Email != null) update.Set("Email", model.Email);
            if (model.AppKey != null) update.Set("AppKey", model.AppKey);
            

            var Num = dal.UpdateDocs(queryExpression, update);
            return Num;
        }

        /// <summary>
        /// Targets the stored entry whose Id equals the model's Id, reusing the filtered overload
        /// above for the field selection.
        /// </summary>
        public long UpdateDocs(TB_SystemLog model)
        {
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
            // Both filter and update come from the caller, allowing operators such as Inc that the
            // model-based UpdateDocs does not build.
            var lists = dal.UpdateDocs(query, update);
            return lists;
        }

        /// <summary>
        /// 删除
        /// </summary>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_SystemLog, bool>> queryExpression)
        {

            // The expression is passed on unchanged, so it alone determines which log entries
            // BaseDAL.RemoveDocs deletes; the returned count comes from that call.
            var lists = dal.RemoveDocs(queryExpression);
            return lists;
        }
    }



}
