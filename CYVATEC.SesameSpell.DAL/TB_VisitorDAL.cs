/*
 * Reads and writes visitor records through one BaseDAL instance built with the name TB_Visitor.
 * Lookups by _id or by cookie id return only the newest match. Query and paging overloads turn an
 * optional field-to-direction dictionary into a sort, defaulting to descending _id. The partial
 * update writes non-null reference fields and always writes Status, IsBlack, Visits, Chats,
 * EnterTime and LeaveTime. It appends VisitPaths to the stored array rather than replacing it.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using MongoDB.Driver;
using System.Linq;
using MongoDB.Driver.Builders;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// TB_Visitor
    /// 5/14/2016 4:13:08 PM
    /// </summary>
    public class TB_VisitorDAL
    {
        #region BaseDAL
        /// <summary>
        /// All methods share this instance, which is created with each TB_VisitorDAL object.
        /// </summary>
        private BaseDAL<TB_Visitor> dal = new BaseDAL<TB_Visitor>("TB_Visitor");
        #endregion

        #region 增 删 改

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_Visitor Create(TB_Visitor model)
        {
            // Callers should use the returned object, which is whatever Insert gives back.
            model = dal.Insert(model);

            return model;
        }

        #endregion

        #region 查

        /// <summary>
        /// 通过ObjectId查找
        /// </summary>
        /// <returns></returns>
        public TB_Visitor GetByID(string Id)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument { { "_id", -1 } };

            // A malformed id makes ObjectId.Parse throw instead of returning null. Null comes back
            // only when nothing matches.
            var result = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sort);

            if (result != null && result.Count > 0)
            {
                return result.ElementAt(0);
            }

            return null;

        }

        /// <summary>
        /// 通过cookiesid查找
        /// </summary>
        /// <returns></returns>
        public TB_Visitor GetByCookiesId(string CookiesId)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument { { "_id", -1 } };

            // Several documents may share a CookiesId. With limit 1 and _id descending, the one
            // with the highest _id is returned.
            var result = dal.FindAsByWhere(p => p.CookiesId == CookiesId, 1, sort);

            if (result != null && result.Count > 0)
            {
                return result.ElementAt(0);
            }

            return null;

        }

        public IList<TB_Visitor> FindAsByWhere(Expression<Func<TB_Visitor, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument();

            // Each entry becomes a sort key in enumeration order, with its value as the direction.
            // For example, {"Visits",-1} sorts the most-visited first, with no _id tiebreaker.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sort.Add(item.Key, item.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            var result = dal.FindAsByWhere(queryExpression, limit, sort, fields);
            return result;
        }

        /// <summary>
        /// Same as the expression overload, for a prebuilt IMongoQuery.
        /// </summary>
        public IList<TB_Visitor> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string,int> orderby = null, string[] fields = null)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument();

            if(orderby != null && orderby.Count  > 0 )
            {
                foreach(var item in orderby)
                {
                    sort.Add(item.Key , item.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }

            var result = dal.FindAsByWhere(query, limit, sort, fields);
            return result;

        }

        /// <summary>
        /// Caller keys replace the default _id descending sort.
        /// </summary>
        public IList<TB_Visitor> FindAsPage(Expression<Func<TB_Visitor, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Removing the default first lets the caller keys define the whole order,
                // including an explicit "_id" entry with its own direction.
                sort.Remove("_id");
                foreach (var item in orderby)
                {
                    sort.Add(item.Key, item.Value);
                }
            }
            // recordCountcount is set by dal.FindAsPage. orderby has no default value, so callers
            // must pass it, and null gives the _id default.
            var result = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);
            return result;
        }
        public IList<TB_Visitor> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            ///设置排序
            SortByDocument sort = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                sort.Remove("_id");
                foreach (var item in orderby)
                {
                    sort.Add(item.Key, item.Value);
                }
            }
            var result = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);
            return result;
        }
        #endregion

        #region 更新
        /// <summary>
        /// Linq表达式更新方式  特点： 遍历字段直接赋值，set包含在循环赋值中 不能进行设置赋值为null
        /// </summary>
        /// <param name="queryExpression">更新查询条件</param>
        /// <param name="vList">参数列表</param>
        /// <param name="updateExpression">要更新的字段</param>
        /// <returns>受影响的行数</returns>
        public long Update(Expression<Func<TB_Visitor, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Visitor, object>>[] updateExpression)
        {
            // The arguments go to dal.UpdateDocs unchanged, and its count is returned.
            var result = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }
        /// <summary>
        /// MongDB更新方式 set赋值在循环遍历字段之前 可以进行将字段设置为null
        /// </summary>
        /// <param name="queryExpression">更新查询条件</param>
        /// <param name="model">赋值的对象，对象中需要更新的值不为空</param>
        /// <returns>受影响的行数</returns>
        public long UpdateDocs(Expression<Func<TB_Visitor, bool>> queryExpression, TB_Visitor model)
        {
            // The reference-type fields below are written only when non-null, so leaving one null
            // keeps the stored value.
            var update = new UpdateBuilder();
            if(null != model.Visitor)
                update.Set("Visitor", model.Visitor);
            if(null != model.BannedReason)
                update.Set("BannedReason", model.BannedReason);
            if(null != model.Ip)
                update.Set("Ip", model.Ip);
            if(null != model.Location)
                update.Set("Location", model.Location);
            if(null != model.Browser)
                update.Set("Browser", model.Browser);
            if(null != model.Platform)
                update.Set("Platform", model.Platform);
            if(null != model.UserAgent)
                update.Set("UserAgent", model.UserAgent);
            // EnterTime is a non-nullable DateTime, so this check is always true. EnterTime is
            // always written, as DateTime.MinValue when the model never set it.
            if(null != model.EnterTime)
                update.Set("EnterTime", model.EnterTime);
            // Status, IsBlack, Visits and Chats are value types and are written unconditionally. A
            // model with only CookiesId set would reset them to 0 and false.
            update.Set("Status", model.Status);
            if(null != model.Referrer)
                update.Set("Referrer", model.Referrer);
            if(null != model.LastPage)
                update.Set("LastPage", model.LastPage);
            update.Set("IsBlack", model.IsBlack);
            update.Set("Visits", model.Visits);
            update.Set("Chats", model.Chats);
            if(null != model.CookiesId)
                update.Set("CookiesId", model.CookiesId);
            // LeaveTime is also a DateTime, so it is always written, just as EnterTime is.
            if(null != model.LeaveTime)
                update.Set("LeaveTime", model.LeaveTime);
            if(null != model.Se)
                update.Set("Se", model.Se);
            // PushEachWrapped appends the given paths to the stored VisitPaths array ($push with
            // $each) instead of replacing it. Sending the same two paths twice leaves four
            // entries, and an empty list adds nothing.
            if (model.VisitPaths != null)
                update.PushEachWrapped<VisitPath>("VisitPaths", model.VisitPaths.ToArray());
            if(null != model.Mac)
                update.Set("Mac", model.Mac);
            if(null != model.GroupId)
                update.Set("GroupId", model.GroupId);
            if(null != model.ConnectionId)
                update.Set("ConnectionId", model.ConnectionId);
            if(null != model.CurrentCompany)
                update.Set("CurrentCompany", model.CurrentCompany);
            if(null != model.Language)
                update.Set("Language", model.Language);

            // Id is never part of the update. queryExpression alone picks the documents, and every
            // match gets the same changes.
            var result = dal.UpdateDocs(queryExpression, update);
            return result;
        }

        /// <summary>
        /// MongDB更新方式 set赋值在循环遍历字段之前 可以进行将字段设置为null
        /// </summary>
        /// <param name="model">赋值的对象，对象中需要更新的值不为空</param>
        /// <returns>受影响的行数</returns>
        public long UpdateDocs(TB_Visitor model)
        {
            // Matches on model.Id, so the model must carry the stored _id. The value-type fields
            // are still overwritten.
            var result = UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }

        /// <summary>
        /// The caller's UpdateBuilder is applied as built, without the null checks of UpdateDocs.
        /// </summary>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            var result = dal.UpdateDocs(query, update);
            return result;
        }

        #endregion

        #region 删除
        /// <summary>
        /// The filter alone decides how many visitor documents are removed, and the count from
        /// dal.RemoveDocs is returned.
        /// </summary>
        public long RemoveDocs(Expression<Func<TB_Visitor, bool>> queryExpression)
        {
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }

        #endregion
    }
}
