using System;
#region namespaces
using System.Collections.Generic;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
#endregion

namespace CYVATEC.SesameSpell.DAL
{
    public class TB_SesameLogDAL
    {
        /// <summary>
        /// 基础数据类.
        /// </summary>
        private BaseDAL<TB_SesameLog> dal = new BaseDAL<TB_SesameLog>("TB_SesameLog");

        /// <summary>
        /// 添加.
        /// </summary>
        /// <param name="model">对象.</param>
        /// <returns>返回TB_SesameLog对象.</returns>
        public TB_SesameLog Create(TB_SesameLog model)
        {
            // The returned instance is whatever Insert hands back and replaces the caller's
            // reference, so callers should use the return value rather than the object they passed
            // in.
            model = this.dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 通过Id 来获取数据
        /// </summary>
        /// <param name="Id"></param>
        ///<returns>返回TB_SesameLog对象</returns>
        public TB_SesameLog GetByID(string Id)
        {
            // An id matches at most one document, so the descending _id sort and the limit of 1
            // only fix which element ends up at index 0.
            SortByDocument sortby = new SortByDocument();
            sortby.Add("_id", -1);
            // ObjectId.Parse throws on a null or malformed string, so a bad Id surfaces as an
            // exception rather than a null result.
            var result = this.dal.FindAsByWhere(p =>
                    p.Id == MongoDB.Bson.ObjectId.Parse(Id)
                , 1, sortby);
            // A null list and an empty list both mean no match, and both return null.
            if (result != null && result.Count > 0)
                return result[0];

            return null;
        }


        /// <summary>
        /// 按照指定单列查询,并排序(默认ID,降序)
        /// </summary>
        /// <param name="queryExpression">lamda 表达式</param>
        /// <param name="limit">获取条数</param>
        /// <param name="orderby">排序字典 key 需要排序的字段，value:1 升序 -1 降序</param> 
        /// <param name="fields">只返回字段（可选）</param>
        /// <returns>返回 IList<T>集合</returns>
        public IList<TB_SesameLog> FindAsByWhere(Expression<Func<TB_SesameLog, bool>> queryExpression, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // The caller's order replaces the default completely; _id descending is used only when
            // orderby is null or empty.
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                // Sort keys follow the dictionary's enumeration order, and the first key added
                // takes precedence in the sort.
                foreach (KeyValuePair<string, int> kv in orderby)
                {
                    sortby.Add(kv.Key, kv.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);
            }

            var result = this.dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return result;
        }

        /// <summary>
        /// 按照指定单列查询,并排序(默认ID,降序)
        /// </summary>
        /// <param name="query">IMongoQuery</param>
        /// <param name="limit">获取条数</param>
        /// <param name="orderby">排序字典 key 需要排序的字段，value:1 升序 -1 降序</param> 
        /// <param name="fields">只返回字段（可选）</param>
        /// <returns>返回 IList<T>集合</returns>
        public IList<TB_SesameLog> FindAsByWhere(IMongoQuery query, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same sort rule as the expression overload: the caller's keys, or _id descending when
            // none are given.
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> kv in orderby)
                {
                    sortby.Add(kv.Key, kv.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);
            }

            var result = this.dal.FindAsByWhere(query, limit, sortby, fields);
            return result;
        }


        /// <summary>
        /// 按照条件查询，返回分页结果（推荐）
        /// </summary>
        /// <param name="queryExpression">Lambda 表达式</param>
        /// <param name="recordCountcount">总记录数量</param>
        /// <param name="orderby">排序字典 key 需要排序的字段，value:1 升序 -1 降序</param>
        /// <param name="page">页的索引(默认为0)</param>
        /// <param name="itemCount">每页数量(默认0)</param>
        /// <param name="fields">要包含的列名字段数组</param>s
        /// <returns>返回 IList<T>集合</returns>
        public IList<TB_SesameLog> FindAsPage(Expression<Func<TB_SesameLog, bool>> queryExpression,
            out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0,
            string[] fields = null)
        {
            // Caller keys replace the default _id descending sort.
            SortByDocument sortby = new SortByDocument();
            sortby.Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                sortby.Remove("_id");
                foreach (KeyValuePair<string, int> kv in orderby)
                {
                    sortby.Add(kv.Key, kv.Value);
                }
            }
            // The total match count is returned through recordCountcount, separately from the
            // single page of rows.
            var result = this.dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
            return result;
        }

        /// <summary>
        /// 按照条件查询，返回分页结果（推荐）
        /// </summary>
        /// <param name="query">IMongoQuery对象</param>
        /// <param name="recordCountcount">总记录数量</param>
        /// <param name="orderby">排序字典 key 需要排序的字段，value:1 升序 -1 降序</param>
        /// <param name="page">页的索引(默认为0)</param>
        /// <param name="itemCount">每页数量(默认0)</param>
        /// <param name="fields">要包含的列名字段数组</param>
        /// <returns>返回 IList<T>集合</returns>
        public IList<TB_SesameLog> FindAsPage(IMongoQuery query,
            out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0,
            string[] fields = null)
        {
            // As in the expression overload, orderby entries replace the default _id descending sort.
            SortByDocument sortby = new SortByDocument();
            sortby.Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                sortby.Remove("_id");
                foreach (KeyValuePair<string, int> kv in orderby)
                {
                    sortby.Add(kv.Key, kv.Value);
                }
            }
            var result = this.dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
            return result;
        }

        /// <summary>
        /// 根据筛选条件更新字段
        /// 
        /// 1: 全部修改vList：null或者 长度=0；updateExpression：
        /// /// 2: 指定字段修改vList 和 updateExpression不能为空vList.Count== updateExpression.Length；
        ///
        /// 1: 全部修改：
        /// vList= null;
        /// updateExpression 格式：p => new TB_SesameLog {id=model.Id}
        /// 2: 部分更新-传入修改字段及对应的修改值，避免实体的其它赋值不统一的字段值被修改
        /// vlist=new List<object>() {2,"我草"}  value 值和updateExpression对应
        /// updateExpression格式：p => new TB_SesameLog {Age=3,Name=model.Name}
        /// </summary>
        /// <param name="queryExpression">Lambda 表达式</param>
        /// <param name="vList">修改更新的值列表，List<Object>={int 变量值，string变量值}},和updateExpression一致不能为空</param>
        /// /// /// <param name="updateExpression">params Expression<Func<T=TB_SesameLog, object>>[] 要修改字段名集</param>
        /// <returns>返回符合筛选的修改记录数</returns>
        public long Update(Expression<Func<TB_SesameLog, bool>> queryExpression, List<object> vList, params Expression<Func<TB_SesameLog, object>>[] updateExpression)
        {
            // vList and updateExpression are passed through unchanged, so the pairing between
            // values and fields is left to BaseDAL.
            var result = this.dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }

        /// <summary>
        /// 更新
        /// <remarks>修改model和queryExpression条件匹配数据的相关值，且只修改model有值的部分</remarks>
        /// </summary>
        /// <param name="queryExpression">修改的条件</param>
        /// <param name="model">要修改的实体</param>
        /// <returns>返回符合筛选的修改记录数</returns>
        public long UpdateDocs(Expression<Func<TB_SesameLog, bool>> queryExpression, TB_SesameLog model)
        {
            UpdateBuilder update = new UpdateBuilder();
            // Reference-typed fields are written only when non-null, so a null on the model leaves
            // the stored value as it was.
            if (model.AccountId != null) update.Set("AccountId", model.AccountId);
            // BalanceSesame and Sesame are always written, with no null check, and are stored as
            // doubles. A model built with only AccountId set would still overwrite both, for
            // example with 0.
            update.Set("BalanceSesame", model.BalanceSesame);
            if (model.OrderNo != null) update.Set("OrderNo", model.OrderNo);
            update.Set("Sesame", model.Sesame);

            // Every document that matches queryExpression receives the same $set, not just the
            // first one.
            var result = this.dal.UpdateDocs(queryExpression, update);
            return result;
        }



        /// <summary>
        /// 更新
        /// <remarks>根据Id修改model和的相关值，且只修改model有值的部分</remarks>
        /// </summary>
        /// <param name="model">要修改的实体</param>
        /// <returns>返回符合筛选的修改记录数</returns>
        public long UpdateDocs(TB_SesameLog model)
        {
            // The filter takes its Id from the model itself, so a model whose Id is unset matches
            // only documents with that same default Id.
            var result = this.UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }


        /// <summary>
        /// 根据筛选更新字段（批量轻量级修改字段值，不包括model中不包含的字段值）
        /// </summary>
        /// <param name="query">IMongoQuery，筛选条件</param>
        /// <param name="update">UpdateBuilder，用来修改一个(条)文档的具体值的对象</param>
        /// <returns>返回符合筛选的修改记录数</returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // The caller's UpdateBuilder is applied as given; none of the null-skipping rules of
            // UpdateDocs apply here.
            var result = this.dal.UpdateDocs(query, update);
            return result;
        }


        /// <summary>
        /// 根据筛选条件批量删除数据集合中的文档
        /// </summary>
        /// <param name="queryExpression">Lambda 表达式</param>
        /// <remarks>多文档删除</remarks>
        /// <returns>返回删除的数量</returns>
        public long RemoveDocs(Expression<Func<TB_SesameLog, bool>> queryExpression)
        {
            // Every matching document is removed, so a predicate that is always true empties the
            // collection.
            var result = this.dal.RemoveDocs(queryExpression);
            return result;
        }

        /// <summary>
        /// 根据筛选条件批量删除数据集合中的文档
        /// </summary>
        /// <param name="query">IMongoQuery 查询条件</param>
        /// <remarks>多文档删除</remarks>
        /// <returns>返回删除的数量</returns>
        public long RemoveDocs(IMongoQuery query)
        {
            // The query is passed through as given, so an empty query matches every document.
            var result = this.dal.RemoveDocs(query);
            return result;
        }
    }

}
