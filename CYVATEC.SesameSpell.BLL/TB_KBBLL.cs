/*
 * Business-layer pass-through for TB_KB records. Each method hands its arguments to the matching
 * TB_KBDAL call and returns the DAL's result unchanged, with no validation or mapping. Lookups and
 * paging each accept either a typed lambda or a prebuilt driver IMongoQuery; updates also take a
 * model alone, and removal takes only a lambda.
 */
using System;
using System.Collections.Generic;
using MongoDB.Driver;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
namespace CYVATEC.SesameSpell.BLL
{
    public class TB_KBBLL
    {
        /// <summary>
        /// A single DAL instance is shared by all methods; the class holds no other state.
        /// </summary>
        TB_KBDAL dal = new TB_KBDAL();
        /// <summary>
        /// 根据实体保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public TB_KB Create(TB_KB model)
        {
            // The DAL's returned object replaces the argument reference, so callers should use the
            // return value.
            model= dal.Create(model);
            return model;
        }
        /// <summary>
        /// 根据主键Id获取单条
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_KB GetByID(string Id)
        {
            TB_KB model= dal.GetByID(Id);
            return model;
        }
        /// <summary>
        /// 根据条件表达式获取结果集
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public IList<TB_KB> FindAsByWhere(System.Linq.Expressions.Expression<Func<TB_KB, bool>> queryExpression, int limit, Dictionary<string, int> orderby=null, string[] fields = null)
        {
            IList<TB_KB> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }
        public IList<TB_KB> FindAsByWhere(MongoDB.Driver.IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same lookup as the lambda overload, with the condition supplied as a query already
            // built with the driver's Query builder.
            IList<TB_KB> list = dal.FindAsByWhere(query, limit, orderby, fields);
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
        public IList<TB_KB> FindAsPage(System.Linq.Expressions.Expression<Func<TB_KB, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {

            // The DAL assigns recordCountcount; page and itemCount default to 0 and are forwarded
            // as-is.
            IList<TB_KB> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        public IList<TB_KB> FindAsPage(MongoDB.Driver.IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_KB> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }
        /// <summary>
        /// 根据表达式进行修改文档（含条件表达式）
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(System.Linq.Expressions.Expression<Func<TB_KB, bool>> queryExpression, TB_KB model)
        {
            long result = dal.UpdateDocs(queryExpression, model);
            return result;
        }
        /// <summary>
        /// 根据表达式进行修改文档（含条件表达式）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public long UpdateDocs(TB_KB model)
        {
            // Only the model is supplied, so the DAL decides from the model alone which documents
            // to change.
            long result = dal.UpdateDocs(model);
            return result;
        }
        public long UpdateDocs(MongoDB.Driver.IMongoQuery query, MongoDB.Driver.Builders.UpdateBuilder update)
        {
            // Applies a caller-built UpdateBuilder through dal.Update and returns the count the
            // DAL reports.
            long result = dal.Update(query, update);
            return result;
        }
        /// <summary>
        /// 根据条件表达式进行删除文档
        /// </summary>
        /// <param name="queryExpression"></param>
        /// <returns></returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_KB, bool>> queryExpression)
        {
            // Returns the DAL's removal count unchanged; there is no IMongoQuery removal overload
            // in this class.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }
    }
}
