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
    /// visitor图
    /// </summary>
    public class TB_VisitorBLL
    {
        /// <summary>
        /// One DAL instance per BLL instance; all methods forward to it.
        /// </summary>
        TB_VisitorDAL dal = new TB_VisitorDAL();

        /// <summary>
        /// 创建一个TB_Visitor对象
        /// </summary>
        /// <param name="model">model参数说明</param>
        /// <returns></returns>
       public TB_Visitor Create(TB_Visitor model)
        {
            // The returned object replaces the argument; use the return value after creating.
            model = dal.Create(model);
            return model;
        }

        /// <summary>
        /// 通过主键ID查询出一个对象
        /// </summary>
        /// <param name="Id">Id参数说明</param>
        /// <returns></returns>
       public TB_Visitor GetByID(string Id)
        {
            var result = dal.GetByID(Id);
            return result;
        }
       /// <summary>
       /// 通过客户端Cookes识别
       /// </summary>
       /// <param name="CookiesId">CookiesId参数说明</param>
       /// <returns></returns>
       public TB_Visitor GetByCookiesId(string CookiesId)
       {
           // Lookup is by the visitor's cookie id; what happens when no record or several match is
           // decided by the DAL.
           var result = dal.GetByCookiesId(CookiesId);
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
         public IList<TB_Visitor> FindAsByWhere(Expression<Func<TB_Visitor, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null,string[] fields = null)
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
         public IList<TB_Visitor> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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
         public IList<TB_Visitor> FindAsPage(Expression<Func<TB_Visitor, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby,int page = 0, int itemCount = 0, string[] fields = null)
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
         public IList<TB_Visitor> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
        public long UpdateDocs(Expression<Func<TB_Visitor, bool>> queryExpression, TB_Visitor model)
        {
            // Every document matching the expression receives the same changes from the model; the
            // return value is the count the DAL reports.
            var result = dal.UpdateDocs(queryExpression, model);
            return result; 
        }
        /// <summary>
        /// 通过主键修改文档
        /// </summary>
        /// <param name="model">要修改的文档</param>
        /// <returns></returns>
        public long UpdateDocs(TB_Visitor model)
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
            // The update builder is applied to all documents the query matches, as far as the DAL
            // applies it to more than one.
            var result = dal.Update(query,update);
            return result;
        }

        /// <summary>
        /// 删除符合条件的文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_Visitor, bool>> queryExpression)
        {
            // Removes every document matching the expression, so an always-true expression empties
            // the collection.
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }
    }
}
