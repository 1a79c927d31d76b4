/*
 * Data access for department documents. Each public method turns its arguments into a legacy
 * MongoDB driver query, sort or update, then hands it to one BaseDAL<TB_System_Department>
 * instance. The lookups by id or code ask for a single document sorted by _id descending and
 * return null when nothing comes back. The list and page finders build a SortByDocument from an
 * optional field-to-direction dictionary and fall back to _id descending. Updates either pass a
 * prepared UpdateBuilder through, assemble one from MongoDBQuery/MongoDBUpdate lists, or copy
 * selected non-empty fields from a model.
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
    /// 科室
    /// </summary>
    public class TB_System_DepartmentDAL
    {
        /// <summary>
        /// Every method below goes through this single BaseDAL. It is created for each
        /// TB_System_DepartmentDAL instance with the string "TB_System_Department", so all reads
        /// and writes here target that one name.
        /// </summary>
        private BaseDAL<TB_System_Department> dal = new BaseDAL<TB_System_Department>("TB_System_Department");
        /// <summary>
        /// 新建TB_System_Department
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_System_Department Create(TB_System_Department model)
        {
            // The model reference is replaced by whatever Insert returns, and the caller gets that
            // object back.
            model = dal.Insert(model);
            return model;
        }
        /// <summary>
        /// 新建TB_System_Department列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public IList<TB_System_Department> Create(IList<TB_System_Department> list)
        {
            // The caller receives the list that Insert returns.
            list = dal.Insert(list);
            return list;
        }

        /// <summary>
        /// 查找TB_System_Department
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_System_Department GetByID(string Id)
        {
            // With a limit of 1 and _id descending, the highest _id would win if several documents
            // matched. For an id lookup at most one can match.
            var sort = new SortByDocument() { { "_id", -1 } };

            // Id must be a valid 24-hex-digit ObjectId string; otherwise ObjectId.Parse throws
            // instead of the method returning null.
            IList<TB_System_Department> result = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sort);
            // A null or empty result list becomes null for the caller, so a missing department
            // never raises an exception here.
            if (result != null && result.Count > 0) return result[0];
            return null;
        }

        /// <summary>
        /// 查找TB_System_Department
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        public TB_System_Department GetByCode(string Code)
        {
            var sort = new SortByDocument() { { "_id", -1 } };
            // DepCode is not forced unique here. If two departments share a code, the
            // _id-descending sort with limit 1 returns the one with the larger _id.
            IList<TB_System_Department> result = dal.FindAsByWhere(p => p.DepCode == Code, 1, sort);
            if (result != null && result.Count > 0) return result[0];
            return null;
        }
        /// <summary>
        /// 查找匹配表达式的TB_System_Department
        /// </summary>
        /// <param name="queryExpression">表达式</param>
        /// <param name="limit">返回的数量</param>
        /// <returns></returns>
        public IList<TB_System_Department> FindAsByWhere(Expression<Func<TB_System_Department, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sort = new SortByDocument();
            // Each orderby entry becomes a sort key whose value is its direction (1 ascending, -1
            // descending). For example, {"DepName":1} sorts by name only, with no _id tiebreak
            // added, and an empty dictionary counts as no orderby.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> kvp in orderby)
                {
                    sort.Add(kvp.Key, kvp.Value);
                }
            }
            else
            {
                // Without orderby, results come back in _id descending order.
                sort.Add("_id", -1);
            }
            IList<TB_System_Department> result = dal.FindAsByWhere(queryExpression, limit, sort, fields);
            return result;
        }
        /// <summary>
        /// 查找匹配表达式的TB_System_Department
        /// </summary>
        /// <param name="query">表达式</param>
        /// <param name="limit">返回的数量</param>
        /// <returns></returns>
        public IList<TB_System_Department> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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

            IList<TB_System_Department> result = dal.FindAsByWhere(query, limit, sort, fields, null);

            return result;
        }

        /// <summary>
        /// 分页查找匹配表达式的TB_System_Department
        /// </summary>
        /// <param name="queryExpression">表达式</param>
        /// <returns></returns>
        public IList<TB_System_Department> FindAsPage(Expression<Func<TB_System_Department, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // As in FindAsByWhere, caller keys replace the default _id descending sort.
            SortByDocument sort = new SortByDocument() { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // Removing _id before adding the caller's keys lets orderby itself contain _id
                // without a second _id name in the sort document.
                sort.Remove("_id");
                foreach (KeyValuePair<string, int> kvp in orderby)
                {
                    sort.Add(kvp.Key, kvp.Value);
                }
            }
            // BaseDAL.FindAsPage fills recordCountcount. page and itemCount default to 0 and are
            // passed on as given.
            IList<TB_System_Department> result = dal.FindAsPage(queryExpression, out recordCountcount, sort, page, itemCount, fields);
            return result;
        }

        /// <summary>
        /// 分页查找匹配表达式的TB_System_Department
        /// </summary>
        /// <param name="query">表达式</param>
        /// <returns></returns>
        public IList<TB_System_Department> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Same as the expression overload.
            SortByDocument sort = new SortByDocument() { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                sort.Remove("_id");
                foreach (KeyValuePair<string, int> kvp in orderby)
                {
                    sort.Add(kvp.Key, kvp.Value);
                }
            }
            IList<TB_System_Department> result = dal.FindAsPage(query, out recordCountcount, sort, page, itemCount, fields);
            return result;
        }

        /// <summary>
        /// 更新TB_System_Department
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
        /// 更新TB_System_Department
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="update"></param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_System_Department, bool>> queryExpression, UpdateBuilder update)
        {
            long result = dal.UpdateDocs(queryExpression, update);
            return result;
        }
        /// <summary>
        /// 更新TB_System_Department
        /// </summary>
        /// <param name="queryExpression">where条件</param>
        /// <param name="vList">更新后的值</param>
        /// <param name="updateExpression">更新的字段</param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_System_Department, bool>> queryExpression, List<object> vList, params Expression<Func<TB_System_Department, object>>[] updateExpression)
        {
            // vList and updateExpression are handed to BaseDAL unchanged; how values pair with
            // fields is decided there.
            long result = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }
        /// <summary>
        /// 更新TB_System_Department
        /// </summary>
        /// <param name="queryStr">where条件</param>
        /// <param name="data">更新字段及内容</param>
        /// <returns></returns>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            // Starts as Query.Null; if queryStr is empty, this value reaches UpdateDocs unchanged.
            IMongoQuery result = Query.Null;
            var whereAndquery = new List<IMongoQuery>();
            var whereOrquery = new List<IMongoQuery>();
            foreach (MongoDBQuery item in queryStr)
            {
                // Only a Requirement equal to "and", in any letter case, joins the AND list. Every
                // other value, including typos, goes to the OR list, and a null Requirement throws
                // on ToLower.
                if (item.Requirement.ToLower() == "and")
                    whereAndquery.Add(MongoDBQuery.MongoDBQueryData(item));
                else
                    whereOrquery.Add(MongoDBQuery.MongoDBQueryData(item));
            }
            // With both kinds present, all AND items are combined and then ANDed with one OR
            // group. For example, a(and), b(and), c(or), d(or) give a AND b AND (c OR d).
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
            // together with the combined filter.
            var update = new UpdateBuilder();
            foreach (var item in data)
                update.Set(item.Fields, item.Value);
            long resultcount = dal.UpdateDocs(result, update);
            return resultcount;
        }
        /// <summary>
        /// 更新TB_System_Department
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_System_Department, bool>> queryExpression, TB_System_Department model)
        {
            UpdateBuilder update = new UpdateBuilder();
            // Only fields the model carries are written. A null or empty DepName or DepCode is
            // skipped, so this method cannot blank those fields, and other stored fields are left
            // as they are.
            if (!string.IsNullOrEmpty(model.DepName))
                update.Set("DepName", model.DepName);
            if (!string.IsNullOrEmpty(model.DepCode))
                update.Set("DepCode", model.DepCode);
            // Sub replaces the stored array with the model's list.
            if (model.Sub != null)
                update.SetWrapped<List<Sub_sector>>("Sub", model.Sub);
            // If no field qualifies, an empty UpdateBuilder is still passed on.
            long result = dal.UpdateDocs(queryExpression, update);
            return result;
        }
        /// <summary>
        /// 更新TB_System_Department
        /// </summary>
        /// <returns></returns>
        public long UpdateDocs(TB_System_Department model)
        {
            // Matches on model.Id, so the model must hold the Id of the stored document it
            // updates.
            long result = UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }
        /// <summary>
        /// 移除匹配表达式的TB_System_Department
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_System_Department, bool>> queryExpression)
        {
            // Returns the count that BaseDAL reports for the removal.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

        /// <summary>
        /// 移除匹配表达式的TB_System_Department
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public long RemoveDocs(IMongoQuery query)
        {
            long result = dal.RemoveDocs(query);
            return result;
        }
        /// <summary>
        /// 查找科室名称
        /// </summary>
        /// <returns>返回科室名称</returns>
        public List<string> FindAll()
        {
            // No condition is built here. getDistinct is asked for DepName with Query.Null, and
            // its list is returned as is.
            IMongoQuery query = Query.Null;
            return dal.getDistinct("DepName",query);
        }
    }
}
