/*
 * Wraps a generic data-access object bound to the TB_BaoConfig collection with create, read,
 * paging, update and delete methods for TB_BaoConfig records. Each read builds a SortByDocument
 * that defaults to _id descending and hands it, with the filter, limit or page values and optional
 * field list, to the shared dal instance. As a result, documents come highest ObjectId first
 * unless the caller names other sort keys. GetByID and Get fetch at most one document and turn an
 * empty result into null. Updates either pass a caller-built filter and UpdateBuilder straight
 * through, or build one from the model's non-null fields.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;

using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_BaoConfigDAL
    {
        /// <summary>
        /// Every method of this class reaches the database through this one instance, which is
        /// bound to the collection named TB_BaoConfig.
        /// </summary>
        private BaseDAL<TB_BaoConfig> dal = new BaseDAL<TB_BaoConfig>("TB_BaoConfig");

        #region Create(新增Model)
        /// <summary>
        /// 新增Model
        /// </summary>
        /// <param name="model">实体</param>
        /// <returns></returns>
        public TB_BaoConfig Create(TB_BaoConfig model)
        {
            // The reference returned by dal.Insert replaces the argument, so callers should use
            // the returned model.
            model = dal.Insert(model);
            return model;
        }
        #endregion

        #region GetByID(通过条件ID获取Model)
        /// <summary>
        /// 通过条件ID获取Model
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns></returns>
        
        public TB_BaoConfig GetByID(string Id)
        {
            IList<TB_BaoConfig> list;

            var orderBy = new SortByDocument()
            {
                {"_id", -1}
            };

            // ObjectId.Parse needs a 24-digit hex string. Since _id is unique in a MongoDB
            // collection, the match yields at most one document, and the sort only fills the
            // required argument.
            list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, orderBy);
            if (list != null && list.Count > 0)
                return list[0];
            else
                return null;
        }
        #endregion

        #region Get(通过条件获取一条Model)
        /// <summary>
         /// 通过条件获取一条Model
         /// </summary>
         /// <returns></returns>
         public TB_BaoConfig Get()
         {
             IList<TB_BaoConfig> list;
             var orderBy = new SortByDocument()
            {
                {"_id", -1}
            };
             // Id != ObjectId.Empty matches every document that has a real id. With _id descending
             // and limit 1, this returns the document with the highest ObjectId. ObjectIds start
             // with a creation timestamp, so this is normally the latest inserted one. An empty
             // collection gives null.
             list = dal.FindAsByWhere(p => p.Id != ObjectId.Empty, 1, orderBy);
             if (list != null && list.Count > 0)
                 return list[0];
             else
                 return null;
         }
         #endregion

        #region FindAsByWhere(通过查询条件排序求前几条记录封装成IList对象)
        /// <summary>
        /// 通过查询条件排序求前几条记录封装成IList对象
        /// </summary>
        /// <param name="queryExpression"> Where查询条件 </param>
        /// <param name="orderby"> 排序属性 </param>
        /// <returns></returns>
        public IList<TB_BaoConfig> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_BaoConfig, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var orderBy = new SortByDocument();
            // Caller keys are added in the dictionary's enumeration order, which sets sort
            // precedence. Example: {"Sort": 1} sorts by Sort ascending with no _id tie-breaker,
            // while null or an empty dictionary sorts by _id descending.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    orderBy.Add(item.Key, item.Value);
                }
            }
            else { orderBy.Add("_id", -1); }
            IList<TB_BaoConfig> list = dal.FindAsByWhere(queryExpression, limit, orderBy, fields);
            return list;
        }

        /// <summary>
        /// Same sorting rule as the expression overload, but the filter is a prebuilt IMongoQuery
        /// such as one from Query or QueryBuilder.
        /// </summary>
        public IList<TB_BaoConfig> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var orderBy = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    orderBy.Add(item.Key, item.Value);
                }
            }
            else { orderBy.Add("_id", -1); }
            IList<TB_BaoConfig> list = dal.FindAsByWhere(query, limit, orderBy, fields);
            return list;
        }
        #endregion

        #region FindAsPage(分页封装成IList对象)
        /// <summary>
        /// The sort is _id descending unless the caller gives keys, which replace it. The
        /// total match count comes back through recordCountcount.
        /// </summary>
        public IList<TB_BaoConfig> FindAsPage(System.Linq.Expressions.Expression<Func<TB_BaoConfig, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Starting from the default and removing it when caller keys exist gives the same
            // result as the FindAsByWhere approach. A caller can still list _id among its keys to
            // bring it back as a tie-breaker.
            var orderBy = new SortByDocument()
            {
                {"_id", -1}
            };
            if (orderby != null && orderby.Count > 0)
            {
                orderBy.Remove("_id");
                foreach (var item in orderby)
                {
                    orderBy.Add(item.Key, item.Value);
                }
            }
            // page and itemCount are passed unchanged to dal.FindAsPage, which also fills
            // recordCountcount.
            IList<TB_BaoConfig> list = dal.FindAsPage(queryExpression, out recordCountcount, orderBy, page, itemCount, fields);
            return list;
        }

        public IList<TB_BaoConfig> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var orderBy = new SortByDocument()
            {
                {"_id", -1}
            };
            if (orderby != null && orderby.Count > 0)
            {
                orderBy.Remove("_id");
                foreach (var item in orderby)
                {
                    orderBy.Add(item.Key, item.Value);
                }
            }
            IList<TB_BaoConfig> list = dal.FindAsPage(query, out recordCountcount, orderBy, page, itemCount, fields);
            return list;
        }
        #endregion

        #region 修改操作
        #region Update
        /// <summary>
        /// 修改表达式目录树版本：int i = Update(p => p.ID == ObjectId.Parse(tid), new List<object> { 5706, "perer", 774 }, p => p.Level, p => p.Name, p => p.TestID);
        /// </summary>
        /// <param name="queryExpression">需修改数据条件</param>
        /// <param name="vList">将修改的列对应的值</param>
        /// <param name="updateExpression">需修改列</param>
        /// <returns>有效记录数</returns>
        public long Update(System.Linq.Expressions.Expression<Func<TB_BaoConfig, bool>> queryExpression, List<object> vList, params System.Linq.Expressions.Expression<Func<TB_BaoConfig, object>>[] updateExpression)
        {
            long i = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return i;
        }
        #endregion

        #region UpdateDocs
        /// <summary>
        /// 通过查询条件更新数据
        /// </summary>
        /// <param name="queryExpression">Where条件</param>
        /// <param name="model">实体层数据</param>
        /// <returns></returns>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_BaoConfig, bool>> queryExpression, TB_BaoConfig model)
        {
            // Only non-null fields go into the update, so leaving QQ or SesameKey null keeps that
            // stored value untouched.
            var update = new UpdateBuilder();
            // PushEachWrapped appends each string of model.QQ to the stored QQ array with
            // $push/$each instead of replacing it, and repeats are kept. Example: stored ["a"]
            // plus model ["a","b"] becomes ["a","a","b"].
            if (model.QQ != null) update.PushEachWrapped<string>("QQ", model.QQ);
            if (model.SesameKey != null) update.Set("SesameKey", model.SesameKey);
            long i = dal.UpdateDocs(queryExpression, update);
            return i;
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="model">实体层数据</param>
        /// <returns></returns>
        public long UpdateDocs(TB_BaoConfig model)
        {
            // Matches on the model's own Id, so the model must carry the Id of an existing
            // document.
            long i = UpdateDocs(p => p.Id == model.Id, model);
            return i;
        }
        #endregion

        #region Update
        /// <summary>
        /// MongoDB查询条件版本，用法请先看MongoDB的QueryBuilder&lt;TDocument&gt;类如：QueryBuilder&lt;TB_BaoConfig&gt;.
        /// </summary>
        /// <param name="query">IMongoQuery左条件</param>
        /// <param name="update">更新列及值得实体</param>
        /// <returns>有效记录数</returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // Unlike UpdateDocs(model), which fields are touched and how nulls are handled is
            // entirely up to the caller's UpdateBuilder.
            long i = dal.UpdateDocs(query, update);
            return i;
        }
        #endregion
        #endregion

        #region 删除操作
        /// <summary>
        /// 删除表达式树版本：long i = RemoveDocs(p =&gt; p.ID == ObjectId.Parse(id));
        /// </summary>
        /// <param name="queryExpression">条件</param>
        /// <returns>成功执行返回受影响行数（此条删除无影响）</returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_BaoConfig, bool>> queryExpression)
        {
            long i = dal.RemoveDocs(queryExpression);
            return i;
        }
        #endregion
    }

}
