/*
 * Stores and queries log entries that record an account's sesame change and resulting balance,
 * through a data-layer object each instance owns. The generic create, lookup, query, paging,
 * update and delete methods forward their arguments unchanged. The comma-separated delete first
 * turns each id into an ObjectId for an _id $in query. SesameLog is the one method that builds a
 * record itself. It takes a signed change, splits it into a positive amount and a direction code,
 * stamps local time and the caller's IP, and saves the entry without returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MongoDB.Driver.Builders;
using MongoDB.Bson;
using MongoDB.Driver;
using CYVATEC.SesameSpell.Entity;
using CYVATEC.SesameSpell.DAL;

namespace CYVATEC.SesameSpell.BLL
{
    public class TB_SesameLogBLL
    {
         //数据层
        private TB_SesameLogDAL dal = new TB_SesameLogDAL();

        /// <summary>
        /// 保存数据 
        /// </summary>
        /// <param name="model">Model数据</param>
        /// <returns>TB_SesameLog</returns>
        public TB_SesameLog Create(TB_SesameLog model)
        {

            // The created entry returned by the data layer replaces the argument, so callers
            // should read the return value.
            model = dal.Create(model);

            return model;
        }
        /// <summary>
        /// 根据ID获取相关信息
        /// </summary>
        /// <param name="Id">ID</param>
        public TB_SesameLog GetByID(string Id)
        {
            TB_SesameLog model = dal.GetByID(Id);

            return model;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="queryExpression">查询语句</param>
        /// <param name="limit">返回记录数量</param>
        /// <returns>TB_SesameLog集合</returns>
        public IList<TB_SesameLog> FindAsByWhere(Expression<Func<TB_SesameLog, bool>> queryExpression, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_SesameLog> list = dal.FindAsByWhere(queryExpression, limit, orderby, fields);

            return list;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="limit">返回记录数量</param>
        public IList<TB_SesameLog> FindAsByWhere(IMongoQuery query, int limit, Dictionary<string, int> orderby = null, string[] fields = null)
        {
            IList<TB_SesameLog> list = dal.FindAsByWhere(query, limit, orderby, fields);

            return list;
        }
       
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="queryExpression">查询语句</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">第几页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns>TB_SesameLog集合</returns>
        public IList<TB_SesameLog> FindAsPage(Expression<Func<TB_SesameLog, bool>> queryExpression, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            // The data layer fills recordCountcount. Page and itemCount defaults of 0 are passed
            // on unchanged.
            IList<TB_SesameLog> list = dal.FindAsPage(queryExpression, out recordCountcount, orderby, page, itemCount, fields);

            return list;
        }
        /// <summary>
        /// 返回匹配条件记录
        /// </summary>
        /// <param name="query">查询语句</param>
        /// <param name="recordCountcount">返回总记录数</param>
        /// <param name="page">第几页</param>
        /// <param name="itemCount">每页显示条数</param>
        /// <returns>TB_SesameLog集合</returns>
        public IList<TB_SesameLog> FindAsPage(IMongoQuery query, out long recordCountcount, Dictionary<string, int> orderby, int page = 0, int itemCount = 0, string[] fields = null)
        {
            IList<TB_SesameLog> list = dal.FindAsPage(query, out recordCountcount, orderby, page, itemCount, fields);

            return list;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="queryExpression">查询条件</param>
        /// <param name="model">更新后的值</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(Expression<Func<TB_SesameLog, bool>> queryExpression, TB_SesameLog model)
        {
            long iCount = dal.UpdateDocs(queryExpression, model);

            return iCount;
        }
        /// <summary>
        /// 更新相应的属性值
        /// </summary>
        /// <param name="model">更新后的值</param>
        /// <returns>受影响的记录数</returns>
        public long UpdateDocs(TB_SesameLog model)
        {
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
            // Sends a prebuilt MongoDB update to the data layer's Update instead of going through
            // UpdateDocs.
            long iCount = dal.Update(query, update);

            return iCount;
        }
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <returns>受影响的记录数</returns>
        public long RemoveDocs(System.Linq.Expressions.Expression<Func<TB_SesameLog, bool>> queryExpression)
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

            // Ids are not trimmed, so a space, a blank entry or a malformed id makes
            // ObjectId.Parse throw before any delete is sent.
            string[] IDLIST = Ids.Split(',');
            List<BsonValue> bList = new List<BsonValue>();
            foreach (string i in IDLIST)
            {
                bList.Add(ObjectId.Parse(i));
            }
            // One $in query on _id removes every listed entry in a single call.
            IMongoQuery query = Query.In("_id", bList);

            long iCount = dal.RemoveDocs(query);

            return iCount;
        }
        /// <summary>
        /// 服务端口记录芝麻日志
        /// </summary>
        public void SesameLog(string AccountId, double Sesame, double BalanceSesame, string OrderNo, string IP)
        {
            // The entry is built from scratch, so any field not set below keeps its default value.
            TB_SesameLog model = new TB_SesameLog();

            model.AccountId = AccountId;
            // Uses local server time from DateTime.Now, not UTC.
            model.CreateDate = DateTime.Now;
            model.CreateIP = IP;
            model.OrderNo = OrderNo;
            // The sign is moved out of the amount. Sesame -30 is stored as 30 with Style 2, and 30
            // as 30 with Style 1.
            model.Sesame = Math.Abs(Sesame);
            // Zero is not greater than zero, so a zero change is logged with Style 2, the same as
            // a deduction.
            model.Style = Sesame > 0 ? 1 : 2;
            // The balance is stored exactly as passed and is not derived from Sesame here, so the
            // caller must supply it.
            model.BalanceSesame = BalanceSesame;

            // The entry returned by the data layer is discarded, so callers of SesameLog get no id
            // or record back.
            dal.Create(model);
        }
    }
}
