/*
 * Wraps the TB_BaoConfig records kept in MongoDB in a business layer in which every public method
 * makes exactly one TB_BaoConfigDAL call and returns that call's result. Arguments pass through
 * unchanged. Each BLL instance creates and owns its own DAL object in a field initializer. Lookups
 * accept either a LINQ expression or a legacy IMongoQuery, and paged lookups hand back a record
 * count through an out parameter. No validation, caching or value translation happens at this
 * level, so the handling of null, empty or malformed input is whatever the DAL does.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson;
using System.Linq.Expressions;
using CYVATEC.SesameSpell.DAL;
using CYVATEC.SesameSpell.Entity;
using MongoDB.Driver;
using MongoDB.Driver.Builders;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// 芝麻宝配置--数据业务逻辑层
    /// </summary>
    public partial class TB_BaoConfigBLL
    {
        /// <summary>
        /// 数据访问层接口对象
        /// </summary>
        private TB_BaoConfigDAL dal = new TB_BaoConfigDAL();

        #region 新增数据====================================
        /// <summary>
        /// 新增对象
        /// </summary>
        /// <param name="model"></param>
        public TB_BaoConfig Create(TB_BaoConfig model)
        {
            // The object returned by the DAL replaces the local reference before it is returned,
            // so the result is the DAL's instance and not necessarily the argument.
            model = dal.Create(model);
            return model;
        }

        #endregion


        #region 查询数据=====================================
        /// <summary>
        /// 根据ID查找记录
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_BaoConfig GetByID(string Id)
        {
            // The id goes down as a string, and any conversion to an ObjectId, or the result for
            // an id that matches nothing, is settled in the DAL.
            TB_BaoConfig model = dal.GetByID(Id);
            return model;
        }



        public TB_BaoConfig Get()
        {
            // This is the only lookup here that takes no filter, so which configuration record
            // comes back is decided entirely by TB_BaoConfigDAL.Get.
            TB_BaoConfig model = dal.Get();
            return model;
        }

        /// <summary>
        /// 查找记录(根据条件查询返回指定数量记录)
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        /// <param name="limit">返回文档数量</param>
        /// <param name="orderby">排序</param>
        /// <param name="fields">返回字段</param>
        /// <returns></returns>
        public IList<TB_BaoConfig> FindAsByWhere(Expression<Func<TB_BaoConfig, bool>> queryExpression, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // limit caps the number of returned documents. orderby maps field names to an int
            // direction and fields narrows the returned fields; both are optional and are
            // forwarded as null when omitted.
            IList<TB_BaoConfig> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// 查找记录(根据条件查询返回指定数量记录)
        /// </summary>
        /// <param name="query">IMongoQuery条件对象</param>
        /// <param name="limit">返回文档数量</param>
        /// <param name="orderby">排序</param>
        /// <param name="fields">返回字段</param>
        /// <returns></returns>
        public IList<TB_BaoConfig> FindAsByWhere(IMongoQuery query, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same as the lambda overload, for conditions already built with the MongoDB Query
            // builder.
            IList<TB_BaoConfig> list = dal.FindAsByWhere(query, limit, orderby, fields);
            return list;
        }

        /// <summary>
        /// 查找记录(根据条件查询)
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="orderby">排序</param>
        /// <param name="page">当前第几页</param>
        /// <param name="itemCount">每页返回数量</param>
        /// <param name="fields">返回字段</param>
        /// <returns></returns>
        public IList<TB_BaoConfig> FindAsPage(Expression<Func<TB_BaoConfig, bool>> queryExpression, out long recordCountcount,
            Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // recordCountcount is assigned only by the DAL call. page and itemCount default to 0,
            // and what 0 means for paging is left to the DAL.
            IList<TB_BaoConfig> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        /// <summary>
        /// 查找记录(根据条件查询)
        /// </summary>
        /// <param name="query">IMongoQuery条件对象</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="orderby">排序</param>
        /// <param name="page">当前第几页</param>
        /// <param name="itemCount">每页返回数量</param>
        /// <param name="fields">返回字段</param>
        /// <returns></returns>
        public IList<TB_BaoConfig> FindAsPage(IMongoQuery query, out long recordCountcount,
            Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // IMongoQuery twin of the paged lambda lookup, with identical pass-through of the
            // count and paging values.
            IList<TB_BaoConfig> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        #endregion

        #region 更新数据=====================================
        /// <summary>
        /// 根据条件修改记录
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        /// <param name="model">新的状态</param>
        public long UpdateDocs(Expression<Func<TB_BaoConfig, bool>> queryExpression, TB_BaoConfig model)
        {
            // The condition decides which documents are touched, and model supplies the new
            // values. The long from the DAL is returned as is.
            long result = dal.UpdateDocs(queryExpression, model);
            return result;
        }

        /// <summary>
        /// 根据ID修改记录
        /// </summary>
        /// <param name="model">类实例</param>
        public long UpdateDocs(TB_BaoConfig model)
        {
            // Locating the document by the model's own Id is done inside the DAL. This method adds
            // nothing to the call.
            long result = dal.UpdateDocs(model);
            return result;
        }
        /// <summary>
        /// 根据条件更新数据
        /// </summary>
        /// <param name="query">IMongoQuery查询</param>
        /// <param name="update">UpdateBuilder更新</param>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            // Despite the UpdateDocs name, this goes to the DAL's Update method, which takes
            // update operators collected in an UpdateBuilder rather than a whole model.
            long result = dal.Update(query, update);
            return result;
        }
        #endregion

        #region 删除数据=====================================
        /// <summary>
        /// 根据条件移除记录
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        public long RemoveDocs(Expression<Func<TB_BaoConfig, bool>> queryExpression)
        {
            // Deletes by condition only. The returned long comes straight from the DAL.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

        #endregion
    }
}
