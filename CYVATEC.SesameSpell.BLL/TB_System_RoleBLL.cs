/*
 * Manages TB_System_Role records by forwarding calls to one TB_System_RoleDAL object and returning
 * its results unchanged. Besides create, lookup by id or by role name, paging, update and delete
 * pass-throughs, two RemoveDocs overloads build an $in query from a comma-separated string. One
 * parses each piece as an ObjectId for _id; the other keeps each piece as a string for a named
 * field. UpdateDocs(string, model) parses the string into the model's Id before the update by key,
 * so parsing fails before any write.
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
    /// role图
    /// </summary>
    public class TB_System_RoleBLL
    {
        /// <summary>
        /// The field initializer creates this once per instance, and every method below uses it.
        /// </summary>
        TB_System_RoleDAL dal = new TB_System_RoleDAL();

        /// <summary>
        /// 创建一个TB_System_Role对象
        /// </summary>
        /// <param name="model">model参数说明</param>
        /// <returns></returns>
       public TB_System_Role Create(TB_System_Role model)
        {
            // The object returned is the DAL's result, not necessarily the argument.
            model = dal.Create(model);
            return model;
        }
        /// <summary>
        /// 批量将多个对象保存到数据库
        /// </summary>
        /// <param name="list">list参数说明</param>
        /// <returns></returns>
       public IList<TB_System_Role> Create(IList<TB_System_Role> list)
        {
            // The batch is handed to the DAL in one call.
            list = dal.Create(list);
            return list;
        }

        /// <summary>
        /// 通过主键ID查询出一个对象
        /// </summary>
        /// <param name="Id">Id参数说明</param>
        /// <returns></returns>
       public TB_System_Role GetByID(string Id)
        {
            var result = dal.GetByID(Id);
            return result;
        }
       /// <summary>
       /// 通过角色名称查询出一个对象
       /// </summary>
       /// <param name="Name">Name参数说明</param>
       /// <returns></returns>
       public TB_System_Role GetByRName(string Name)
       {
           // The role name is passed to the DAL as is; any matching or case rules live there.
           var result = dal.GetByRName(Name);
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
         public IList<TB_System_Role> FindAsByWhere(Expression<Func<TB_System_Role, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null,string[] fields = null)
         {
             // Limit, orderby and fields are forwarded untouched; the next overload does the same
             // with an IMongoQuery instead of a LINQ predicate.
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
         public IList<TB_System_Role> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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
         public IList<TB_System_Role> FindAsPage(Expression<Func<TB_System_Role, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby,int page = 0, int itemCount = 0, string[] fields = null)
         {
             // The DAL fills recordCountcount; page and itemCount default to 0 and go through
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
         public IList<TB_System_Role> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
           // The MongoDBQuery and MongoDBUpdate lists are handed to the DAL without changes.
           var result = dal.Update(queryStr, data); 
            return result; 
        }
        /// <summary>
        /// 通过linq修改符合条件的所有记录
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">要修改的对象</param>
        public long UpdateDocs(Expression<Func<TB_System_Role, bool>> queryExpression, TB_System_Role model)
        {
            var result = dal.UpdateDocs(queryExpression, model);
            return result; 
        }
        /// <summary>
        /// 通过主键修改文档
        /// </summary>
        /// <param name="model">要修改的文档</param>
        /// <returns></returns>
        public long UpdateDocs(TB_System_Role model)
        {
            var result = dal.UpdateDocs(model);
            return result;

        }
        /// <summary>
        /// 通过主键修改文档
        /// </summary>
        /// <param name="Id">文档Id</param>
        /// <param name="model">要修改的文档</param>
        /// <returns></returns>
        public long UpdateDocs(string Id, TB_System_Role model)
        {
            // ObjectId.Parse throws on a malformed Id before the DAL is reached, so a bad string
            // updates nothing. On success the caller's model is changed in place, and its Id now
            // holds the parsed value.
            model.Id = MongoDB.Bson.ObjectId.Parse(Id);
            // The update is located by the Id just set, overriding whatever Id the model carried
            // before.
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
            // Builder-based overloads call the DAL's Update, applying the caller's UpdateBuilder
            // operators exactly as built.
            var result = dal.Update(query,update);
            return result;
        }
        /// <summary>
        /// 通过built进行修改
        /// </summary>
        /// <param name="queryExpressio">build条件</param>
        /// <param name="update">要修改的对象</param>
        /// <returns></returns>
        public long UpdateDocs(Expression<Func<TB_System_Role, bool>> queryExpressio, UpdateBuilder update)
        {
            // The filter here is a LINQ predicate rather than an IMongoQuery.
            var result = dal.Update(queryExpressio,update);
            return result;
        }

        /// <summary>
        /// 删除符合条件的文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_System_Role, bool>> queryExpression)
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
           // Pieces are neither trimmed nor filtered, so an empty piece from ",," or a trailing
           // comma, or one with a leading space, reaches ObjectId.Parse and fails there.
           var Idsarr = Ids.Split(',');
            List<MongoDB.Bson.BsonValue> listId = new List<MongoDB.Bson.BsonValue>();
            foreach (var id in Idsarr)
	        {
                // Any invalid piece throws here, before the delete query exists, so a mixed list
                // with one bad id removes nothing.
                listId.Add(MongoDB.Bson.ObjectId.Parse(id));
	        }
            // The query removes every role whose _id appears in the list; duplicates in the input
            // add nothing new.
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
            // The string is split as above, but the pieces are not converted to ObjectIds.
            var Idsarr = Ids.Split(',');
            List<MongoDB.Bson.BsonValue> listId = new List<MongoDB.Bson.BsonValue>();
            foreach (var id in Idsarr)
            {
                // Each piece becomes a BsonString through implicit conversion, so only string
                // values in Field match. For example, Ids "3,4" removes a role holding "3" but not
                // one holding the number 3, and an empty piece matches an empty string.
                listId.Add(id);
            }
            // Field is taken verbatim as the field name, so a dotted path into a subdocument works
            // the same way.
            var query = Query.In(Field, listId);
            var result = dal.RemoveDocs(query);
            return result;
        }

        /// <summary>
        /// The DAL's list of strings is returned as is, with no filter applied here.
        /// </summary>
        public List<string> FindAll()
        {
            return dal.FindAll();
        }
    }
}
