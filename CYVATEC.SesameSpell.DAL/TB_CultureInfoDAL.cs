/*
 * Reads and writes the TB_CultureInfo MongoDB collection through a single BaseDAL<TB_CultureInfo>
 * held in the dal field, which every method delegates to. Lookups take either a LINQ predicate or
 * a legacy IMongoQuery. Each lookup builds a SortByDocument from an optional field-to-direction
 * dictionary and falls back to _id descending. Updates either pass builders through or assemble an
 * UpdateBuilder from a model, and the model-only overload matches on the model's Id. Apart from
 * dal there is no shared state, so no call order is required.
 */
using System;
using System.Collections.Generic;
using MongoDB.Driver;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
using MongoDB.Driver.Builders;
namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 国家地区汇率表 数据交互处理类
    /// </summary>
    public class TB_CultureInfoDAL
    {
        //MongoDB
        private BaseDAL<TB_CultureInfo> dal = new BaseDAL<TB_CultureInfo>("TB_CultureInfo");

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model">添加的实体</param>
        /// <returns>返回添加后的实体</returns>
        public TB_CultureInfo Create(TB_CultureInfo model)
        {
            // Callers should use the returned instance, because the model is replaced by whatever
            // Insert returns.
            model = dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 查询一个数据实体
        /// </summary>
        /// <param name="Id">编号 主键</param>
        /// <returns>数据实体</returns>
        public TB_CultureInfo GetByID(string Id)
        {
            SortByDocument sortby = new SortByDocument();
            sortby.Add("_id", -1);
            // ObjectId.Parse throws on an Id that is not a valid 24-hex-digit ObjectId string,
            // including null. Since _id is unique, at most one document matches, and the sort and
            // limit only select it.
            var result = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sortby);
            if (result != null && result.Count > 0)
                return result[0];
            return null;
        }

        /// <summary>
        /// 查询数据集合
        /// </summary>
        /// <param name="queryExpression">条件linq表达式</param>
        /// <param name="limit">读取的记录数，0为全部数据</param>
        /// <param name="orderby">排序对象 key,v 键,排序： 0/-1/1 升/降/正序 </param>
        /// <returns>数据列表</returns>
        public IList<TB_CultureInfo> FindAsByWhere(Expression<Func<TB_CultureInfo, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                // The caller's keys become the sort in the dictionary's enumeration order. For
                // example, {"ExRate":1,"LangCode":1} orders by ExRate, then by LangCode among
                // ties. An empty or null dictionary gives _id descending instead.
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);
            }
            var result = dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return result;
        }
        /// <summary>
        /// 查询数据集合
        /// </summary>
        /// <param name="query">条件参数构造器</param>
        /// <param name="limit">读取的记录数，0为全部数据</param>
        /// <param name="orderby">排序对象 key,v 键,排序： 0/-1/1 升/降/正序 </param>
        /// <returns>数据列表</returns>
        public IList<TB_CultureInfo> FindAsByWhere(MongoDB.Driver.IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                // Uses the same sort construction as the expression overload; BaseDAL also
                // receives an extra trailing null argument here.
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);
            }
            var result = dal.FindAsByWhere(query, limit, sortby, fields, null);
            return result;
        }



        /// <summary>
        /// 以分页方式查询数据集(查询出数据集后分页)
        /// </summary>
        /// <param name="queryExpression">条件linq表达式</param>
        /// <param name="recordCountcount">执行该方法得到的总记录数</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="page">当前页码 如果为0为全部返回</param>
        /// <param name="itemCount">每页显示条数 如果为0为全部返回</param>
        /// <returns>返回查询结果集</returns>
        public IList<TB_CultureInfo> FindAsPage(Expression<Func<TB_CultureInfo, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();
            // Caller keys replace the default _id descending sort.
            sortby.Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                // Dropping the default _id key first matters: otherwise it would lead the sort,
                // and since _id is unique it would decide every comparison and leave the caller's
                // keys with no effect.
                sortby.Remove("_id");
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }

            // recordCountcount is produced by BaseDAL and reaches the caller unchanged.
            var result = dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
            return result;
        }
        /// <summary>
        /// 以分页方式查询数据集(查询出数据集后分页)
        /// </summary>
        /// <param name="query">条件参数构造器</param>
        /// <param name="recordCountcount">执行该方法得到的总记录数</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="page">当前页码 如果为0为全部返回</param>
        /// <param name="itemCount">每页显示条数 如果为0为全部返回</param>
        /// <returns>返回查询结果集</returns>
        public IList<TB_CultureInfo> FindAsPage(MongoDB.Driver.IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();
            // As in the expression overload, caller keys replace the default _id descending sort.
            sortby.Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                sortby.Remove("_id");
                foreach (var item in orderby)
                {
                    sortby.Add(item.Key, item.Value);
                }
            }

            var result = dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
            return result;
        }

        /// <summary>
        /// 修改一个实体数据（无编号，支持批量）
        /// </summary>
        /// <param name="queryExpression">筛选条件linq表达式</param>
        /// <param name="vList">条件拼接值按照位置强制要求</param>
        /// <param name="updateExpression">原始列表条件值修改，固定格式的替换</param>
        /// <returns>响应行数</returns>
        public long Update(Expression<Func<TB_CultureInfo, bool>> queryExpression, List<object> vList, params Expression<Func<TB_CultureInfo, object>>[] updateExpression)
        {
            // vList and updateExpression are forwarded as given, and the count comes from BaseDAL.
            long result = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }

        /// <summary>
        /// 修改一个实体数据(编号强制为查询条件，支持批量)
        /// </summary>
        /// <param name="queryExpression">筛选条件，编号谓条件 例如：p => p.UID == model.UID</param>
        /// <param name="model">要修改的实体数据</param>
        /// <returns>响应行数</returns>
        public long UpdateDocs(Expression<Func<TB_CultureInfo, bool>> queryExpression, TB_CultureInfo model)
        {
            UpdateBuilder update = new UpdateBuilder();

            // ExRate is set without any check, so every model-based update overwrites the stored
            // rate, and the update is never empty. The cast makes the stored value a BSON double.
            update.Set("ExRate", (double)model.ExRate);
            if (model.LangCode != null)
                update.Set("LangCode", model.LangCode);
            // LangCode and Location are left untouched in the stored document when null on the
            // model. For example, a model carrying only ExRate changes just the rate.
            if (model.Location != null)
                update.Set("Location", model.Location);

            long result = dal.UpdateDocs(queryExpression, update);
            return result;
        }

        /// <summary>
        /// 修改一个实体数据(自动匹配编号，支持批量)
        /// </summary>    
        /// <param name="model">要修改的实体数据</param>
        /// <returns>响应行数</returns>
        public long UpdateDocs(TB_CultureInfo model)
        {
            // Matching on the model's Id limits the update to at most one document.
            var result = UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }

        /// <summary>
        /// 修改一个实体数据(MongoDB专用，必须推荐自定义UpdateBuilder更新器，支持批量)
        /// </summary>
        /// <param name="query">条件推荐query builder条件参数构造器，其中Builders.Query.EQ("_id", ObjectId.Parse(model._id.ToString()))</param>
        /// <param name="update">要修改的实体数据，更新器参数构造器</param>
        /// <returns>响应行数</returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // The query and update builders pass through unchanged, so the null checks of the
            // model-based UpdateDocs do not apply.
            long result = dal.UpdateDocs(query, update);
            return result;
        }

        /// <summary>
        /// 根据条件删除指定实体(支持批量)
        /// </summary>
        /// <param name="queryExpression">筛选条件linq表达式</param>
        /// <returns>响应行数</returns>
        public long RemoveDocs(Expression<Func<TB_CultureInfo, bool>> queryExpression)
        {
            // All documents the predicate matches are deleted; a predicate true for every document
            // clears the whole collection.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

    }
}
