/*
 * Manages the TB_CYVATECAgents account pool. Most methods forward to a single TB_CYVATECAgentsDAL
 * call, and two add logic of their own. RemoveDocs(string) turns a comma-separated id string into
 * one _id $in filter before deleting. GetNoUsed hands out one record whose IsUsed flag is false.
 * When none is left, it sets IsUsed back to false on records that have an AccountId field and
 * searches once more, so the pool is recycled rather than exhausted. GetNoUsed only reads the flag
 * and never marks the account it returns as used.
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
    /// UTH账号池--数据业务逻辑层
    /// </summary>
    public partial class TB_CYVATECAgentsBLL
    {
        /// <summary>
        /// 数据访问层接口对象
        /// </summary>
        private TB_CYVATECAgentsDAL dal = new TB_CYVATECAgentsDAL();

        #region 新增数据====================================
        /// <summary>
        /// 新增对象
        /// </summary>
        /// <param name="model"></param>
        public TB_CYVATECAgents Create(TB_CYVATECAgents model)
        {
            // Single insert. The DAL's returned object is what the caller gets back.
            model = dal.Create(model);
            return model;
        }

        /// <summary>
        /// 新增对象
        /// </summary>
        /// <param name="list"></param>
        public IList<TB_CYVATECAgents> Create(IList<TB_CYVATECAgents> list)
        {
            // Batch insert. The list returned by the DAL replaces the parameter before being
            // returned.
            list = dal.Create(list);
            return list;
        }
        #endregion


        #region 查询数据=====================================
        /// <summary>
        /// 根据ID查找记录
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TB_CYVATECAgents GetByID(string Id)
        {
            // The string id is forwarded untouched, and the DAL decides how it is parsed and what
            // a miss returns.
            TB_CYVATECAgents model = dal.GetByID(Id);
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
        public IList<TB_CYVATECAgents> FindAsByWhere(Expression<Func<TB_CYVATECAgents, bool>> queryExpression, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Lambda filter with a document cap. The orderby and fields defaults of null are
            // forwarded as null.
            IList<TB_CYVATECAgents> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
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
        public IList<TB_CYVATECAgents> FindAsByWhere(IMongoQuery query, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Same cap-limited search, taking a prebuilt IMongoQuery instead of an expression.
            IList<TB_CYVATECAgents> list = dal.FindAsByWhere(query, limit, orderby, fields);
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
        public IList<TB_CYVATECAgents> FindAsPage(Expression<Func<TB_CYVATECAgents, bool>> queryExpression, out long recordCountcount,
            Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The out count is filled only by the DAL. page and itemCount default to 0, with their
            // meaning set by the DAL.
            IList<TB_CYVATECAgents> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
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
        public IList<TB_CYVATECAgents> FindAsPage(IMongoQuery query, out long recordCountcount,
            Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // IMongoQuery form of the paged search, with the same pass-through of the out count.
            IList<TB_CYVATECAgents> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        #endregion

        #region 更新数据=====================================
        /// <summary>
        /// 根据条件修改记录
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        /// <param name="model">新的状态</param>
        public long UpdateDocs(Expression<Func<TB_CYVATECAgents, bool>> queryExpression, TB_CYVATECAgents model)
        {
            // Update by condition using the values carried in model. The DAL's long result is
            // returned unchanged.
            long result = dal.UpdateDocs(queryExpression, model);
            return result;
        }

        /// <summary>
        /// 根据ID修改记录
        /// </summary>
        /// <param name="model">类实例</param>
        public long UpdateDocs(TB_CYVATECAgents model)
        {
            // Update of the document identified by the model itself, as the summary states,
            // resolved in the DAL.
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
            // Routed to the DAL's Update method, which applies the operators collected in the
            // UpdateBuilder. GetNoUsed uses the same DAL method for its reset.
            long result = dal.Update(query, update);
            return result;
        }
        #endregion

        #region 删除数据=====================================
        /// <summary>
        /// 根据条件移除记录
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        public long RemoveDocs(Expression<Func<TB_CYVATECAgents, bool>> queryExpression)
        {
            // Condition-based delete, passed through unchanged.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

        /// <summary>
        /// 根据ID移除记录
        /// </summary>
        /// <param name="Ids">Ids组合，逗号隔开</param>
        public long RemoveDocs(string Ids)
        {
            // Split does not trim, so "a, b" yields " b" with its leading space, and that space
            // becomes part of the string given to ObjectId.Parse.
            string[] ids = Ids.Split(',');
            // BsonValue is the element type that Query.In accepts, so every parsed ObjectId is
            // stored as one.
            List<BsonValue> blist = new List<BsonValue>();
            foreach (var item in ids)
            {
                // ObjectId.Parse throws on a string that is not a valid ObjectId, so one bad piece
                // stops the whole call before any delete is sent.
                blist.Add(ObjectId.Parse(item));
            }
            // All ids go into one $in filter on _id, so the DAL receives a single remove call for
            // the whole list.
            IMongoQuery query = Query.In("_id", blist);
            long result = dal.RemoveDocs(query);
            return result;
        }

        #endregion

        #region 业务逻辑

        /// <summary>
        /// 获取未使用的UTH账号
        /// </summary>
        /// <returns></returns>
        public TB_CYVATECAgents GetNoUsed()
        {
            // Limit 1 with no ordering, so which unused account comes first is decided by the DAL
            // and the database.
            var result = dal.FindAsByWhere(p => (p.IsUsed == false), 1);
            // A null result and an empty list are treated alike and both lead to the reset branch.
            if (result != null && result.Count > 0)
                return result[0];
            else
            {
                 // The filter matches documents that have an AccountId field, whatever their
                 // IsUsed value, so the reset is aimed at the whole pool and not only at entries
                 // already in use.
                 IMongoQuery query = Query.Exists("AccountId");
                 UpdateBuilder update = new UpdateBuilder();
                  // Only IsUsed is changed. The other fields of the matched documents stay as they
                  // are.
                  update.Set("IsUsed", false);
                 var updateResult= dal.Update(query, update);
                 // A count of 0 means the reset changed nothing, and the method falls through to
                 // returning null.
                 if (updateResult > 0)
                 {
                     // Runs the same limit-1 search again after the reset and returns the first
                     // element of the new result.
                     result = dal.FindAsByWhere(p => (p.IsUsed == false), 1);
                     return result[0];
                 }
                 else
                 {
                     // null tells the caller that no account could be supplied, even after the
                     // pool reset.
                     return null;

                 }
            }
        }

        #endregion
    }
}
