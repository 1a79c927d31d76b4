/*
 * Provides data access for TB_FeedBacdWPF documents in the "TB_FeedBacdWPF" collection by wrapping
 * one BaseDAL<TB_FeedBacdWPF> instance held in a private field. Every method forwards to that
 * instance. The query and paging methods first turn an optional field-to-direction dictionary into
 * a SortByDocument, falling back to descending _id when none is given. Each read, paging and
 * remove operation comes in two forms, one taking a LINQ expression and one taking an IMongoQuery.
 * The model-based UpdateDocs builds a $set update from the model's non-null fields, and its
 * single-argument overload narrows it to the document whose Id equals model.Id.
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
    public class TB_FeedBacdWPFDAL
    {
        /// <summary>
        /// The collection name is passed here once, and every method in this class reads or writes
        /// through this single instance.
        /// </summary>
        private BaseDAL<TB_FeedBacdWPF> dal = new BaseDAL<TB_FeedBacdWPF>("TB_FeedBacdWPF");

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_FeedBacdWPF Create(TB_FeedBacdWPF model)
        {

            model = dal.Insert(model);
            return model;
        }


        /// <summary>
        /// 根据ID获取实体
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_FeedBacdWPF GetByID(string Id)
        {
            // _id is unique in MongoDB, so an exact match returns at most one document, and the
            // limit of 1 and this sort do not change which one comes back.
            SortByDocument sb = new SortByDocument() { { "_id", -1 } };
            // ObjectId.Parse throws on a string that is not a valid ObjectId, so a malformed Id
            // makes the call fail instead of returning null.
            var p = dal.FindAsByWhere(c => c.Id == ObjectId.Parse(Id), 1, sb);
            // A null or empty result becomes null, so a valid but unknown id reaches the caller as
            // null rather than as an exception.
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
        public IList<TB_FeedBacdWPF> FindAsByWhere(Expression<Func<TB_FeedBacdWPF, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {

            // Each dictionary entry becomes one sort key, in enumeration order, with its int as
            // the direction (1 ascending, -1 descending). For example, {"Sort":1,"_id":-1} sorts
            // by Sort ascending and breaks ties by descending _id.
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
                // A null or empty orderby falls back to descending _id, so results still come back
                // in a fixed order.
                sb.Add("_id", -1);
            }
            // limit and fields pass through unchanged, so BaseDAL decides what a zero limit or
            // null fields mean.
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
        public IList<TB_FeedBacdWPF> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // The sort is built the same way as in the expression overload; only the filter type
            // differs.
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
        public IList<TB_FeedBacdWPF> FindAsPage(Expression<Func<TB_FeedBacdWPF, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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

            // page and itemCount default to 0 and are passed as they are, and recordCountcount is
            // filled by BaseDAL's own out parameter, so how paging and counting work is decided
            // there.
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
        public IList<TB_FeedBacdWPF> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {

            // The sort is built as in the other paging overload: the caller's keys in order, or
            // descending _id when none are given.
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
        public long Update(Expression<Func<TB_FeedBacdWPF, bool>> queryExpression, List<object> vList, params Expression<Func<TB_FeedBacdWPF, object>>[] updateExpression)
        {

            // The filter, the value list and the field selectors are forwarded unchanged, and the
            // returned count is whatever BaseDAL.UpdateDocs reports.
            var p = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return p;
        }

        /// <summary>
        /// 更新操作，只更新当前标识的值，不为NULL的字段
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">要更新的实体</param>
        /// <returns>影响行数</returns>
        public long UpdateDocs(Expression<Func<TB_FeedBacdWPF, bool>> queryExpression, TB_FeedBacdWPF model)
        {

            // Null fields are skipped. A model with only Title set therefore changes Title (and
            // Sort) and leaves Desc, AccountId and Image as they are stored.
            var updatebuilder = new UpdateBuilder();
            if (model.Title != null) updatebuilder.Set("Title", model.Title);
            if (model.Desc != null) updatebuilder.Set("Desc", model.Desc);
            if (model.AccountId != null) updatebuilder.Set("AccountId", model.AccountId);
            if (model.Image != null) updatebuilder.Set("Image", model.Image);
            // Sort is written with no null check, so every call overwrites the stored Sort with
            // the model's value, even when the caller only meant to change other fields.
            updatebuilder.Set("Sort", model.Sort);

            // The built update goes to BaseDAL with the caller's filter, and its reported count is
            // returned.
            var p = dal.UpdateDocs(queryExpression, updatebuilder);

            return p;
        }


        /// <summary>
        /// 更新操作，只更新当前标识的值，不为NULL的字段
        /// </summary>
        /// <param name="model">要更新的实体</param>
        /// <returns>影响行数</returns>
        public long UpdateDocs(TB_FeedBacdWPF model)
        {

            // This matches on model.Id, so the model must carry the id of the document to change;
            // a model with no id set matches nothing meant to change.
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

            // The caller's UpdateBuilder is sent exactly as built, without the null filtering that
            // the model-based overload applies.
            var p = dal.UpdateDocs(query, update);
            return p;
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <returns>影响行数</returns>
        public long RemoveDocs(Expression<Func<TB_FeedBacdWPF, bool>> queryExpression)
        {
            // The expression alone decides what is deleted, so a filter that matches every
            // document removes all of them.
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
            // This is the IMongoQuery form of the removal above; its count also comes straight
            // from BaseDAL.
            var p = dal.RemoveDocs(query);
            return p;
        }
    }
}
