/*
 * Manages TB_System_ProvCityArea records by forwarding calls to one TB_System_ProvCityAreaDAL
 * object and returning its results unchanged. Most members are pass-throughs for single and batch
 * create, lookup, paging, update and delete. Two RemoveDocs overloads do their own work. Each
 * turns a comma-separated string into an $in query before calling the DAL. One parses each piece
 * as an ObjectId and matches _id; the other keeps each piece as text and matches a field the
 * caller names. UpdateDocs(string, model) writes its string into the model's Area before
 * delegating to the by-model update.
 */
using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;
using System.Linq.Expressions;
using MongoDB.Driver;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// province city area图
    /// </summary>
    public class TB_System_ProvCityAreaBLL
    {
        /// <summary>
        /// The field initializer creates this once per instance, and every method shares it.
        /// </summary>
        TB_System_ProvCityAreaDAL dal = new TB_System_ProvCityAreaDAL();

        /// <summary>
        /// 创建一个TB_System_ProvCityArea对象
        /// </summary>
        /// <param name="model">model参数说明</param>
        /// <returns></returns>
       public TB_System_ProvCityArea Create(TB_System_ProvCityArea model)
        {
            model = dal.Create(model);
            return model;
        }
        /// <summary>
        /// 批量将多个对象保存到数据库
        /// </summary>
        /// <param name="list">list参数说明</param>
        /// <returns></returns>
       public IList<TB_System_ProvCityArea> Create(IList<TB_System_ProvCityArea> list)
        {
            // The whole list goes to the DAL in one call, and the list the DAL returns replaces
            // the local reference.
            list = dal.Create(list);
            return list;
        }

        /// <summary>
        /// 通过主键ID查询出一个对象
        /// </summary>
        /// <param name="Id">Id参数说明</param>
        /// <returns></returns>
       public TB_System_ProvCityArea GetByID(string Id)
        {
            var result = dal.GetByID(Id);
            return result;
        }
        #region 列表查询
        /// <summary>
        /// 根据条件查询，返回limit条记录
        /// </summary>
        /// <param name="queryExpression">Linq查询条件</param>
        /// <param name="limit">返回的记录条数</param>
        /// <param name="orderby">排序字段名+1正序，-1倒序</param>
        /// <param name="fields">返回字段</param>
        /// <returns>返回一个List对象</returns>
         public IList<TB_System_ProvCityArea> FindAsByWhere(Expression<Func<TB_System_ProvCityArea, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null,string[] fields = null)
         {
             // Both FindAsByWhere overloads forward limit, orderby and fields as given; they
             // differ only in taking a LINQ predicate or an IMongoQuery.
             var result = dal.FindAsByWhere(queryExpression, limit,orderby,fields);
             return result;
         }
        /// <summary>
        /// 根据条件查询，返回limit条记录
        /// </summary>
        /// <param name="query">根据条件查询，返回limit条记录</param>
        /// <param name="limit">返回的记录条数</param>
        /// <param name="orderby">排序字段名+1正序，-1倒序</param>
        /// <param name="fields">返回字段</param>
        /// <returns>返回一个List对象</returns>
         public IList<TB_System_ProvCityArea> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
         {
             var result = dal.FindAsByWhere(query, limit, orderby, fields);
             return result;
         }
         /// <summary>
         /// 分页查询
         /// </summary>
         /// <param name="queryExpression">Linq查询条件</param>
         /// <param name="orderby">排序字段+1正序，-1倒序</param>
         /// <param name="recordCountcount">返回总记录数</param>
         /// <param name="page">页数</param>
         /// <param name="itemCount">每页记录数</param>
         /// <param name="fields">返回字段，如果为Exclude则不返回该字段</param>
         /// <returns>返回一个List对象</returns>
         public IList<TB_System_ProvCityArea> FindAsPage(Expression<Func<TB_System_ProvCityArea, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby,int page = 0, int itemCount = 0, string[] fields = null)
         {
             // The DAL sets recordCountcount; page and itemCount default to 0 and are passed on
             // unchanged.
             var result = dal.FindAsPage(queryExpression, out recordCountcount, orderby,page, itemCount,fields);
             return result;
         }
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="query">查询条件</param>
        /// <param name="orderby">排序字段+1正序，-1倒序</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">页数</param>
        /// <param name="itemCount">每页记录数</param>
        /// <param name="fields">返回字段</param>
        /// <returns>返回一个List对象</returns>
         public IList<TB_System_ProvCityArea> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
         {
             var result = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount,fields);
             return result;
         }
        #endregion

        /// <summary>
        /// 批量修改对象，根据指定的修改条件，将符合条件的所有对象做同一方式的修改
        /// </summary>
        /// <param name="queryStr">查询条件</param>
        /// <param name="data">要修改的对象</param>
        /// <returns></returns>
        public long Update(List<MongoDBQuery> queryStr, List<MongoDBUpdate> data)
        {
           // Both lists go to the DAL untouched, and the DAL alone decides how the conditions and
           // changes combine.
           var result = dal.Update(queryStr, data); 
            return result; 
        }
        /// <summary>
        /// 通过linq修改符合条件的所有记录
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">要修改的对象</param>
        public long UpdateDocs(Expression<Func<TB_System_ProvCityArea, bool>> queryExpression, TB_System_ProvCityArea model)
        {
            var result = dal.UpdateDocs(queryExpression, model);
            return result; 
        }
        /// <summary>
        /// 通过主键修改文档
        /// </summary>
        /// <param name="model">要修改的文档</param>
        /// <returns></returns>
        public long UpdateDocs(TB_System_ProvCityArea model)
        {
            var result = dal.UpdateDocs(model);
            return result;

        }
        /// <summary>
        /// 通过主键修改文档
        /// </summary>
        /// <param name="Area">文档Id</param>
        /// <param name="model">要修改的文档</param>
        /// <returns></returns>
        public long UpdateDocs(string Area, TB_System_ProvCityArea model)
        {
            // The caller's object is changed in place: Area is overwritten with the argument
            // before the update runs, and the object keeps the new value after the call returns.
            model.Area = Area;
            var result = dal.UpdateDocs(model);
            return result;
        }
        /// <summary>
        /// 通过built进行修改
        /// </summary>
        /// <param name="query">build条件</param>
        /// <param name="update">要修改的对象</param>
        /// <returns></returns>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            // This overload and the next call the DAL's Update rather than UpdateDocs, applying
            // the caller's UpdateBuilder as is.
            var result = dal.Update(query,update);
            return result;
        }
        /// <summary>
        /// 通过built进行修改
        /// </summary>
        /// <param name="queryExpressio">build条件</param>
        /// <param name="update">要修改的对象</param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_System_ProvCityArea, bool>> queryExpressio, UpdateBuilder update)
        {
            // Same as above, but the filter is a LINQ predicate instead of an IMongoQuery.
            var result = dal.Update(queryExpressio,update);
            return result;
        }

        /// <summary>
        /// 删除符合条件的文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_System_ProvCityArea, bool>> queryExpression)
        {
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }
        /// <summary>
        ///通过Id删除文档,为只合身传入的Id进行删除(Id与Id以",")隔开的字符串
        /// </summary>
        /// <param name="Ids"></param>
        /// <returns></returns>
        public long RemoveDocs(string Ids)
        {
           // Split(',') keeps empty and untrimmed pieces. As a result, "id1,,id2", a trailing
           // comma or a space after a comma each yield a piece that ObjectId.Parse rejects.
           var Idsarr = Ids.Split(',');
            List<MongoDB.Bson.BsonValue> listId = new List<MongoDB.Bson.BsonValue>();
            foreach (var id in Idsarr)
	        {
                // ObjectId.Parse throws on a piece that is not a valid ObjectId string. Because
                // this happens before the query is built, one bad id means nothing is removed.
                listId.Add(MongoDB.Bson.ObjectId.Parse(id));
	        }
            // This removes every document whose _id is in the list; a repeated id just repeats a
            // value in the list.
            var query = Query.In("_id",listId);
            var result = dal.RemoveDocs(query);
            return result;
        }
        /// <summary>
        ///通过Id删除文档,为只合身传入的Id进行删除(Id与Id以",")隔开的字符串
        /// </summary>
        /// <param name="Field"></param>
        /// <param name="Ids"></param>
        /// <returns></returns>
        public long RemoveDocs(string Field, string Ids)
        {
            // The ids are split the same way as in the overload above, but they are not parsed.
            var Idsarr = Ids.Split(',');
            List<MongoDB.Bson.BsonValue> listId = new List<MongoDB.Bson.BsonValue>();
            foreach (var id in Idsarr)
            {
                // Each piece converts implicitly to a BsonString, so only string values can match.
                // With Ids "1,2", a document holding the number 1 in Field stays, while one
                // holding "1" is removed. An empty piece adds an empty string to the list.
                listId.Add(id);
            }
            // Field is used verbatim as the field name, so any field, including a dotted path into
            // a subdocument, can be targeted.
            var query = Query.In(Field, listId);
            var result = dal.RemoveDocs(query);
            return result;
        }

        /// <summary>
        /// The query is passed through, and the DAL's list of strings is returned unchanged.
        /// </summary>
        public List<string> FindAll(IMongoQuery query)
        {
            return dal.FindAll(query);
        }
    }
}
