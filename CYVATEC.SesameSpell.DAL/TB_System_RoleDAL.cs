/*
 * Provides data access for role documents by passing each create, find, page, update, delete and
 * distinct-name call to one shared BaseDAL instance. The class's own work is mostly building
 * arguments before it hands them on. Sort dictionaries become SortByDocument objects, defaulting
 * to _id descending when the caller gives none. Lists of and/or conditions are folded into one
 * IMongoQuery. An entity's role name is mapped onto the stored "Name" field, which FindAll also
 * reads.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.Entity;

namespace CYVATEC.SesameSpell.DAL
{
    /// <summary>
    /// Holds no state of its own beyond the dal field, so each instance works against its own
    /// BaseDAL created when the instance is built.
    /// </summary>
    public class TB_System_RoleDAL
    {
        /// <summary>
        /// 创建新文档.
        /// </summary>
        /// <param name="model">文档.</param>
        /// <returns>如果插入成功则返回文档，否则返回null.</returns>
        public TB_System_Role Create(TB_System_Role model)
        {
            // The returned model is whatever dal.Insert gives back, not necessarily the same
            // reference that was passed in.
            model = dal.Insert(model);
            return model;
        }

        /// <summary>
        /// 创建新文档.
        /// </summary>
        /// <param name="list">文档集合.</param>
        /// <returns>如果插入成功则返回文档，否则返回null.</returns>
        public IList<TB_System_Role> Create(IList<TB_System_Role> list)
        {
            list = dal.Insert(list);
            return list;
        }

        /// <summary>
        /// 根据Id返回文档.
        /// </summary>
        /// <param name="Id">文档Id</param>
        /// <returns>返回与指定Id相等的文档</returns>
        public TB_System_Role GetByID(string Id)
        {
            var orderby = new SortByDocument();
            orderby.Add("_id", -1);
            // Id must be a valid ObjectId string for ObjectId.Parse; the limit of 1 with _id
            // descending means the first match in that order is returned.
            var list = dal.FindAsByWhere((p) => p.Id == ObjectId.Parse(Id), 1, orderby);
            if (list != null && list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 根据姓名返回文档.
        /// </summary>
        /// <param name="Name">文档姓名</param>
        /// <returns>返回与指定姓名相等的文档</returns>
        public TB_System_Role GetByRName(string Name)
        {
            var orderby = new SortByDocument();
            orderby.Add("_id", -1);
            // Several roles may share a name; with _id descending and a limit of 1, the match with
            // the highest _id wins.
            var list = dal.FindAsByWhere((p) => p.RName == Name, 1, orderby);
            if (list != null && list.Count > 0)
                return list[0];
            else
                return null;
        }

        /// <summary>
        /// 依据Lambda表达式返回文档,并指定返回字段和起始索引.
        /// <param name="limit">最大返回记录</param>
        /// </summary>          
        public IList<TB_System_Role> FindAsByWhere(Expression<Func<TB_System_Role, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Each dictionary value is used as the sort direction, so {"Name": 1} sorts by Name
            // ascending only, without the _id fallback. Entries are added in the dictionary's
            // enumeration order, which sets the sort priority.
            var sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var temp in orderby)
                {
                    sortby.Add(temp.Key, temp.Value);
                }
            }
            else
                sortby.Add("_id", -1);
            // When orderby is null or empty, the sort falls back to _id descending.
            var list = dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return list;
        }

        /// <summary>
        /// 依据MongoDB.Driver.IMongoQuery对象返回文档,并指定返回字段和起始索引.
        /// <param name="query">查询条件</param>
        /// <param name="limit">最大返回记录</param>
        /// </summary>          
        public IList<TB_System_Role> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same sort building as the lambda overload; only the filter type differs.
            var sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (var temp in orderby)
                {
                    sortby.Add(temp.Key, temp.Value);
                }
            }
            else
                sortby.Add("_id", -1);
            var list = dal.FindAsByWhere(query, limit, sortby, fields);
            return list;
        }
        /// <summary>
        /// 依据Lambda表达式返回分页文档.
        /// </summary>
        /// <param name="queryExpression">Lambda表达式.</param>
        /// <param name="recordCountcount">返回查询记录数</param>
        /// <param name="page">开始页.</param>
        /// <param name="itemCount">每页记录数.</param>
        /// <param name="orderby">排序</param>
        /// <param name="fields">指定返回的字段</param>
        /// <returns>IList<TB_System_Role>.</returns> 
        public IList<TB_System_Role> FindAsPage(Expression<Func<TB_System_Role, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var sortby = new SortByDocument();
            // Caller keys replace the default _id descending sort. The non-paged FindAsByWhere
            // overloads do the same.
            sortby.Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                // The default _id key is dropped, so an "_id" entry in orderby is re-added with
                // the caller's own direction and position rather than kept first and descending.
                sortby.Remove("_id");
                foreach (var temp in orderby)
                {
                    sortby.Add(temp.Key, temp.Value);
                }
            }
            // recordCountcount is assigned by dal.FindAsPage; page and itemCount pass through
            // unchanged, including their default of 0.
            var list = dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 依据MongoDB.Driver.IMongoQuery对象返回分页文档.
        /// </summary>
        /// <param name="query">查询条件.</param>
        /// <param name="recordCountcount">返回查询记录数</param>
        /// <param name="page">开始页.</param>
        /// <param name="itemCount">每页记录数.</param>
        /// <param name="orderby">排序</param>
        /// <param name="fields">指定返回的字段</param>
        /// <returns>IList<TB_System_Role>.</returns> 
        public IList<TB_System_Role> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            var sortby = new SortByDocument();
            // Caller keys replace the default _id descending sort.
            sortby.Add("_id", -1);
            if (orderby != null && orderby.Count > 0)
            {
                // As in the lambda overload, removing _id lets the caller's keys, including any
                // "_id", fully decide the order.
                sortby.Remove("_id");
                foreach (var temp in orderby)
                {
                    sortby.Add(temp.Key, temp.Value);
                }
            }
            var list = dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 依据MongoDB.Driver.IMongoQuery对象更新文档
        /// </summary>
        /// <param name="query">查询条件.</param>    
        /// <param name="update">更新内容.</param>  
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            // Returns the count reported by dal.UpdateDocs.
            long n = dal.UpdateDocs(query, update);
            return n;
        }

        /// <summary>
        /// 依据Lambda表达式更新文档
        /// </summary>
        /// <param name="queryExpression">Lambda表达式.</param>    
        /// <param name="update">更新内容.</param>  
        public long Update(Expression<Func<TB_System_Role, bool>> queryExpression, UpdateBuilder update)
        {
            long n = dal.UpdateDocs(queryExpression, update);
            return n;
        }

        /// <summary>
        /// 依据Lambda表达式更新文档
        /// </summary>
        /// <param name="queryExpression">Lambda表达式.</param>    
        /// <param name="vList">要更新的字段值集合.</param>  
        /// <param name="updateExpression">要更新字段集合.</param>  
        public long Update(Expression<Func<TB_System_Role, bool>> queryExpression, List<object> vList, params Expression<Func<TB_System_Role, object>>[] updateExpression)
        {
            // vList and updateExpression are passed on together unchanged, so their pairing is
            // left to dal.UpdateDocs.
            long n = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return n;
        }

        /// <summary>
        /// 依据查询条件集合更新文档
        /// </summary>
        /// <param name="queryStr">查询条件集合.</param>    
        /// <param name="data">要更新的字段和值.</param>  
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            IMongoQuery Q_query = Query.Null;
            var q_And = new List<IMongoQuery>();
            var q_Or = new List<IMongoQuery>();
            foreach (var query in queryStr)
            {
                // Only a Requirement equal to "and", in any letter case, joins the and-group;
                // every other value, such as "or" or "x", joins the or-group. A null Requirement
                // throws here.
                if (query.Requirement.ToLower() == "and")
                    q_And.Add(MongoDBQuery.MongoDBQueryData(query));
                else
                    q_Or.Add(MongoDBQuery.MongoDBQueryData(query));
            }
            if (q_And.Count > 0 && q_Or.Count > 0)
            {
                // The or-group is nested inside the and: conditions A (and), B (or) and C (or)
                // give A AND (B OR C).
                Q_query = Query.And(Query.And(q_And), Query.Or(q_Or));
            }
            else if (q_And.Count > 0 && q_Or.Count <= 0)
            {
                Q_query = Query.And(q_And);
            }
            else if (q_And.Count <= 0 && q_Or.Count > 0)
            {
                // With an empty queryStr neither branch runs, so Q_query stays Query.Null.
                Q_query = Query.Or(q_Or);
            }
            var update = new UpdateBuilder();
            foreach (var temp in data)
                update.Set(temp.Fields, temp.Value);
            long n = dal.UpdateDocs(Q_query, update);
            return n;
        }

        /// <summary>
        /// 依据Lambda表达式更新文档
        /// </summary>
        /// <param name="queryExpression">Lambda表达式.</param>    
        /// <param name="model">model实体.</param>  
        public long UpdateDocs(Expression<Func<TB_System_Role, bool>> queryExpression, TB_System_Role model)
        {
            // Only RName is copied into the update, so other properties of model are never written
            // by this method.
            var update = new UpdateBuilder();
            /*Name*/
            if (model.RName != null)
                update.Set("Name", model.RName);
            long n = dal.UpdateDocs(queryExpression, update);
            return n;
        }

        /// <summary>
        /// 根据指定Id更新Model.
        /// </summary>
        /// <param name="model">model实体.</param>               
        public long UpdateDocs(TB_System_Role model)
        {
            // Matches on model.Id, so model must carry the Id of an existing document; its other
            // fields are applied through the lambda overload above.
            long n = UpdateDocs(p => p.Id == model.Id, model);
            return n;
        }
        /// <summary>
        /// 依据Lambda表达式删除数据
        /// </summary>
        /// <param name="queryExpression">Lambda表达式</param>
        /// <returns>删除的记录数</returns>   
        public long RemoveDocs(Expression<Func<TB_System_Role, bool>> queryExpression)
        {
            // Returns the number removed as reported by dal.RemoveDocs.
            long n = dal.RemoveDocs(queryExpression);
            return n;
        }

        /// <summary>
        /// 依据个MongoDB.Driver.IMongoQuery对象删除数据
        /// </summary>
        /// <param name="query">MongoDB.Driver.IMongoQuery对象</param>
        /// <returns>删除的记录数</returns>  
        public long RemoveDocs(IMongoQuery query)
        {
            long n = dal.RemoveDocs(query);
            return n;
        }

        /// <summary>
        /// 返回所有角色名称.
        /// </summary>
        /// <returns>返回不重复的角色名称.</returns>
        public List<string> FindAll()
        {
            // Query.Null is passed as the filter, so no condition narrows the distinct lookup.
            IMongoQuery query = Query.Null;
            return dal.getDistinct("Name", query);
        }
        #region
        /// <summary>
        /// Each TB_System_RoleDAL instance builds its own BaseDAL with the name "TB_System_Role",
        /// and every method in the class goes through it.
        /// </summary>
        private BaseDAL<TB_System_Role> dal = new BaseDAL<TB_System_Role>("TB_System_Role");

        #endregion



    }
}
