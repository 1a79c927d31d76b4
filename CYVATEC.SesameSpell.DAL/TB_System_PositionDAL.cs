/*
 * Forwards create, lookup, list, paging, update and delete calls for TB_System_Position records to
 * one BaseDAL instance bound to the "TB_System_Position" collection, and holds no other state.
 * Most methods only turn simpler arguments into a driver SortByDocument, IMongoQuery or
 * UpdateBuilder before delegating. When no order is given, list and expression-based paging
 * queries sort by _id descending, while query-based paging passes an empty sort. One Update
 * overload builds its filter from MongoDBQuery items, grouping "and" conditions apart from the
 * rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MongoDB.Bson;
using MongoDB.Driver.Builders;
using MongoDB.Driver;
using CYVATEC.SesameSpell.Entity;
namespace CYVATEC.SesameSpell.DAL
{
    public class TB_System_PositionDAL
    {
        /// <summary>
        /// Every method goes through this single field, so all reads and writes hit the collection
        /// named in the constructor argument.
        /// </summary>
        BaseDAL<TB_System_Position> dal = new BaseDAL<TB_System_Position>("TB_System_Position");
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_System_Position Create(TB_System_Position model)
        {
            // The value returned by Insert is handed back to the caller, not the original
            // argument.
            model = dal.Insert(model);
            return model;
        }
        /// <summary>
        /// 添加(根据数据类型,批量or单条)
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public IList<TB_System_Position> Create(IList<TB_System_Position> list)
        {
            list = dal.Insert(list);
            return list;
        }
        /// <summary>
        /// 根据（Id）主键查询岗位
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_System_Position GetByID(string Id)
        {
            // With a limit of 1, this descending _id sort decides which document wins if more than
            // one matches.
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            var list = dal.FindAsByWhere(p => p.Id == ObjectId.Parse(Id), 1, sortby);
            // A null or empty result maps to null, so callers must check for null rather than
            // catch an exception.
            if (list != null && list.Count > 0)
                return list[0];
            return null;
        }
        /// <summary>
        /// 根据（岗位编码）查询岗位
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        public TB_System_Position GetByCode(string Code)
        {
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            // If several documents share a PositionCode, the one with the largest _id is returned;
            // because an ObjectId begins with its creation timestamp, that is normally the newest
            // insert.
            var list = dal.FindAsByWhere(p => p.PositionCode == Code, 1, sortby);
            if (list != null && list.Count > 0)
                return list[0];
            return null;
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="queryExpression"> Expression<Func<TEntity, bool>> </param> 查询表达式
        /// <param name="limit">limit</param>要显示的记录的条数
        /// <param name="orderby">Dictionary<string, int>排序方式：key:要排序字段,value:排序方式（升序=1|降序=-1）,如要根据 创建时间（升序）、与修改时间（降序）：new Dictionary<string, int>{{"CreateTime",1},{"ModifyDate",-1}}</param>
        /// <param name="fields">string[]要查询得字段</param>
        /// <returns></returns>
        public IList<TB_System_Position> FindAsByWhere(Expression<Func<TB_System_Position, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();
            // Each orderby entry becomes one sort key in enumeration order, e.g.
            // {{"CreateTime",1},{"ModifyDate",-1}} sorts by CreateTime ascending, then ModifyDate
            // descending; a null or empty dictionary falls back to _id descending.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> pair in orderby)
                {
                    sortby.Add(pair.Key, pair.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);
            }
            var list = dal.FindAsByWhere(queryExpression, limit, sortby, fields);
            return list;
        }
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="query"> 查询语句切记查询语句里的属性名称一定是 MongoDB的表里(数据库里)的相对于的列名称可查看MongoDBHelper类中的ConvertToBsonMap()方法 </param>  
        /// <param name="limit">要显示的记录的条数</param>
        /// <param name="orderby">Dictionary<string, int>排序方式：key:要排序字段,value:排序方式（升序=1|降序=-1）,如要根据 创建时间（升序）、与修改时间（降序）：new Dictionary<string, int>{{"CreateTime",1},{"ModifyDate",-1}}</param>
        /// <param name="fields">string[]要查询得字段</param>
        /// <returns></returns>
        public IList<TB_System_Position> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            SortByDocument sortby = new SortByDocument();
            // Same sort building as the expression overload: caller keys if any, otherwise _id
            // descending.
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> pair in orderby)
                {
                    sortby.Add(pair.Key, pair.Value);
                }
            }
            else
            {
                sortby.Add("_id", -1);
            }
            // The trailing null is passed as the extra argument of the query-based BaseDAL
            // overload.
            var list = dal.FindAsByWhere(query, limit, sortby, fields, null);
            return list;
        }
        /// <summary>
        /// 分页功能
        /// </summary>
        /// <param name="queryExpression">查询表达式</param>
        /// <param name="recordCountcount">返回查询结果的总记录条数</param>
        /// <param name="orderby">排序方式</param>
        /// <param name="page">开始页数</param>
        /// <param name="itemCount">每页显示的记录数</param>
        /// <param name="fields">string[]要查询得字段</param>
        /// <returns></returns>
        public IList<TB_System_Position> FindAsPage(Expression<Func<TB_System_Position, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Keys from orderby replace the default _id descending sort.
            SortByDocument sortby = new SortByDocument { { "_id", -1 } };
            if (orderby != null && orderby.Count > 0)
            {
                // _id is dropped before the caller's keys are added so it does not stay as the
                // leading sort key; if orderby names "_id" itself, it is added back with the
                // caller's direction.
                sortby.Remove("_id");
                foreach (KeyValuePair<string, int> pair in orderby)
                {
                    sortby.Add(pair.Key, pair.Value);
                }
            }
            var list = dal.FindAsPage(queryExpression, out recordCountcount, sortby, page, itemCount, fields);
            return list;
        }


        /// <summary>
        /// 分页功能
        /// </summary>
        /// <param name="query"> 查询语句切记查询语句里的属性名称一定是 MongoDB的表里(数据库里)的相对于的列名称可查看MongoDBHelper类中的ConvertToBsonMap()方法 </param>  
        /// <param name="recordCountcount">返回查询结果的总记录条数</param>
        /// <param name="orderby">Dictionary<string, int>排序方式：key:要排序字段,value:排序方式（升序=1|降序=-1）,如要根据 创建时间（升序）、与修改时间（降序）：new Dictionary<string, int>{{"CreateTime",1},{"ModifyDate",-1}}</param>
        /// <param name="page">开始页数</param>
        /// <param name="itemCount">每页显示的记录数</param>
        /// <param name="fields">string[]要查询得字段</param>
        /// <returns></returns>
        public IList<TB_System_Position> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Unlike the other list and paging methods, there is no _id fallback here: a null or
            // empty orderby passes an empty sort document to BaseDAL.
            SortByDocument sortby = new SortByDocument();
            if (orderby != null && orderby.Count > 0)
            {
                foreach (KeyValuePair<string, int> pair in orderby)
                {
                    sortby.Add(pair.Key, pair.Value);
                }
            }
            // recordCountcount is filled by BaseDAL with the total match count, independent of
            // page and itemCount.
            var list = dal.FindAsPage(query, out recordCountcount, sortby, page, itemCount, fields);
            return list;
        }

        #region 修改
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="query"> 查询语句切记查询语句里的属性名称一定是 MongoDB的表里(数据库里)的相对于的列名称可查看MongoDBHelper类中的ConvertToBsonMap()方法 </param>  
        /// <param name="update">修改语句切记修改语句里的属性名称一定是 MongoDB的表里(数据库里)的相对于的列名称可查看MongoDBHelper类中的ConvertToBsonMap()方法</param>
        /// <returns></returns>
        public long Update(IMongoQuery query, UpdateBuilder update)
        {
            var result = dal.UpdateDocs(query, update);
            return result;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="queryExpression"> 查询表达式</param>
        /// <param name="update">修改语句切记修改语句里的属性名称一定是 MongoDB的表里(数据库里)的相对于的列名称可查看MongoDBHelper类中的ConvertToBsonMap()方法</param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_System_Position, bool>> queryExpression, UpdateBuilder update)
        {
            var result = dal.UpdateDocs(queryExpression, update);
            return result;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="queryExpression"> 查询表达式</param>
        /// <param name="vList">查询表达式中动态查询条件变化的值，也就是替换掉queryExpression里的object对象的值（该参数只能是类的某些属性或字段值，不能是方法）</param>
        /// <param name="updateExpression"> 要替换MongoDB表中的列名表达式只允许简单的字段的投影</param>
        /// <returns></returns>
        public long Update(Expression<Func<TB_System_Position, bool>> queryExpression, List<object> vList, params Expression<Func<TB_System_Position, object>>[] updateExpression)
        {
            // vList supplies the values substituted into queryExpression, and each
            // updateExpression names one field to set.
            var result = dal.UpdateDocs(queryExpression, vList, updateExpression);
            return result;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="queryStr">查询条件</param>
        /// <param name="data">要修改的内容</param>
        /// <returns></returns>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
            // If queryStr is empty, neither group is filled and query stays Query.Null when handed
            // to UpdateDocs.
            var query = Query.Null;
            var lstQ = new List<IMongoQuery>();
            var lstN = new List<IMongoQuery>();
            foreach (var item in queryStr)
            {
                // Requirement is compared case-insensitively with "and"; every other value, "or"
                // or anything else, lands in the OR group.
                if (item.Requirement.ToLower() == "and")
                    lstQ.Add(MongoDBQuery.MongoDBQueryData(item));
                else
                    lstN.Add(MongoDBQuery.MongoDBQueryData(item));
            }
            if (lstQ.Count > 0 && lstN.Count > 0)
            {
                // For conditions A and B marked "and" and C and D marked otherwise, the filter
                // becomes (A and B) and (C or D), so at least one of the OR group must also hold.
                query = Query.And(Query.And(lstQ), Query.Or(lstN));
            }
            else if (lstQ.Count > 0 && lstN.Count <= 0)
            {
                // With only "and" items, all of them must match.
                query = Query.And(lstQ);
            }
            else if (lstQ.Count <= 0 && lstN.Count > 0)
            {
                // With only non-"and" conditions, any one of them must match.
                query = Query.Or(lstN);
            }
            // Each MongoDBUpdate adds one $set of Value to the field named in Fields; those names
            // must be the stored column names, not property names.
            UpdateBuilder update = new UpdateBuilder();

            foreach (var item in data)
                update.Set(item.Fields, item.Value);

            var result = dal.UpdateDocs(query, update);
            return result;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="queryExpression"> 查询表达式</param>
        /// <param name="model">要将符合条件queryExpression结果集替换的对象</param>
        public long UpdateDocs(Expression<Func<TB_System_Position, bool>> queryExpression, TB_System_Position model)
        {
            UpdateBuilder update = new UpdateBuilder();
            // Only non-null properties are written, so null means "leave unchanged" and this
            // method cannot clear a field to null; Id and any other properties are never touched.
            if(model.DepCode!=null)
            {
                // The literal "DepCode", like "PositionName" and "PositionCode" below, must match
                // the element names stored in the collection, or the $set writes a new field.
                update.Set("DepCode", model.DepCode);
            }
            if (model.PositionName != null)
            {
                update.Set("PositionName", model.PositionName);
            }
            if (model.PositionCode != null)
            {
                update.Set("PositionCode", model.PositionCode);
            }
            // The returned count is whatever BaseDAL reports for the documents matched by
            // queryExpression.
            var result = dal.UpdateDocs(queryExpression, update);
            return result;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="model">要按主键替换的对象</param>
        public long UpdateDocs(TB_System_Position model)
        {
            // Matches on model.Id, so the model must carry the Id of an existing document; the
            // same null-skipping rules of the overload above apply.
            var result = UpdateDocs(p => p.Id == model.Id, model);
            return result;
        }
        #endregion
        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="queryExpression"> 查询表达式</param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_System_Position, bool>> queryExpression)
        {
            // Deletes every document the expression matches and returns BaseDAL's count; a broad
            // expression removes many rows.
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }
        /// <summary>
        /// 删除
        /// </summary> 
        /// <param name="query"> 查询语句切记查询语句里的属性名称一定是 MongoDB的表里(数据库里)的相对于的列名称可查看MongoDBHelper类中的ConvertToBsonMap()方法 </param>  
        /// <returns></returns>
        public long RemoveDocs(IMongoQuery query)
        {
            // Same as above, but the raw query must use stored column names, as noted on the
            // parameter.
            var result = dal.RemoveDocs(query);
            return result;
        }
        #endregion
    }
}
