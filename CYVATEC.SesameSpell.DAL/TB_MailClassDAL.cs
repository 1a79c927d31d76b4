/*
 * Gives typed create, lookup, list, page, update and delete calls for TB_MailClass documents by
 * forwarding each call to one shared BaseDAL instance. Every read first builds a SortByDocument.
 * It uses the caller's orderby keys when any are given and otherwise sorts by _id descending.
 * Model-driven updates turn the model into a set of field assignments, where some fields are
 * skipped when null and others are always written.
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
    public class TB_MailClassDAL
    {
        #region 获得数据实体

        /// <summary>
        /// Every method delegates to this BaseDAL, which is bound by name to the TB_MailClass
        /// collection, so the string must match the stored collection name.
        /// </summary>
        private readonly BaseDAL<TB_MailClass> dal = new BaseDAL<TB_MailClass>("TB_MailClass");
        #endregion

        #region 公共方法：
        /// <summary>
        /// 插入 
        /// </summary>
        public TB_MailClass Create(TB_MailClass model)
        {
            // The local model is replaced by what dal.Insert returns, so callers should read the
            // return value rather than the object they passed in.
            model = dal.Insert(model);
            return model;
        }
        /// <summary>
        /// 根据主键Id获取实体
        /// </summary>
        public TB_MailClass GetByID(string Id)
        {
            SortByDocument sortBy = new SortByDocument { { "_id", -1 } };
            // This matches on the parsed ObjectId with a limit of 1, so the sort has no effect on
            // a key lookup. A malformed Id makes ObjectId.Parse throw instead of yielding null.
            IList<TB_MailClass> list = dal.FindAsByWhere(p => p.Id == MongoDB.Bson.ObjectId.Parse(Id), 1, sortBy);
            // A null list and an empty list both come back as null.
            if (list != null && list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public IList<TB_MailClass> FindAsByWhere(System.Linq.Expressions.Expression<System.Func<TB_MailClass, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sortBy = new SortByDocument();
            // A null or empty orderby falls back to _id descending. Otherwise only the caller's
            // keys are used, added in the dictionary's enumeration order, with 1 meaning ascending
            // and -1 meaning descending.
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
            IList<TB_MailClass> list = dal.FindAsByWhere(queryExpression, limit, sortBy, fields);
            return list;
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public IList<TB_MailClass> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null,
            string[] fields = null)
        {
            // Builds the same sort as the expression overload, for callers that already hold a
            // driver IMongoQuery.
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
            IList<TB_MailClass> list = dal.FindAsByWhere(query, limit, sortBy, fields);
            return list;
        }
        /// <summary>
        /// 获得分页数据列表
        /// </summary>
        public IList<TB_MailClass> FindAsPage(System.Linq.Expressions.Expression<System.Func<TB_MailClass, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Caller keys replace the default _id descending sort.
            SortByDocument sortBy = new SortByDocument { { "_id", -1 } };
            // Removing _id before adding the caller's keys matters. If it stayed, _id would remain
            // the leading key and the caller's keys would only order documents that share an _id.
            if (orderby != null && orderby.Count > 0)
            {
                sortBy.Remove("_id");
                foreach (var item in orderby)
                {
                    sortBy.Add(item.Key, item.Value);
                }
            }
            // dal.FindAsPage fills recordCountcount, and page and itemCount are forwarded as
            // given.
            IList<TB_MailClass> list = dal.FindAsPage(queryExpression, out  recordCountcount, sortBy, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 获得分页数据列表
        /// </summary>
        public IList<TB_MailClass> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument sortBy = new SortByDocument { { "_id", -1 } };
            // Uses the same ordering rule as the expression-based FindAsPage.
            if (orderby != null && orderby.Count > 0)
            {
                sortBy.Remove("_id");
                foreach (var item in orderby)
                {
                    sortBy.Add(item.Key, item.Value);
                }
            }
            IList<TB_MailClass> list = dal.FindAsPage(query, out  recordCountcount, sortBy, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 指定更新
        /// </summary>
        public long Update(System.Linq.Expressions.Expression<System.Func<TB_MailClass, bool>> queryExpression, List<object> vList,
            params System.Linq.Expressions.Expression<System.Func<TB_MailClass, object>>[] updateExpression)
        {
            long resultValue = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return resultValue;
        }
        /// <summary>
        /// 批量修改数据
        /// 基于queryExpression查询表达式查到的数据批量修改
        /// </summary>
        public long UpdateDocs(System.Linq.Expressions.Expression<System.Func<TB_MailClass, bool>> queryExpression, TB_MailClass model)
        {
            // mailaddr, mailhost, mailpwd and mailtype are set only when non-null, so a null
            // leaves the stored value unchanged in every matched document.
            var update = new UpdateBuilder();
            if (model.mailaddr != null)
                update.Set("mailaddr", model.mailaddr);
            if (model.mailhost != null)
                update.Set("mailhost", model.mailhost);
            if (model.mailpwd != null)
                update.Set("mailpwd", model.mailpwd);
            if (model.mailtype != null)
                update.Set("mailtype", model.mailtype);
            // sendCount, totalCount, IsDefault and IsFail are always written, with no null check.
            // A model built only to change mailhost still overwrites them with whatever it holds,
            // for example a sendCount of 0.
            update.Set("sendCount", model.sendCount);
            update.Set("totalCount", model.totalCount);
            update.Set("IsDefault", model.IsDefault);
            update.Set("IsFail", model.IsFail);
            long resultValue = dal.UpdateDocs(queryExpression, update);
            return resultValue;
        }
        /// <summary>
        /// 批量修改数据
        /// 基于模型主键修改
        /// </summary>
        public long UpdateDocs(TB_MailClass model)
        {
            // Matches on the model's own Id, so the model must carry the stored Id. The write
            // rules above apply unchanged.
            var resultValue = UpdateDocs(p => p.Id == model.Id, model);
            return resultValue;
        }
        /// <summary>
        /// 指定更新 
        /// </summary>
        public long Update(MongoDB.Driver.IMongoQuery query, MongoDB.Driver.Builders.UpdateBuilder update)
        {
            // Passes a caller-built UpdateBuilder straight through, without the per-field rules of
            // UpdateDocs.
            long resultValue = dal.UpdateDocs(query, update);
            return resultValue;
        }
        /// <summary>
        /// 批量删除数据，
        /// queryExpression 验证条件
        /// </summary>
        public long RemoveDocs(System.Linq.Expressions.Expression<System.Func<TB_MailClass, bool>> queryExpression)
        {
            long resultValue = dal.RemoveDocs(queryExpression);
            return resultValue;
        }
        #endregion
    }
}
