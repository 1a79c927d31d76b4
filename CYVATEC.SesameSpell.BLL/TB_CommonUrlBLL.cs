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
    /// 公共URL图
    /// </summary>
    public class TB_CommonUrlBLL
    {
        /// <summary>
        /// One DAL instance per BLL instance; all methods forward to it.
        /// </summary>
        TB_CommonUrlDAL dal = new TB_CommonUrlDAL();

        /// <summary>
        /// 创建一个TB_CommonUrl对象
        /// </summary>
        /// <param name="model">model参数说明</param>
        /// <returns></returns>
        public TB_CommonUrl Create(TB_CommonUrl model)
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
       public TB_CommonUrl GetByID(string Id)
        {
            var result = dal.GetByID(Id);
            return result;
        }
       /// <summary>
       /// 根据客户Id查询出一批对象
       /// </summary>
       /// <param name="AccountId">AccountId参数说明</param>
       /// <returns></returns>
       public IList<TB_CommonUrl> GetByAccountId(string AccountId)
       {
           // Returns every link stored under this account id, not a single record.
           var result = dal.GetByAccountId(AccountId);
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
         public IList<TB_CommonUrl> FindAsByWhere(Expression<Func<TB_CommonUrl, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null,string[] fields = null)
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
         public IList<TB_CommonUrl> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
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
         public IList<TB_CommonUrl> FindAsPage(Expression<Func<TB_CommonUrl, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby,int page = 0, int itemCount = 0, string[] fields = null)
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
         public IList<TB_CommonUrl> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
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
        public long UpdateDocs(Expression<Func<TB_CommonUrl, bool>> queryExpression, TB_CommonUrl model)
        {
            // All matching documents receive the same changes from the model.
            var result = dal.UpdateDocs(queryExpression, model);
            return result; 
        }
        /// <summary>
        /// 通过主键修改文档
        /// </summary>
        /// <param name="model">要修改的文档</param>
        /// <returns></returns>
        public long UpdateDocs(TB_CommonUrl model)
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
            // The builder is applied to whatever the query matches.
            var result = dal.Update(query,update);
            return result;
        }

        /// <summary>
        /// 删除符合条件的文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(Expression<Func<TB_CommonUrl, bool>> queryExpression)
        {
            // Removes every link matching the expression.
            var result = dal.RemoveDocs(queryExpression);
            return result;
        }
    }
}
