/*
 * Business-layer wrapper over TB_CultureInfoDAL for TB_CultureInfo records. Each public method
 * hands its arguments unchanged to one DAL call and returns that call's result, with no checks or
 * mapping added. Lookups, paging and updates accept either a typed lambda or a prebuilt driver
 * IMongoQuery, and both forms end up in the same DAL.
 */
using System;
using System.Collections.Generic;
using MongoDB.Driver;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
namespace CYVATEC.SesameSpell.BLL
{
    public class TB_CultureInfoBLL:BLLBase
    {
        /// <summary>
        /// One DAL instance is created per BLL object and shared by every method below; the class
        /// keeps no other state of its own.
        /// </summary>
        TB_CultureInfoDAL dal = new TB_CultureInfoDAL();
        /// <summary>
        /// 根据实体保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_CultureInfo Create(TB_CultureInfo model)
        {
            // The caller gets back whatever object the DAL returns, which need not be the instance
            // that was passed in.
            model= dal.Create(model);
            return model;
        }
        /// <summary>
        /// 根据主键Id获取单条
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_CultureInfo GetByID(string Id)
        {
            TB_CultureInfo model= dal.GetByID(Id);
            return model;
        }
        /// <summary>
        /// 根据条件表达式获取结果集
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public IList<TB_CultureInfo> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_CultureInfo, bool>> queryExpression, int limit, Dictionary<string, int> orderby=null, string[] fields = null)
        {
            // limit, orderby and fields are forwarded as given, so how a null orderby or null
            // fields is handled is decided by the DAL.
            IList<TB_CultureInfo> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        /// <summary>
        /// Same lookup as the lambda overload, but the condition is a query already built with the
        /// driver's Query builder.
        /// </summary>
        public IList<TB_CultureInfo> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_CultureInfo> list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;

        }
        /// <summary>
        /// 根据条件表达式获取返回一个结果集（分页）
        /// </summary>
        /// <param name="queryExpression">条件表达式</param>
        /// <param name="orderby">排序条件</param>
        /// <param name="page">当前页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns></returns>
        public IList<TB_CultureInfo> FindAsPage(System.Linq.Expressions.Expression<Func<TB_CultureInfo, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {

            // The DAL assigns recordCountcount. page and itemCount default to 0 and are passed
            // through as-is, so the meaning of 0 is the DAL's rule.
            IList<TB_CultureInfo> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        public IList<TB_CultureInfo> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_CultureInfo> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 根据表达式进行修改文档（含条件表达式）
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_CultureInfo, bool>> queryExpression, TB_CultureInfo model)
        {
            long result = dal.UpdateDocs(queryExpression, model);
            return result;
        }
        /// <summary>
        /// 根据表达式进行修改文档（含条件表达式）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(TB_CultureInfo model)
        {
            long result = dal.UpdateDocs(model);
            return result;
        }
        /// <summary>
        /// Applies a caller-built UpdateBuilder to the documents that match query. It goes through
        /// dal.Update rather than dal.UpdateDocs and returns the count the DAL reports.
        /// </summary>
        public long UpdateDocs(IMongoQuery query, MongoDB.Driver.Builders.UpdateBuilder update)
        {
            long result = dal.Update(query, update);
            return result;
        }
        /// <summary>
        /// 根据条件表达式进行删除文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_CultureInfo, bool>> queryExpression)
        {
            // Removal exists only in lambda form here; this class has no IMongoQuery removal
            // overload.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }
    }
}
