/*
 * Reads and writes feedback records through a single BaseDAL<TB_FeedBack> bound to the collection
 * name "TB_FeedBack"; each method forwards to it and adds only a sort order or an update. Query
 * methods turn an optional field-to-direction dictionary into a SortByDocument and fall back to
 * newest first by _id when none is given. Updates either pass caller-built changes straight
 * through or build a $set from the model's non-null text fields. The Id-based UpdateDocs overload
 * calls the expression overload, so both follow the same null-skipping rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 意见反馈数据访问层
    /// </summary>
    public class TB_FeedBackDAL
    {
        /// <summary>
        /// Created once per TB_FeedBackDAL instance; every method below uses this object and its
        /// collection name.
        /// </summary>
        private BaseDAL<TB_FeedBack> dal = new BaseDAL<TB_FeedBack>("TB_FeedBack");
        /// <summary>
        /// Returns the object Insert gives back, not the argument, so callers should keep the
        /// returned reference.
        /// </summary>
        public TB_FeedBack Create(TB_FeedBack model)
        {
            model = this.dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 根据Id获取
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns></returns>
        public TB_FeedBack GetByID(string Id)
        {
            // With a limit of 1 and _id descending, the document with the highest _id wins if the
            // condition matches more than one; ObjectId.Parse needs Id to be valid ObjectId text.
            SortByDocument sortby = new SortByDocument().Add("_id", -1);
            // FirstOrDefault gives null when the returned list is empty, so a missing Id yields
            // null rather than an exception from this line.
            var model = dal.FindAsByWhere(p => p.Id==ObjectId.Parse(Id), 1,sortby).FirstOrDefault();
            return model;
        }

        /// <summary>
        /// 查询（可根据条件查询）
        /// </summary>
        /// <param name="queryExpression">表达式树</param>
        /// <param name="orderby">排序字段和方向[可空] 1 or -1 </param>
        /// <returns>查询结果</returns>
        public IList<TB_FeedBack> FindAsByWhere(Expression<Func<TB_FeedBack, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Starts empty so the caller's keys are added in the order the dictionary enumerates
            // them, and that order sets sort priority; for example {Title:1, _id:-1} sorts by
            // Title ascending, then newest first.
            SortByDocument sortby = new SortByDocument();

            if (orderby != null && orderby.Count > 0)
            {
                foreach (var ort in orderby)
                {
                    sortby.Add(ort.Key, ort.Value);

                }
            }
            else
            {
                // A null or empty orderby falls back to newest first by _id.
                sortby.Add("_id", -1);
            }
            IList<TB_FeedBack> ls = this.dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return ls;
        }

        /// <summary>
        /// 根据IMongoQuery条件查询（可根据条件查询）
        /// </summary>
        /// <param name="queryExpression">表达式树</param>
        /// <param name="orderby">排序字段和方向[可空] 1 or -1 </param>
        /// <returns>查询结果</returns>
        public IList<TB_FeedBack> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same sort rule as the expression overload, for conditions built with the Query
            // builder instead of a lambda.
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var ort in orderby)
                {
                    sortby.Add(ort.Key, ort.Value);

                }
            }
            else
            {
                sortby.Add("_id", -1);
            }
            IList<TB_FeedBack> ls = this.dal.FindAsByWhere(query, limit, sortby, fields);
            return ls;
        }

        /// <summary>
        /// The total match count comes back through recordCountcount; page, itemCount and fields
        /// pass to BaseDAL.FindAsPage unchanged, so that method decides what the 0 defaults mean.
        /// </summary>
        public IList<TB_FeedBack> FindAsPage(Expression<Func<TB_FeedBack, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // As in FindAsByWhere, caller keys replace the default _id descending sort.
            SortByDocument sortby = new SortByDocument().Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                // Removing the default key first stops _id from sorting ahead of the caller's
                // keys; if the caller lists _id, it is added back at the caller's position and
                // direction.
                sortby.Remove("_id");
                foreach (var ort in orderby)
                {
                    sortby.Add(ort.Key, ort.Value);

                }
            }
            IList<TB_FeedBack> ls = this.dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
            return ls;
        }
        public IList<TB_FeedBack> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The same sort rule as the expression overload.
            SortByDocument sortby = new SortByDocument().Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                sortby.Remove("_id");
                foreach (var ort in orderby)
                {
                    sortby.Add(ort.Key, ort.Value);

                }
            }
            IList<TB_FeedBack> ls = this.dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
            return ls;
        }


        /// <summary>
        /// 根据条件修改，更改指定字段，如果不存在 不添加
        /// </summary>
        /// <param name="queryExpression">修改条</param>
        /// <param name="list">指定更改的字段</param>
        /// <param name="model">修改后新Model</param>
        /// <returns>受影响条数</returns>
        public long Update(Expression<Func<TB_FeedBack, bool>> queryExpression, List<object> vList, params Expression<Func<TB_FeedBack, object>>[] updateExpression)
        {
            // Both vList and updateExpression pass through unchanged, and BaseDAL.UpdateDocs
            // decides how each value pairs with a field selector.
            long isAdded = this.dal.UpdateDocs(queryExpression, vList, updateExpression);
            return isAdded;
        }

        /// <summary>
        /// 根据条件修改，不更改为null的字段
        /// </summary>
        /// <param name="queryExpression">Where条件</param>
        /// <param name="User">需更新的数据实体</param>
        /// <returns>受影响的行数</returns>
        public long UpdateDocs(Expression<Func<TB_FeedBack, bool>> queryExpression, TB_FeedBack model)
        {
            // Fields left null are skipped and keep their stored values; for example, a model with
            // only Email set writes Email alone.
            var update = new UpdateBuilder();
            if (model.Title != null)
            {
                update.Set("Title", model.Title);
            }
            if (model.Email != null)
            {
                update.Set("Email", model.Email);
            }
            if (model.Desc != null)
            {
                update.Set("Desc", model.Desc);
            }
            // Every document the expression matches is updated, and the count comes from
            // BaseDAL.UpdateDocs.
            long isAdded = this.dal.UpdateDocs(queryExpression, update);
            return isAdded;
        }

        /// <summary>
        /// 根据Id修改
        /// </summary>
        /// <param name="queryExpression">Where条件</param>
        /// <param name="User">需更新的数据实体</param>
        /// <returns>受影响的行数</returns>
        public long UpdateDocs(TB_FeedBack model)
        {
            // Matching on model.Id limits the update to that document; Id itself is never among
            // the written fields.
            long isAdded = UpdateDocs(p => p.Id == model.Id, model);
            return isAdded;
        }
        /// <summary>
        /// 根据条件修改
        /// </summary>
        /// <param name="queryExpression">Where条件</param>
        /// <param name="update">需更新的字段及值</param>
        /// <returns>受影响的行数</returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            long isAdded = this.dal.UpdateDocs(query, update);
            return isAdded;
        }

        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <param name="queryExpression">Where条件</param>
        /// <returns>受影响的行数</returns>
        public long RemoveDocs(Expression<Func<TB_FeedBack, bool>> queryExpression)
        {
            // Deletes every document the expression matches.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }
    }
}
