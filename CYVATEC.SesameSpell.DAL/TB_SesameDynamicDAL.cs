/*
 * Provides create, read, paging, update and delete methods for TB_SesameDynamic records by
 * delegating to a generic data-access object bound to the TB_SesameDynamic collection. Reads build
 * a SortByDocument that defaults to _id descending and is replaced entirely by any caller-supplied
 * keys. They then pass it, with the filter and the limit or page values, to the shared dal
 * instance. The model-based update writes Title and Content only when they are non-null, but
 * always writes CreateDate and Sort. A caller should therefore load the stored record, change it
 * and pass it back, rather than send a partly filled model.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;

using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_SesameDynamicDAL
    {
        /// <summary>
        /// Each method here goes through this single instance, which is bound to the collection
        /// named TB_SesameDynamic.
        /// </summary>
        private BaseDAL<TB_SesameDynamic> dal = new BaseDAL<TB_SesameDynamic>("TB_SesameDynamic");

        #region Create(新增Model)
        /// <summary>
        /// 新增Model
        /// </summary>
        /// <param name="model">实体</param>
        /// <returns></returns>
        public TB_SesameDynamic Create(TB_SesameDynamic model)
        {
            // Callers should keep the model that dal.Insert returns, because it replaces the
            // passed reference.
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
        
        public TB_SesameDynamic GetByID(string Id)
        {
            IList<TB_SesameDynamic> list;

            var orderBy = new SortByDocument()
            {
                {"_id", -1}
            };

            // Id must be a 24-digit hex string for ObjectId.Parse. _id is unique in a MongoDB
            // collection, so limit 1 and the sort never discard a second match.
            list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, orderBy);
            // A null or empty result means no document has that id, and it is reported as null.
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
        public IList<TB_SesameDynamic> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_SesameDynamic, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            var orderBy = new SortByDocument();
            // Keys supplied by the caller replace the default entirely and take precedence in the
            // dictionary's enumeration order. Example: {"Sort": -1, "CreateDate": -1} orders by
            // Sort first, then CreateDate, and drops _id, while null or an empty dictionary falls
            // back to _id descending.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var item in orderby)
                {
                    orderBy.Add(item.Key, item.Value);
                }
            }
            else { orderBy.Add("_id", -1); }
            IList<TB_SesameDynamic> list = dal.FindAsByWhere(queryExpression, limit, orderBy, fields);
            return list;
        }

        /// <summary>
        /// Applies the same ordering rule but accepts a prebuilt IMongoQuery in place of an
        /// expression filter.
        /// </summary>
        public IList<TB_SesameDynamic> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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
            IList<TB_SesameDynamic> list = dal.FindAsByWhere(query, limit, orderBy, fields);
            return list;
        }
        #endregion

        #region FindAsPage(分页封装成IList对象)
        /// <summary>
        /// The sort is _id descending unless the caller gives keys such as Sort or CreateDate,
        /// which replace it. The total match count comes back through recordCountcount.
        /// </summary>
        public IList<TB_SesameDynamic> FindAsPage(System.Linq.Expressions.Expression<Func<TB_SesameDynamic, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var orderBy = new SortByDocument()
            {
                {"_id", -1}
            };
            // The default _id key is removed before the caller's keys are added, so it does not
            // come first and override their order. A caller wanting _id as a tie-breaker can
            // include it as the last key.
            if (orderby != null && orderby.Count > 0)
            {
                orderBy.Remove("_id");
                foreach (var item in orderby)
                {
                    orderBy.Add(item.Key, item.Value);
                }
            }
            // The paging values go to dal.FindAsPage unchanged, and that call also supplies the
            // total count in recordCountcount.
            IList<TB_SesameDynamic> list = dal.FindAsPage(queryExpression, out recordCountcount, orderBy, page, itemCount, fields);
            return list;
        }

        public IList<TB_SesameDynamic> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
            IList<TB_SesameDynamic> list = dal.FindAsPage(query, out recordCountcount, orderBy, page, itemCount, fields);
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
        public long Update(System.Linq.Expressions.Expression<Func<TB_SesameDynamic, bool>> queryExpression, List<object> vList, params System.Linq.Expressions.Expression<Func<TB_SesameDynamic, object>>[] updateExpression)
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
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_SesameDynamic, bool>> queryExpression, TB_SesameDynamic model)
        {
            // Title and Content are skipped when null, so their stored values stay as they are.
            var update = new UpdateBuilder();
            if (model.Title != null) update.Set("Title", model.Title);
            if (model.Content != null) update.Set("Content", model.Content);
            // CreateDate and Sort are set unconditionally. A model filled with only Title would
            // still overwrite both stored values with whatever it holds, such as its defaults.
            update.Set("CreateDate", model.CreateDate);
            update.Set("Sort", model.Sort);
            long i = dal.UpdateDocs(queryExpression, update);
            return i;
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="model">实体层数据</param>
        /// <returns></returns>
        public long UpdateDocs(TB_SesameDynamic model)
        {
            // The filter is built from the model's Id, so the model must carry the Id of the
            // document to change.
            long i = UpdateDocs(p => p.Id == model.Id, model);
            return i;
        }
        #endregion

        #region Update
        /// <summary>
        /// MongoDB查询条件版本，用法请先看MongoDB的QueryBuilder&lt;TDocument&gt;类如：QueryBuilder&lt;TB_SesameDynamic&gt;.
        /// </summary>
        /// <param name="query">IMongoQuery左条件</param>
        /// <param name="update">更新列及值得实体</param>
        /// <returns>有效记录数</returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // The caller's IMongoQuery and UpdateBuilder pass through untouched, so this overload
            // avoids the always-written CreateDate and Sort of UpdateDocs(model).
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
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_SesameDynamic, bool>> queryExpression)
        {
            long i = dal.RemoveDocs(queryExpression);
            return i;
        }
        #endregion
    }

}
