/*
 * Connects callers to rate records held by a data-layer object that each instance builds for
 * itself. Every method except the id-string delete is a direct pass-through. Records can be
 * fetched by id or by code, listed with a filter and limit, or paged with a total count returned
 * through an out parameter. Updates go either through a model, optionally narrowed by an
 * expression, or through a raw query with a prebuilt update. The comma-separated delete parses
 * each entry into an ObjectId before sending one _id $in query, so a single malformed id stops the
 * whole batch.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MongoDB.Driver.Builders;
using MongoDB.Driver;
using MongoDB.Bson;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;

namespace CYVATEC.SesameSpell.BLL
{
    public  class TB_RateBLL
    {
        //数据层
        private TB_RateDAL dal = new TB_RateDAL();

        /// <summary>
        /// 保存数据 
        /// </summary>
        /// <param name="model">Model数据</param>
        /// <returns>TB_Rate</returns>
        public TB_Rate Create(TB_Rate model)
        {

            // The returned object replaces the argument reference, so callers should keep what
            // comes back.
            model = dal.Create(model);

            return model;
        }
        /// <summary>
        /// 根据ID获取相关信息
        /// </summary>
        /// <param name="Id">ID</param>
        public TB_Rate GetByID(string Id)
        {
            TB_Rate model = dal.GetByID(Id);

            return model;
        }
        /// <summary>
        /// 根据编号获取相关信息
        /// </summary>
        /// <param name="Code">编号</param>
        public TB_Rate GetByCode(string Code)
        {
            // Looks up by code instead of id. What comes back for an unknown code is decided by
            // the data layer, so check the result before use.
            TB_Rate model = dal.GetByCode(Code);

            return model;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="queryExpression">查询语句</param>
        /// <param name="limit">返回记录数量</param>
        /// <returns>TB_Rate集合</returns>
        public IList<TB_Rate> FindAsByWhere(Expression<Func<TB_Rate, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            // Limit is required, and orderby and fields are optional and go through unchanged.
            IList<TB_Rate> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);

            return list;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="limit">返回记录数量</param>
        public IList<TB_Rate> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_Rate> list = dal.FindAsByWhere(query, limit, orderby, fields);

            return list;
        }

        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="queryExpression">查询语句</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">第几页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns>TB_Rate集合</returns>
        public IList<TB_Rate> FindAsPage(Expression<Func<TB_Rate, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The data layer sets recordCountcount. Page and itemCount defaulting to 0 are
            // forwarded as they are.
            IList<TB_Rate> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);
            
            return list;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">第几页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns>TB_Rate集合</returns>
        public IList<TB_Rate> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_Rate> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount,fields);

            return list;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">更新后的值</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(Expression<Func<TB_Rate, bool>> queryExpression, TB_Rate model)
        {
            // Only documents matching queryExpression take the values from model; the result is
            // the count the data layer reports.
            long iCount = dal.UpdateDocs(queryExpression, model);

            return iCount;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="model">更新后的值</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(TB_Rate model)
        {
            // With no filter given, the data layer decides which stored document model is matched
            // to.
            long iCount = dal.UpdateDocs(model);

            return iCount;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="query">更新条件</param>
        /// <param name="update">更新语句</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(IMongoQuery query, UpdateBuilder update)
        {
            // Forwards to the data layer's Update with a ready-made MongoDB update, unlike the
            // model-based overloads.
            long iCount = dal.Update(query, update);

            return iCount;
        }
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <returns>受影响的记录数</returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_Rate, bool>> queryExpression)
        {

            long iCount = dal.RemoveDocs(queryExpression);
            return iCount;
        }
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <returns>受影响的记录数</returns>
        public long RemoveDocs(string Ids)
        {

            // Entries are split on commas only and not trimmed. An id with a space, or a blank
            // entry, makes ObjectId.Parse throw, and nothing is deleted.
            string[] IDLIST = Ids.Split(',');
            List<BsonValue> bList = new List<BsonValue>();
            foreach (string i in IDLIST)
            {
                bList.Add(ObjectId.Parse(i));
            }
            // One $in query on _id removes all listed rates together, and a repeated id is matched
            // only once.
            IMongoQuery query = Query.In("_id", bList);

            long iCount = dal.RemoveDocs(query);

            return iCount;
        }
    }
}
