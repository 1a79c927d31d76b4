/*
 * Forms the business layer for TB_FeedBacdWPF user-feedback records. Nearly every method hands its
 * arguments to one TB_FeedBacdWPFDAL call and returns that call's result untouched. The exception
 * is RemoveDocs(string), which parses a comma-separated list of ids into ObjectIds and deletes
 * them through a single _id $in query. Lookups exist in lambda and IMongoQuery forms, with and
 * without paging, and each BLL instance holds its own DAL object created when the BLL is
 * constructed.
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
    /// 用户反馈--数据业务逻辑层
    /// </summary>
    public partial class TB_FeedBacdWPFBLL
    {
        /// <summary>
        /// 数据访问层接口对象
        /// </summary>
        private TB_FeedBacdWPFDAL dal = new TB_FeedBacdWPFDAL();

        #region 新增数据====================================
        /// <summary>
        /// 新增对象
        /// </summary>
        /// <param name="model"></param>
        public TB_FeedBacdWPF Create(TB_FeedBacdWPF model)
        {
            // The reference returned by the DAL replaces the argument before it is returned, so
            // callers receive the DAL's object.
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
        public TB_FeedBacdWPF GetByID(string Id)
        {
            // The id string is not parsed here; conversion and the not-found result belong to the
            // DAL.
            TB_FeedBacdWPF model = dal.GetByID(Id);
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
        public IList<TB_FeedBacdWPF> FindAsByWhere(Expression<Func<TB_FeedBacdWPF, bool>> queryExpression, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Returns at most limit documents matching the expression. A null orderby or fields is
            // forwarded as null.
            IList<TB_FeedBacdWPF> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);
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
        public IList<TB_FeedBacdWPF> FindAsByWhere(IMongoQuery query, int limit,
            Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // The same capped search for a condition built with the MongoDB Query builder.
            IList<TB_FeedBacdWPF> list = dal.FindAsByWhere(query, limit, orderby, fields);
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
        public IList<TB_FeedBacdWPF> FindAsPage(Expression<Func<TB_FeedBacdWPF, bool>> queryExpression, out long recordCountcount,
            Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The total count arrives through the out parameter, set only by the DAL. The page and
            // itemCount defaults of 0 are interpreted there.
            IList<TB_FeedBacdWPF> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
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
        public IList<TB_FeedBacdWPF> FindAsPage(IMongoQuery query, out long recordCountcount,
            Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // Paged search with an IMongoQuery condition. The paging arguments pass through
            // unchanged.
            IList<TB_FeedBacdWPF> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);
            return list;
        }

        #endregion

        #region 更新数据=====================================
        /// <summary>
        /// 根据条件修改记录
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        /// <param name="model">新的状态</param>
        public long UpdateDocs(Expression<Func<TB_FeedBacdWPF, bool>> queryExpression, TB_FeedBacdWPF model)
        {
            // The condition picks the feedback documents to change and model carries the new
            // values. The DAL's count is returned directly.
            long result = dal.UpdateDocs(queryExpression, model);
            return result;
        }

        /// <summary>
        /// 根据ID修改记录
        /// </summary>
        /// <param name="model">类实例</param>
        public long UpdateDocs(TB_FeedBacdWPF model)
        {
            // Update keyed on the model's own Id, with the matching done in the DAL.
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
            // Forwards to the DAL's Update method so that only the operators in the UpdateBuilder
            // are applied, rather than a whole model.
            long result = dal.Update(query, update);
            return result;
        }
        #endregion

        #region 删除数据=====================================
        /// <summary>
        /// 根据条件移除记录
        /// </summary>
        /// <param name="queryExpression">Lambda条件表达式</param>
        public long RemoveDocs(Expression<Func<TB_FeedBacdWPF, bool>> queryExpression)
        {
            // Removes every document the expression matches, as decided by the DAL.
            long result = dal.RemoveDocs(queryExpression);
            return result;
        }

        /// <summary>
        /// 根据ID移除记录
        /// </summary>
        /// <param name="Ids">Ids组合，逗号隔开</param>
        public long RemoveDocs(string Ids)
        {
            // Pieces are not trimmed, so an id list written as "x, y" sends " y", including its
            // space, to ObjectId.Parse.
            string[] ids = Ids.Split(',');
            // Holds the parsed ids as BsonValue, the element type Query.In expects.
            List<BsonValue> blist = new List<BsonValue>();
            foreach (var item in ids)
            {
                // ObjectId.Parse throws for any piece that is not a well-formed ObjectId, which
                // ends the call before the DAL is reached.
                blist.Add(ObjectId.Parse(item));
            }
            // All parsed ids are combined into one $in filter on _id.
            IMongoQuery query = Query.In("_id", blist);
            // One delete call covers the whole id list, and its long result is returned as is.
            long result = dal.RemoveDocs(query);
            return result;
        }

        #endregion
    }
}
