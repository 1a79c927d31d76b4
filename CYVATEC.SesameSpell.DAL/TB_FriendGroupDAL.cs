/*
 * Provides data access for TB_FriendGroup documents in the "TB_FriendGroup" collection through a
 * single private BaseDAL<TB_FriendGroup>, forwarding each call to it. Reads and paged reads accept
 * either a LINQ expression or an IMongoQuery, and they share one sorting rule: the caller's
 * field-to-direction pairs in order, or descending _id when none are given. The model-based update
 * writes only AccountId and GroupName, and only when they are non-null. A one-argument overload
 * targets the document whose Id equals the model's Id. Removal and raw-builder updates pass
 * straight through and return BaseDAL's count.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_FriendGroupDAL
    {
        /// <summary>
        /// This is the single BaseDAL instance for the "TB_FriendGroup" collection, and all
        /// operations in the class share it.
        /// </summary>
        private BaseDAL<TB_FriendGroup> dal = new BaseDAL<TB_FriendGroup>("TB_FriendGroup");

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_FriendGroup Create(TB_FriendGroup model)
        {

            model = dal.Insert(model);
            return model;
        }


        /// <summary>
        /// 根据ID获取实体
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_FriendGroup GetByID(string Id)
        {
            // The match is on the unique _id, so the single-key sort and the limit of 1 never
            // change which document is returned.
            SortByDocument sb = new SortByDocument() { { "_id", -1 } };
            // ObjectId.Parse throws for text that is not a valid ObjectId, so bad input surfaces
            // as an exception, not as null.
            var p = dal.FindAsByWhere(c => c.Id == ObjectId.Parse(Id), 1, sb);
            // Returns the first element, or null when BaseDAL gives back null or an empty list.
            if (p != null && p.Count > 0) return p[0]; else return null;
        }


        /// <summary>
        /// 根据条件，取出数据(可排序)
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="limit">返回数据条数</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="fields">指定返回字段</param>
        /// <returns></returns>
        public IList<TB_FriendGroup> FindAsByWhere(Expression<Func<TB_FriendGroup, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {

            // Each orderby pair is added as a sort key in dictionary order, with the value as
            // direction. For example, {"GroupName":1} yields an ascending sort on GroupName only.
            SortByDocument sb = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sb.Add(item.Key, item.Value);
                }
            }
            else
            {
                // With no orderby, results fall back to descending _id so their order is stable.
                sb.Add("_id", -1);
            }
            // limit and fields are forwarded as they are; BaseDAL interprets zero or null values.
            var p = dal.FindAsByWhere(queryExpression, limit, sb, fields);
            return p;
        }


        /// <summary>
        /// 根据条件，取出数据(可排序)
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <param name="limit">返回数据条数</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="fields">指定返回字段</param>
        /// <returns></returns>
        public IList<TB_FriendGroup> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // The same sort rule as the expression overload applies here; only the filter is an
            // IMongoQuery.
            SortByDocument sb = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sb.Add(item.Key, item.Value);
                }
            }
            else
            {
                sb.Add("_id", -1);
            }
            var p = dal.FindAsByWhere(query, limit, sb, fields);
            return p;
        }

        /// <summary>
        /// 获取实体集合（分页【可排序】）
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="recordCountcount">总记录数</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="page">页面</param>
        /// <param name="itemCount">每页记录数</param>
        /// <param name="fields">要返回的列</param>
        /// <returns></returns>
        public IList<TB_FriendGroup> FindAsPage(Expression<Func<TB_FriendGroup, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {

            SortByDocument sb = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sb.Add(item.Key, item.Value);
                }
            }
            else
            {
                sb.Add("_id", -1);
            }

            // The page and itemCount defaults of 0 reach BaseDAL unchanged, and recordCountcount
            // is assigned by BaseDAL's out parameter.
            var p = dal.FindAsPage(queryExpression, out recordCountcount, sb, page, itemCount, fields);

            return p;
        }

        /// <summary>
        /// 获取实体集合（分页【可排序】）
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <param name="recordCountcount">总记录数</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="page">页面</param>
        /// <param name="itemCount">每页记录数</param>
        /// <param name="fields">要返回的列</param>
        /// <returns></returns>
        public IList<TB_FriendGroup> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {

            // The sort is built as in the expression-based paging overload: the caller's keys in
            // order, or descending _id as the fallback.
            SortByDocument sb = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    sb.Add(item.Key, item.Value);
                }
            }
            else
            {
                sb.Add("_id", -1);
            }

            var p = dal.FindAsPage(query, out recordCountcount, sb, page, itemCount, fields);

            return p;
        }


        /// <summary>
        /// 更新操作
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="vList">需要更新的值列表</param>
        /// <param name="updateExpression">更新列</param>
        /// <returns>影响行数</returns>
        public long Update(Expression<Func<TB_FriendGroup, bool>> queryExpression, List<object> vList, params Expression<Func<TB_FriendGroup, object>>[] updateExpression)
        {

            // The filter, the values and the selectors are handed over unchanged, and the count
            // comes from BaseDAL.UpdateDocs.
            var p = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return p;
        }

        /// <summary>
        /// 更新操作，只更新当前标识的值，不为NULL的字段
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">要更新的实体</param>
        /// <returns>影响行数</returns>
        public long UpdateDocs(Expression<Func<TB_FriendGroup, bool>> queryExpression, TB_FriendGroup model)
        {

            // Only non-null fields are added. If both AccountId and GroupName are null, the
            // builder holds no fields when it reaches BaseDAL.
            var updatebuilder = new UpdateBuilder();
            if (model.AccountId != null) updatebuilder.Set("AccountId", model.AccountId);
            // Unlike the other entity, nothing here is set unconditionally, so stored values of
            // fields missing from the model stay as they are.
            if (model.GroupName != null) updatebuilder.Set("GroupName", model.GroupName);

            // The caller's filter selects the documents, and BaseDAL's reported count is returned.
            var p = dal.UpdateDocs(queryExpression, updatebuilder);

            return p;
        }


        /// <summary>
        /// 更新操作，只更新当前标识的值，不为NULL的字段
        /// </summary>
        /// <param name="model">要更新的实体</param>
        /// <returns>影响行数</returns>
        public long UpdateDocs(TB_FriendGroup model)
        {

            // The filter compares against model.Id, so the model's Id must name the target
            // document for this overload to update anything.
            var p = UpdateDocs(c => c.Id == model.Id, model);

            return p;
        }


        /// <summary>
        /// 执行更新语句
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="update">更新</param>
        /// <returns>影响行数</returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {

            // The UpdateBuilder is forwarded untouched, with no null filtering, so whatever it
            // sets is written.
            var p = dal.UpdateDocs(query, update);
            return p;
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <returns>影响行数</returns>
        public long RemoveDocs(Expression<Func<TB_FriendGroup, bool>> queryExpression)
        {
            // Whatever the expression matches is removed, and the count comes from
            // BaseDAL.RemoveDocs.
            var p = dal.RemoveDocs(queryExpression);
            return p;
        }


        /// <summary>
        ///  删除
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <returns>影响行数</returns>
        public long RemoveDocs(IMongoQuery query)
        {
            // This removes by IMongoQuery instead of an expression and returns BaseDAL's count.
            var p = dal.RemoveDocs(query);
            return p;
        }
    }
}
