/*
 * Reads and writes function records through a single BaseDAL<TB_Function> bound to the collection
 * name "TB_Function"; each method forwards to it, adding a sort order, a lookup condition or an
 * update. Lookups by Id, Code, or Regional-or-Code return the first document under newest-first
 * _id order, or null when none is found. Query methods turn an optional field-to-direction
 * dictionary into a SortByDocument, with _id descending as the fallback. Updates write only the
 * model's non-null Name and Code, and the Id-based overload calls the condition-based one, so both
 * keep the same rule.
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
    /// 功能表-数据访问层
    /// </summary>
    public class TB_FunctionDAL
    {
        /// <summary>
        /// Created once per TB_FunctionDAL instance; every method below uses this object and its
        /// collection name.
        /// </summary>
        private BaseDAL<TB_Function> dal = new BaseDAL<TB_Function>("TB_Function");
        public TB_Function Create(TB_Function model)
        {
            model = this.dal.Insert(model);
            return model;
        }
        /// <summary>
        /// 批量插入
        /// </summary>
        /// <param name="list">批量实体</param>
        /// <returns>插入后的实体列表</returns>
        public IList<TB_Function> Create(IList<TB_Function> list)
        {
            // The list Insert returns replaces the argument reference, so callers should use the
            // returned list.
            list = this.dal.Insert(list);
            return list;
        }
        /// <summary>
        /// 根据Id获取
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns></returns>
        public TB_Function GetByID(string Id)
        {
            // The limit of 1 with _id descending picks the newest match; ObjectId.Parse needs Id
            // to be valid ObjectId text.
            SortByDocument sortby = new SortByDocument().Add("_id", -1);
            var model = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sortby).FirstOrDefault();
            return model;
        }
        /// <summary>
        /// 根据Code获取
        /// </summary>
        /// <param name="Code">语种</param>
        /// <returns>对象Model</returns>
        public TB_Function GetByCode(string Code)
        {
            SortByDocument sortby = new SortByDocument().Add("_id", -1);
            // Code is compared exactly, with no lower-casing, unlike GetByRegional; when codes
            // repeat, the newest document is returned.
            var model = dal.FindAsByWhere(p => p.Code == Code, 1, sortby).FirstOrDefault();
            return model;
        }
        /// <summary>
        /// 根据Regional获取
        /// </summary>
        /// <param name="Code">语种</param>
        /// <returns>对象Model</returns>
        public TB_Function GetByRegional(string Language)
        {
            SortByDocument sortby = new SortByDocument().Add("_id", -1);
            // The input is lower-cased and then compared exactly against both Regional and Code,
            // so a match on either field returns the document; for example "ZH" becomes "zh" and
            // matches Regional "zh" or Code "zh", but not a stored "ZH". A null Language throws at
            // ToLower.
            var query = Query.Or(Query.EQ("Regional", Language.ToLower()), Query.EQ("Code", Language.ToLower()));
            var list = dal.FindAsByWhere(query, 1, sortby);
            // The list is checked for null and for emptiness before indexing, which gives the same
            // null result as FirstOrDefault elsewhere.
            if (list != null && list.Count > 0)
                return list[0];
            else return null;
        }
        /// <summary>
        /// 查询（可根据条件查询）
        /// </summary>
        /// <param name="queryExpression">表达式树</param>
        /// <param name="orderby">排序字段和方向[可空] 1 or -1 </param>
        /// <returns>查询结果</returns>
        public IList<TB_Function> FindAsByWhere(Expression<Func<TB_Function, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Caller keys are added in the order the dictionary enumerates them, and that order
            // sets sort priority; with none given, sorting is newest first by _id.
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
            IList<TB_Function> ls = this.dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return ls;
        }

        /// <summary>
        /// 根据IMongoQuery条件查询（可根据条件查询）
        /// </summary>
        /// <param name="queryExpression">表达式树</param>
        /// <param name="orderby">排序字段和方向[可空] 1 or -1 </param>
        /// <returns>查询结果</returns>
        public IList<TB_Function> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same sort rule as the expression overload, for conditions built with the Query
            // builder.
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
            IList<TB_Function> ls = this.dal.FindAsByWhere(query, limit, sortby, fields);
            return ls;
        }

        /// <summary>
        /// The total match count comes back through recordCountcount; page, itemCount and fields go
        /// unchanged to BaseDAL.FindAsPage, which decides what the 0 defaults mean.
        /// </summary>
        public IList<TB_Function> FindAsPage(Expression<Func<TB_Function, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Caller keys replace the default _id descending sort.
            SortByDocument sortby = new SortByDocument().Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                // Without this removal the default _id key would sort ahead of every caller key;
                // an _id the caller supplies is added back in its own position.
                sortby.Remove("_id");
                foreach (var ort in orderby)
                {
                    sortby.Add(ort.Key, ort.Value);

                }
            }
            IList<TB_Function> ls = this.dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
            return ls;
        }
        public IList<TB_Function> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
            IList<TB_Function> ls = this.dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
            return ls;
        }


        /// <summary>
        /// 根据条件修改，更改指定字段，如果不存在 不添加
        /// </summary>
        /// <param name="queryExpression">修改条</param>
        /// <param name="list">指定更改的字段</param>
        /// <param name="model">修改后新Model</param>
        /// <returns>受影响条数</returns>
        public long Update(Expression<Func<TB_Function, bool>> queryExpression, List<object> vList, params Expression<Func<TB_Function, object>>[] updateExpression)
        {
            // Both vList and updateExpression pass through unchanged, and BaseDAL.UpdateDocs
            // decides how values pair with field selectors.
            long isAdded = this.dal.UpdateDocs(queryExpression, vList, updateExpression);
            return isAdded;
        }

        /// <summary>
        /// 根据条件修改，不更改为null的字段
        /// </summary>
        /// <param name="queryExpression">Where条件</param>
        /// <param name="User">需更新的数据实体</param>
        /// <returns>受影响的行数</returns>
        public long UpdateDocs(Expression<Func<TB_Function, bool>> queryExpression, TB_Function model)
        {
            // Null fields are skipped so they keep their stored values; a model with only Name set
            // renames without touching Code.
            var update = new UpdateBuilder();
            if (model.Name != null)
            {
                update.Set("Name", model.Name);
            }
            // Changing Code alters which document GetByCode and GetByRegional return for that
            // value.
            if (model.Code != null)
            {
                update.Set("Code", model.Code);
            }
            long isAdded = this.dal.UpdateDocs(queryExpression, update);
            return isAdded;
        }

        /// <summary>
        /// 根据Id修改
        /// </summary>
        /// <param name="queryExpression">Where条件</param>
        /// <param name="User">需更新的数据实体</param>
        /// <returns>受影响的行数</returns>
        public long UpdateDocs(TB_Function model)
        {
            // Matching on model.Id limits the update to that document, and Id is never written.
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
            // The update is applied exactly as the caller built it, with no null filtering.
            long isAdded = this.dal.UpdateDocs(query, update);
            return isAdded;
        }

        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <param name="queryExpression">Where条件</param>
        /// <returns>受影响的行数</returns>
        public long RemoveDocs(Expression<Func<TB_Function, bool>> queryExpression)
        {
            // Deletes every document the expression matches, and the count comes from
            // BaseDAL.RemoveDocs.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <param name="queryExpression">Where条件</param>
        /// <returns>受影响的行数</returns>
        public long RemoveDocs(IMongoQuery query)
        {
            // Same as the expression overload, for conditions built with the Query builder.
            long result = dal.RemoveDocs(query);
            return result;
        }
    }
}
