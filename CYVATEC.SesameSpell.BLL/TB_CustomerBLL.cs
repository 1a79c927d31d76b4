using System;
using System.Collections.Generic;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;
using System.Linq.Expressions;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Bson;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// customer图
    /// </summary>
    public class TB_CustomerBLL
    {
        /// <summary>
        /// One DAL instance per BLL instance; all methods forward to it.
        /// </summary>
        TB_CustomerDAL dal = new TB_CustomerDAL();

        /// <summary>
        /// 创建一个TB_Customer对象
        /// </summary>
        /// <param name="model">model参数说明</param>
        /// <returns></returns>
       public TB_Customer Create(TB_Customer model)
        {
            // The returned object replaces the argument; callers should use the return value.
            model = dal.Create(model);
            return model;
        }
       /// <summary>
       /// Unlike Create, this reports success as a bool instead of returning the saved record.
       /// </summary>
       public bool AddNew(TB_Customer model)
       {
           var result = dal.addNew(model);
           return result;
       }
        /// <summary>
        /// 通过主键ID查询出一个对象
        /// </summary>
        /// <param name="Id">Id参数说明</param>
        /// <returns></returns>
       public TB_Customer GetByID(string Id)
        {
            var result = dal.GetByID(Id);
            return result;
        }
       /// <summary>
       /// 通过客户端cookies查询出一个对象
       /// </summary>
       /// <param name="CookiesId">CookiesId参数说明</param>
       /// <returns></returns>
       public TB_Customer GetByCookiesID(string CookiesId)
       {
           // Lookup is by client cookie id; the DAL decides the result when nothing matches.
           var result = dal.GetByCookiesID(CookiesId);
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
         public IList<TB_Customer> FindAsByWhere(Expression<Func<TB_Customer, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null,string[] fields = null)
         {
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
         public IList<TB_Customer> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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
         public IList<TB_Customer> FindAsPage(Expression<Func<TB_Customer, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby,int page = 0, int itemCount = 0, string[] fields = null)
         {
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
         public IList<TB_Customer> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
         {
             var result = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount,fields);
             return result;
         }
        #endregion

        /// <summary>
        /// 通过linq修改符合条件的所有记录
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">要修改的对象</param>
        public long UpdateDocs(Expression<Func<TB_Customer, bool>> queryExpression, TB_Customer model)
        {
            var result = dal.UpdateDocs(queryExpression, model);
            return result; 
        }
        /// <summary>
        /// 通过主键修改文档
        /// </summary>
        /// <param name="model">要修改的文档</param>
        /// <returns></returns>
        public long UpdateDocs(TB_Customer model)
        {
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
            var result = dal.Update(query,update);
            return result;
        }

        /// <summary>
        /// 删除符合条件的文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_Customer, bool>> queryExpression)
        {
            // Removes every customer matching the expression.
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }

        /// <summary>
        /// 删除从客户端访问过的单条日志
        /// </summary>
        /// <param name="id">id参数说明</param>
        /// <param name="text">text参数说明</param>
        /// <returns></returns>
        public long LogsDelete(string id, string text)
        {
            // id must be a valid ObjectId string; ObjectId.Parse throws on anything else, so no
            // update runs.
            var query = Query.EQ("_id", ObjectId.Parse(id));
            var update = new UpdateBuilder();
            // $pull removes every VisitLogs element equal to text, not just one, so duplicate log
            // entries all go; if none match, the document stays unchanged.
            update.Pull("VisitLogs", text);
            // The result is the count the DAL reports; zero means no customer had that id.
            var result = dal.Update(query,update);
            return result;
        }
    }
}
