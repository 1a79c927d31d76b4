/*
 * Data access for subsystem documents, following the same pattern of turning arguments into legacy
 * MongoDB queries, sorts or updates for one BaseDAL<TB_System_SubSys> instance. GetByID fetches
 * one document by parsed ObjectId and returns null when nothing matches. The finders build a
 * SortByDocument from an optional field-to-direction dictionary, and every finder except the
 * IMongoQuery page overload defaults to _id descending. Updates come from a prepared
 * UpdateBuilder, from MongoDBQuery/MongoDBUpdate lists combined into AND/OR filters, or from the
 * model's SystemName. FindAll asks getDistinct for SystemName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver.Builders;
using MongoDB.Driver;
using System.Linq.Expressions;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// 子系统ID及系统名称
    /// </summary>
    public class TB_System_SubSysDAL
    {
        /// <summary>
        /// Every method routes through this BaseDAL, which is created for each instance with the
        /// string "TB_System_SubSys".
        /// </summary>
        private BaseDAL<TB_System_SubSys> dal = new BaseDAL<TB_System_SubSys>("TB_System_SubSys");
        /// <summary>
        /// 新建TB_System_SubSys
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_System_SubSys Create(TB_System_SubSys model)
        {
            // The caller gets back the object that Insert returns.
            model = dal.Insert(model);
            return model;
        }
        /// <summary>
        /// 新建TB_System_SubSys列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public IList<TB_System_SubSys> Create(IList<TB_System_SubSys> list)
        {
            // The caller receives the list that Insert returns.
            list = dal.Insert(list);
            return list;
        }

        /// <summary>
        /// 查找TB_System_SubSys
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_System_SubSys GetByID(string Id)
        {
            var sort = new SortByDocument() { { "_id", -1 } };

            // Id must parse as a 24-hex-digit ObjectId or ObjectId.Parse throws. A valid Id with
            // no match gives a null or empty list, which becomes null.
            IList<TB_System_SubSys> result = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sort);
            if (result != null && result.Count > 0) return result[0];
            return null;
        }


        /// <summary>
        /// 查找匹配表达式的TB_System_SubSys
        /// </summary>
        /// <param name="queryExpression">表达式</param>
        /// <param name="limit">返回的数量</param>
        /// <returns></returns>
        public IList<TB_System_SubSys> FindAsByWhere(Expression<Func<TB_System_SubSys, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sort = new SortByDocument();
            // Each orderby pair becomes a sort key, in the order the dictionary enumerates them,
            // with the value as direction (1 ascending, -1 descending). An empty dictionary counts
            // as none and falls back to _id descending.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> kvp in orderby)
                {
                    sort.Add(kvp.Key, kvp.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }
            IList<TB_System_SubSys> result = dal.FindAsByWhere(queryExpression, limit, sort, fields);
            return result;
        }
        /// <summary>
        /// 查找匹配表达式的TB_System_SubSys
        /// </summary>
        /// <param name="query">表达式</param>
        /// <param name="limit">返回的数量</param>
        /// <returns></returns>
        public IList<TB_System_SubSys> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> kvp in orderby)
                {
                    sort.Add(kvp.Key, kvp.Value);
                }
            }
            else
            {
                sort.Add("_id", -1);
            }

            IList<TB_System_SubSys> result = dal.FindAsByWhere(query, limit, sort, fields, null);

            return result;
        }

        /// <summary>
        /// 分页查找匹配表达式的TB_System_SubSys
        /// </summary>
        /// <param name="queryExpression">表达式</param>
        /// <returns></returns>
        public IList<TB_System_SubSys> FindAsPage(Expression<Func<TB_System_SubSys, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Caller keys replace the default _id descending sort.
            SortByDocument sort = new SortByDocument() { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Removing _id before adding the caller's keys lets orderby contain _id itself
                // without a second _id name in the sort document.
                sort.Remove("_id");
                foreach (KeyValuePair<string, int> kvp in orderby)
                {
                    sort.Add(kvp.Key, kvp.Value);
                }
            }
            // BaseDAL.FindAsPage sets recordCountcount. page and itemCount go through unchanged
            // and are 0 by default.
            IList<TB_System_SubSys> result = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);
            return result;
        }

        /// <summary>
        /// 分页查找匹配表达式的TB_System_SubSys
        /// </summary>
        /// <param name="query">表达式</param>
        /// <returns></returns>
        public IList<TB_System_SubSys> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Unlike the expression overload, this sort starts empty and gets no _id default. With
            // a null or empty orderby, BaseDAL receives an empty SortByDocument.
            SortByDocument sort = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> kvp in orderby)
                {
                    sort.Add(kvp.Key, kvp.Value);
                }
            }
            IList<TB_System_SubSys> result = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);
            return result;
        }

        /// <summary>
        /// 更新TB_System_SubSys
        /// </summary>
        /// <param name="query"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // Returns the count that BaseDAL.UpdateDocs reports.
            long result = dal.UpdateDocs(query, update);
            return result;
        }

        /// <summary>
        /// 更新TB_System_SubSys
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_System_SubSys, bool>> queryExpression, UpdateBuilder update)
        {
            long result = dal.UpdateDocs(queryExpression, update);
            return result;
        }
        /// <summary>
        /// 更新TB_System_SubSys
        /// </summary>
        /// <param name="queryExpression">where条件</param>
        /// <param name="vList">更新后的值</param>
        /// <param name="updateExpression">更新的字段</param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_System_SubSys, bool>> queryExpression, List<object> vList, params Expression<Func<TB_System_SubSys, object>>[] updateExpression)
        {
            // vList and updateExpression are handed to BaseDAL unchanged; how values pair with
            // fields is decided there.
            long result = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }
        /// <summary>
        /// 更新TB_System_SubSys
        /// </summary>
        /// <param name="queryStr">where条件</param>
        /// <param name="data">更新字段及内容</param>
        /// <returns></returns>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            // Remains Query.Null when queryStr is empty, and is passed to UpdateDocs in that
            // state.
            IMongoQuery result = Query.Null;
            var whereAndquery = new List<IMongoQuery>();
            var whereOrquery = new List<IMongoQuery>();
            foreach (MongoDBQuery item in queryStr)
            {
                // Matches "and" without regard to case. Any other Requirement, not just "or",
                // lands in the OR list, and a null Requirement throws on ToLower.
                if (item.Requirement.ToLower() == "and")
                    whereAndquery.Add(MongoDBQuery.MongoDBQueryData(item));
                else
                    whereOrquery.Add(MongoDBQuery.MongoDBQueryData(item));
            }
            // With both kinds present, x(and), y(or), z(or) give x AND (y OR z). With only one
            // kind, that list alone is combined with And or Or.
            if (whereAndquery.Count > 0 && whereOrquery.Count > 0)
            {
                result = Query.And(Query.And(whereAndquery), Query.Or(whereOrquery));
            }
            else if (whereAndquery.Count > 0 && whereOrquery.Count <= 0)
            {
                result = Query.And(whereAndquery);
            }
            else if (whereAndquery.Count <= 0 && whereOrquery.Count > 0)
            {
                result = Query.Or(whereOrquery);
            }
            // Each MongoDBUpdate adds a set of Fields to Value on one UpdateBuilder, which is sent
            // with the combined filter.
            var update = new UpdateBuilder();
            foreach (var item in data)
                update.Set(item.Fields, item.Value);
            long resultcount = dal.UpdateDocs(result, update);
            return resultcount;
        }
        /// <summary>
        /// 更新TB_System_SubSys
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_System_SubSys, bool>> queryExpression, TB_System_SubSys model)
        {
            UpdateBuilder update = new UpdateBuilder();
            // SystemName is the only field ever written. It is skipped when null, but an empty
            // string is still set, unlike the IsNullOrEmpty checks in the department DAL. When
            // SystemName is null, an empty UpdateBuilder is passed on.
            if (model.SystemName != null)
                update.Set("SystemName", model.SystemName);
            long result = dal.UpdateDocs(queryExpression, update);
            return result;
        }
        /// <summary>
        /// 更新TB_System_SubSys
        /// </summary>
        /// <returns></returns>
        public long UpdateDocs(TB_System_SubSys model)
        {
            // Filters on model.Id, so the model must hold the Id of the stored document to update.
            long result = UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }
        /// <summary>
        /// 移除匹配表达式的TB_System_SubSys
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_System_SubSys, bool>> queryExpression)
        {
            // Returns the count that BaseDAL reports for the removal.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

        /// <summary>
        /// 移除匹配表达式的TB_System_SubSys
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public long RemoveDocs(IMongoQuery query)
        {
            long result = dal.RemoveDocs(query);
            return result;
        }
        /// <summary>
        /// 查找系统名称
        /// </summary>
        /// <returns>返回系统名称</returns>
        public List<string> FindAll()
        {
            IMongoQuery query = Query.Null;
            // No filter is built here. getDistinct is called for SystemName with Query.Null, and
            // its list is returned as is.
            return dal.getDistinct("SystemName",query);
        }
    }
}
